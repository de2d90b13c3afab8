namespace Calvimex.Install
{
    using System;
    using System.IO;
    using System.Xml;
    using System.Collections;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Security.Permissions;
    using System.ComponentModel;
    using System.Configuration.Install;

    using Microsoft.Win32;

    /// <summary>
    /// This installer action configures the application's configuration file with the selected database settings
    /// and launches the license manager setup once the installation is committed.
    /// It also provides helpers to add the target directory to the machine Path environment variable
    /// and to back up and restore that variable.
    /// </summary>
    /// <remarks>
    /// Several key points about PATH and environment variables that must be understood:
    ///
    /// 1)  The PATH variable is not a special variable from an OS perspective.  It's simply an environment
    ///     variable that's traditioanlly used by the command interpreter (cmd.exe) when it launches new processes.
    ///     The cmd.exe command interpreter reads the PATH variable then looks in each directory in order
    ///     as it tries to find the file to execute.
    ///
    ///     Implication:  Most installers do not backup and restore the PATH variable during uinstall because it could
    ///     have values added to it after the installation that should not be erased.
    ///
    /// 2)  Environment variables are expanded when they are *read*, not when they are *set*.
    ///
    ///     Implication:  When you read PATH using RegistryKey.GetValue, use
    ///     RegistryValueOptions.DoNotExpandEnvironmentNames otherwise any values from the Path variable will
    ///     be expanded.  In addition, you must set the value of the PATH variable as a
    ///     RegistryValueKind.ExpandString type otherwise the value will also be expanded when it is set.
    ///     Otherwise any "%SYSTEMROOT%" values that were in the variable will be replaced with the location
    ///     of the current windows directory before setting the value.
    /// </remarks>
    [RunInstaller(true)]
    public partial class Configuration : System.Configuration.Install.Installer
    {
        /// <summary>
        /// Public constructor for the Configuration class.  Since this is an installer class, the class itself will
        /// constructed automatically by the MSI runtime during install, uninstall, commit, and rollback operations.
        /// </summary>
        public Configuration()
        {
            InitializeComponent();
        }

        private string _instPath = String.Empty;
        private string _databaseDir = String.Empty;
        private string _databaseType = String.Empty;


        /// <summary>
        /// Overrides Installer.Install to implement the action behavior of this custom action.
        /// </summary>
        /// <param name="stateSaver">An IDictionary that can be used to store state information that may be needed to commit, rollback, or uninstall this operation.</param>
        [SecurityPermission(SecurityAction.Demand)]
        public override void Install(IDictionary stateSaver)
        {
            try
            {
                // All three fields must be read before Configure, which uses every one of them.
                Init();
                base.Install(stateSaver);
                // Configure runs after base.Install. Any exception it throws, including one for a
                // missing or unreadable config file, is written to the console and handed on, so
                // the installer host reports the failure.
                Configure();
            }
            catch (System.Exception e)
            {
                Console.WriteLine(e.Message);
                throw;
            }
        }


        /// <summary>
        /// Overrides Installer.Commit to implement the action behavior of this custom action.
        /// </summary>
        /// <param name="savedState">An IDictionary object that can be used to access state information required during the operation.</param>
        [SecurityPermission(SecurityAction.Demand)]
        public override void Commit(IDictionary savedState)
        {
            // Init runs before base.Commit because Commit raises OnCommitted, which launches the
            // setup from _instPath. The fields start empty on every instance, so they must be read
            // again here.
            Init();
            base.Commit(savedState);
        }


        /// <summary>
        /// Overrides Installer.Rollback to implement the action behavior of this custom action.
        /// </summary>
        /// <param name="savedState">An IDictionary object that can be used to access state information required during the operation.</param>
        [SecurityPermission(SecurityAction.Demand)]
        public override void Rollback(IDictionary savedState)
        {
            try
            {
                Init();
                base.Rollback(savedState);
            }
            catch (System.Exception e)
            {
                Console.WriteLine(e.Message);
            }
        }


        /// <summary>
        /// Overrides Installer.Uninstall to implement the action behavior of this custom action.
        /// </summary>
        /// <param name="savedState">An IDictionary object that can be used to access state information required during the operation.</param>
        [SecurityPermission(SecurityAction.Demand)]
        public override void Uninstall(IDictionary savedState)
        {
            try
            {
                Init();
                base.Uninstall(savedState);
            }
            catch (System.Exception e)
            {
                Console.WriteLine(e.Message);
            }
        }

        protected override void OnCommitted(IDictionary savedState)
        {
            try
			{
                base.OnCommitted(savedState);
                // base.OnCommitted runs first, so Committed handlers see the commit before the
                // setup starts. A failure to launch is only written to the console.
                ExecuteLicenseManagerSetup(true);
			}
            catch (System.Exception e)
			{
				Console.WriteLine(e.Message);
			}
		}

        private void Init()
        {
            GetInstPath();
            GetDatabasePath();
            GetDatabaseType();
        }

        private void Configure()
        {
            string configPath = Path.Combine(_instPath, "Calvimex.Terminology.Application.dll.config");
            XmlDocument doc = new XmlDocument();
            doc.Load(configPath);

            // Only the ConnectionString property of the IDataSourceFactory registration receives
            // the directory, which keeps the trailing backslash added by CheckPath.
            XmlNodeList nodeList = doc.SelectNodes("/configuration/unity/containers/container/register[@type=\"IDataSourceFactory\"]/property[@name=\"ConnectionString\"]");
            foreach (XmlNode node in nodeList)
            {
                if (node.NodeType == XmlNodeType.Element)
                {
                    XmlElement element = (XmlElement)node;
                    element.SetAttribute("value", _databaseDir); 
                }
            }

            nodeList = doc.SelectNodes("/configuration/unity/containers/container/types/type/property[@name=\"DataSourceFactory\"]/dependency");
            foreach (XmlNode node in nodeList)
            {
                if (node.NodeType == XmlNodeType.Element)
                {
                    XmlElement element = (XmlElement)node;
                    element.SetAttribute("name", _databaseType);
                    // The LiveChecker in Calvimex.Terminology is so simple, that match for UniTerPlus does not work correcly.
                    // In this case we have to use the "old" LiveChecker
                    if (((XmlElement)element.ParentNode.ParentNode).GetAttribute("name") == "LiveChecker" && _databaseType == "UniTermPlus")
                    {
                        element.SetAttribute("name", "UniTerm");
                    }
                }
            }
            nodeList = doc.SelectNodes("/configuration/unity/containers/container/types/type[@name='Checker']");
            foreach (XmlNode node in nodeList)
            {
                if (node.NodeType == XmlNodeType.Element)
                {
                    XmlElement checkerType = (XmlElement)node;
                    // Every value other than UniTermPlus, including the default "Excel", maps to
                    // TermChecker.
                    if ( _databaseType == "UniTermPlus")
                    {
                        checkerType.SetAttribute("mapTo", "UniTermPlusChecker");
                    }
                    else
                    {
                        checkerType.SetAttribute("mapTo", "TermChecker");
                    }
                }
            }
            //Updating Section types with Name=Indexer
            foreach (XmlNode node in doc.SelectNodes("/configuration/unity/containers/container/types/type[@name='Indexer']"))
            {
                if (node.NodeType == XmlNodeType.Element)
                {
                    XmlElement element = (XmlElement)node;
                    // Removing all ChildNodes that could have a Register property
                    while (element.HasChildNodes)
                    {
                        // Children are removed one at a time through FirstChild until none remain,
                        // so a second run rebuilds the same content.
                        element.RemoveChild(element.FirstChild);
                    }
                    // Only UniTermPlus gets a Settings property. For every other type, the Indexer
                    // element is left empty.
                    if (_databaseType == "UniTermPlus")
                    {
                        // the IndexerSegmentSettings is a config object and not a service
                        // all segment are indexed equal
                        // only segment where some harmonized entries available are useful
                        XmlElement propertyElement = doc.CreateElement("property");
                        propertyElement.SetAttribute("name", "Settings");
                        XmlElement dependency = doc.CreateElement("dependency");
                        dependency.SetAttribute("name", "IndexerSegmentSettings");
                        propertyElement.AppendChild(dependency);
                        element.AppendChild(propertyElement);
                    }
                }
            }

            // Only the modulePrefix parameter in the LicenseValidator container is changed.
            nodeList = doc.SelectNodes("/configuration/unity/containers/container[@name='LicenseValidator']/types/type/constructor/param[@name='modulePrefix']");

            foreach (XmlNode node in nodeList)
            {
                if (node.NodeType == XmlNodeType.Element)
                {
                    XmlElement element = (XmlElement)node;
                    
                    if (_databaseType == "UniTermPlus")
                    {
                        element.SetAttribute("value", "FNTermCheckPlus");
                    }
                    else
                    {
                        element.SetAttribute("value", "FNTermCheckLight");
                    }
                }
            }
            // The file is overwritten in place.
            doc.Save(configPath);            
        }

        private string GetInstPath()
        {
            _instPath = Context.Parameters["target"];
            _instPath = CheckPath(_instPath);
            return _instPath;
        }

        private string GetDatabaseType()
        {
            if (Context.Parameters.ContainsKey("databaseType"))
            {
                _databaseType = Context.Parameters["databaseType"];
            }
            // Both a missing and an empty databaseType fall back to "Excel".
            if (_databaseType == string.Empty)
            {
                _databaseType = "Excel";
            }
            return _databaseType;
        }

        private string GetDatabasePath()
        {
            _databaseDir = Context.Parameters["databasedir"];
            _databaseDir = CheckPath(_databaseDir);
            return _databaseDir;
        }

        private string CheckPath(string path)
        {
            // A missing parameter yields an empty string, so the fields set from it are never
            // null.
            if (string.IsNullOrEmpty(path)) { return string.Empty; }
            string result = string.Empty;
            path = path.Trim();
            // Special case for UNC Paths
            if (path.StartsWith(@"\\"))
            {
                // A UNC path's leading pair is doubled to four backslashes so that the Replace
                // below collapses it back to two. Without this, "\\srv\share" would end up as
                // "\srv\share".
                path = @"\\" + path;
            }
            // Doubled separators collapse and trailing backslashes are trimmed, and exactly one
            // backslash is appended. For example, "C:\Data\\" becomes "C:\Data\" and "C:\Data"
            // also becomes "C:\Data\".
            result = path.Replace(@"\\", @"\");
            for (int i = result.Length - 1; i >= 0; i--)
            {
                if (result[i] != '\\')
                {
                    result = result.Substring(0, i + 1);
                    result += @"\";
                    break;
                }
            }
            return result;
        }

        public void AddToPathVariable(IDictionary stateSaver)
        {
            // Read the previous value and save it in the savedState dictionary
            string path = GetPath();
            // The previous value is stored before anything changes, so Rollback can restore it
            // exactly, with names such as %SYSTEMROOT% still unexpanded.
            stateSaver.Add("previousPath", path);

            // Write the new value of the path variable
            string newPath = AddPath(path, GetInstPath());
            // If AddPath returned the list unchanged, the directory was already present. In that
            // case changedPath is false, and neither removal nor rollback will touch PATH.
            if (path != newPath)
            {
                stateSaver.Add("changedPath", true);
                SetPath(newPath);
            }
            else
            {
                stateSaver.Add("changedPath", false);
            }
        }

        /// <summary>
        /// This expects the changedPath entry written by AddToPathVariable. If the entry is
        /// missing, the null value fails to unbox to bool and throws.
        /// </summary>
        public void RemoveFromPathVariable(IDictionary savedState)
        {
            // Only remove the path if it was modified
            if ((bool)savedState["changedPath"])
            {
                // The list is recomputed from the current PATH, so entries added after
                // installation are kept.
                SetPath(RemovePath(GetPath(), GetInstPath()));
            }
        }

        public void RollbackPathVariable(IDictionary savedState)
        {
            // Only restore the path if it was modified
            if ((bool)savedState["changedPath"])
            {
                // This replaces PATH with the saved value, discarding any changes made since it
                // was stored.
                SetPath((string)savedState["previousPath"]);
            }
        }

        private static RegistryKey GetPathRegKey(bool writable)
        {
            // Path variable is in the section of the registry for machine variables
            return Registry.LocalMachine.OpenSubKey("SYSTEM\\CurrentControlSet\\Control\\Session Manager\\Environment", writable);
        }

        private static void SetPath(string value)
        {
            using (RegistryKey pathKey = GetPathRegKey(true))
            {
                // Must save the type of value as ExpandString of the Path
                // variable would have been expanded (because an environment can be read, it
                // is not expanded when it is *set*)
                pathKey.SetValue("Path", value, RegistryValueKind.ExpandString);
            }
        }

        private static string GetPath()
        {
            using (RegistryKey pathKey = GetPathRegKey(false))
            {
                // The read returns "" when no Path value exists.
                return (string)pathKey.GetValue("Path", "", RegistryValueOptions.DoNotExpandEnvironmentNames);
            }
        }

        private static string AddPath(string list, string item)
        {
            List<string> paths = new List<string>(list.Split(';'));

            // Is it already in the list
            foreach (string p in paths)
            {
                // The comparison ignores case but not the trailing backslash, so "c:\app\" matches
                // "C:\App\" while "C:\App" does not.
                if (String.Compare(p, item, true) == 0)
                {
                    return list;
                }
            }

            // No then add it to the list and rebuild the list
            paths.Add(item);

            // For example, "C:\Windows;%SYSTEMROOT%" plus "C:\App\" gives
            // "C:\Windows;%SYSTEMROOT%;C:\App\".
            return String.Join(";", paths.ToArray());
        }

        private static string RemovePath(string list, string item)
        {
            List<string> paths = new List<string>(list.Split(';'));

            // Remove the item from the paths
            for (int i = 0; i < paths.Count; ++i)
            {
                // If we find the path in the list, remove it and
                // rebuild the list to return it
                if (String.Compare(paths[i], item, true) == 0)
                {
                    // Only the first matching entry is removed. Any duplicates later in the list
                    // stay.
                    paths.RemoveAt(i);
                    return String.Join(";", paths.ToArray());
                }
            }

            // Path not in the variable, return the original list
            return list;
        }

        private void ExecuteLicenseManagerSetup(bool silent)
        {
            string instlAppsPath = Path.Combine(_instPath, "_Installers");
            string licMgrPath = Path.Combine(instlAppsPath, "FNLicManSetup.exe");
            string arguments = string.Empty;
            if (silent)
            {
                arguments = "/quiet";
            }
            ProcessStartInfo processInfo = new ProcessStartInfo(licMgrPath, arguments);

            // The call does not wait for the setup to finish, so the commit returns while it is
            // still running.
            Process.Start(processInfo);

        }

        protected override void Dispose(bool disposing)
        {
            // While performing Install/Uninstall operation, we need to do certain
            // cleanup operation before we dispose this instance.
            if (disposing && (this.components != null))
            {
                // do necessary cleanup here
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }
    }
}
