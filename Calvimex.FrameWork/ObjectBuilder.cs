/*
 * Builds an object from a registration in an XML configuration file. Resolve picks the file: the
 * one passed in, else the last one used, else the default file in the application base directory.
 * It reloads that file on every call, finds the named container and hands over to Build. Build
 * looks up the registration, gets its type from FindType, then chooses and invokes a constructor
 * and sets the listed properties. GetValue turns each param or property element into a string or,
 * for a dependency, a recursive Build in the same container. _lastConfigFile is the only state
 * shared between calls.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace Calvimex.FrameWork
{
    /// <summary>
    /// Builds objects from the containers of an application configuration file:
    /// &lt;configuration&gt;&lt;unity&gt;&lt;assembly name/&gt;&lt;containers&gt;&lt;container name&gt;, holding
    /// &lt;register name type mapTo&gt; and &lt;types&gt;&lt;type name type mapTo&gt; entries with
    /// &lt;constructor&gt;&lt;param name value|dependency/&gt; and &lt;property name value|dependency name/&gt;.
    /// Each call builds a new object.
    /// </summary>
    public static class ObjectBuilder
    {
        /// <summary>
        /// The file used when the configuration file name is empty and no file was loaded yet.
        /// </summary>
        public const string DefaultConfigFile = "Calvimex.Terminology.Application.dll.config";

        /// <summary>
        /// Written by every Resolve call, so a later call with an empty file name reads the same
        /// file again.
        /// </summary>
        private static string _lastConfigFile;

        /// <summary>
        /// Builds the registration typeName of container containerName; constructorArguments, when
        /// given, choose and feed the constructor.
        /// </summary>
        public static T Resolve<T>(string containerName, string typeName, string configFile, params object[] constructorArguments)
        {
            // Example: a first call with null uses the default path; a call with "a.config" stores
            // it; a following call with "" then reads "a.config".
            if (string.IsNullOrEmpty(configFile))
            {
                configFile = _lastConfigFile ?? Path.Combine(AppDomain.CurrentDomain.BaseDirectory, DefaultConfigFile);
            }
            _lastConfigFile = configFile;

            XElement unity = XDocument.Load(configFile).Root.Element("unity");
            // A missing name attribute and a null containerName both compare as the empty string,
            // so a null containerName selects the first unnamed container.
            XElement container = unity.Element("containers").Elements("container")
                .FirstOrDefault(c => ((string)c.Attribute("name") ?? string.Empty) == (containerName ?? string.Empty));
            if (container == null)
            {
                throw new ArgumentException("Container '" + containerName + "' not found in " + configFile);
            }
            return (T)Build(unity, container, typeName, constructorArguments);
        }

        private static object Build(XElement unity, XElement container, string name, object[] arguments)
        {
            // Register elements come before types/type elements, so when a name appears in both,
            // the register entry is used.
            XElement registration = container.Elements("register").Concat(container.Elements("types").Elements("type"))
                .FirstOrDefault(r => (string)r.Attribute("name") == name);
            if (registration == null)
            {
                throw new ArgumentException("Registration '" + name + "' not found in container '" + (string)container.Attribute("name") + "'");
            }
            // mapTo wins over type when both attributes are present.
            Type type = FindType(unity, (string)registration.Attribute("mapTo") ?? (string)registration.Attribute("type"));

            string[] names = null;
            XElement constructor = registration.Element("constructor");
            // The file's constructor params apply only when the caller passes no arguments.
            // Setting names here makes the match below go by parameter name instead of argument
            // type.
            if ((arguments == null || arguments.Length == 0) && constructor != null)
            {
                names = constructor.Elements("param").Select(p => (string)p.Attribute("name")).ToArray();
                arguments = constructor.Elements("param").Select(p => GetValue(unity, container, p)).ToArray();
            }
            arguments = arguments ?? new object[0];
            // The first constructor with the right parameter count is used. With names from the
            // file, each parameter must have the name at its position, so the param order matters.
            // With caller arguments, each one must be null or an instance of the parameter type.
            // Example: ("x", 5) fits (string, int), because a boxed int is an instance of int, but
            // it does not fit (string, long).
            ConstructorInfo constructorInfo = type.GetConstructors().FirstOrDefault(c => c.GetParameters().Length == arguments.Length
                && c.GetParameters().All(p => names != null
                    ? p.Name == names[p.Position]
                    : arguments[p.Position] == null || p.ParameterType.IsInstanceOfType(arguments[p.Position])));
            if (constructorInfo == null)
            {
                throw new MissingMethodException(type.FullName, "constructor with " + arguments.Length + " parameters");
            }
            object instance = constructorInfo.Invoke(arguments);

            // Properties are set after construction, in file order. Values from the file arrive as
            // strings, unconverted.
            foreach (XElement property in registration.Elements("property"))
            {
                PropertyInfo propertyInfo = type.GetProperty((string)property.Attribute("name"));
                propertyInfo.SetValue(instance, GetValue(unity, container, property), null);
            }
            return instance;
        }

        /// <summary>
        /// A dependency element builds its named registration with no arguments, so that
        /// registration's own constructor element applies. Otherwise the value attribute is
        /// returned, or null when it is missing.
        /// </summary>
        private static object GetValue(XElement unity, XElement container, XElement element)
        {
            XElement dependency = element.Element("dependency");
            if (dependency != null)
            {
                return Build(unity, container, (string)dependency.Attribute("name"), null);
            }
            return (string)element.Attribute("value");
        }

        /// <summary>
        /// Assemblies are tried in file order. In each, the full type name is tried first, then the
        /// first type whose short name matches, so "Bar" can find "Foo.Bar".
        /// </summary>
        private static Type FindType(XElement unity, string typeName)
        {
            foreach (string assemblyName in unity.Elements("assembly").Select(a => (string)a.Attribute("name")))
            {
                Assembly assembly = Assembly.Load(assemblyName);
                Type type = assembly.GetType(typeName)
                    ?? assembly.GetTypes().FirstOrDefault(t => t.Name == typeName);
                if (type != null)
                {
                    return type;
                }
            }
            throw new TypeLoadException("Type '" + typeName + "' not found in the configured assemblies");
        }
    }
}
