using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Calvimex.FrameWork;
using Calvimex.Terminology;
using Calvimex.Terminology.Settings;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Calvimex.Tests
{
    /// <summary>
    /// Copies of the test data and the objects the programs join.
    /// </summary>
    public static class TestData
    {
        public static string Root
        {
            get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data"); }
        }

        public static string Config
        {
            get { return Path.Combine(Root, "Test.config"); }
        }

        /// <summary> A fresh copy of a data folder </summary>
        public static string Copy(string folder)
        {
            string target = Path.Combine(Path.GetTempPath(), "calvimex-" + Guid.NewGuid().ToString("N"));
            foreach (string file in Directory.GetFiles(Path.Combine(Root, folder), "*", SearchOption.AllDirectories))
            {
                string copy = Path.Combine(target, file.Substring(Path.Combine(Root, folder).Length + 1));
                Directory.CreateDirectory(Path.GetDirectoryName(copy));
                File.Copy(file, copy);
            }
            return target;
        }

        /// <summary> The user settings file of the application named editor, with APPDATA the folder </summary>
        public static string UserSettings(string folder, string editor)
        {
            return Path.Combine(folder, "SQUIDDS", "Calvimex", "1.0", "TermCheck", "Config", "Usersettings" + editor + ".xml");
        }

        /// <summary>
        /// A copy of the application config file in the folder, with the folder as database folder of
        /// the database type, and user settings of the application named editor that remember the
        /// database (none when null), changed by change; the config goes to configFile when given
        /// </summary>
        public static string Configure(string folder, string databaseType, string database, string editor, string configFile = null, Action<Configuration> change = null)
        {
            XDocument config = XDocument.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Calvimex.Terminology.Application.dll.config"));
            foreach (XElement property in config.Descendants("property").Where(p => (string)p.Attribute("name") == "ConnectionString"))
                property.SetAttributeValue("value", folder);
            foreach (XElement dependency in config.Descendants("property").Where(p => (string)p.Attribute("name") == "DataSourceFactory").Elements("dependency"))
                dependency.SetAttributeValue("name", databaseType);
            configFile = configFile ?? Path.Combine(folder, "app.config");
            config.Save(configFile);
            if (database != null)
            {
                string userSettings = UserSettings(folder, editor);
                Directory.CreateDirectory(Path.GetDirectoryName(userSettings));
                var factory = new XmlFileDataSourceFactory { ConnectionString = folder };
                var settings = new Configuration(factory) { CheckerSettings = new CheckerSettings(), IndexerSettings = new IndexerSettings(), RememberDatabaseSetting = true };
                settings.CurrentDataSourceSetting = factory.CreateNewDataSourceSettings(database);
                if (change != null)
                    change(settings);
                File.WriteAllText(userSettings, settings.Serialize());
            }
            return configFile;
        }

        /// <summary> The checker of the test config, reading database name from the folder </summary>
        public static IChecker Checker(string folder, string name, string typeKey = "Xml")
        {
            IChecker checker = ObjectBuilder.Resolve<IChecker>("", "Checker", Config);
            checker.DataSourceFactory.ConnectionString = folder;
            checker.DataSourceFactory.TypeKey = typeKey;
            checker.ReadData(checker.DataSourceFactory.CreateNewDataSourceSettings(name));
            return checker;
        }

        /// <summary>
        /// Acts on the first visible form that fits once a message loop runs (a modal dialog's);
        /// a failing action closes the form so that no test waits on it and its checks fail.
        /// </summary>
        public static Timer WhenShown(Func<Form, bool> fits, Action<Form> act)
        {
            var timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                Form form = System.Windows.Forms.Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && fits(f));
                if (form == null)
                    return;
                timer.Dispose();
                try
                {
                    act(form);
                }
                catch
                {
                    form.Close();
                }
            };
            timer.Start();
            return timer;
        }

        /// <summary> The first control of the type (and name) inside the parent </summary>
        public static T Find<T>(Control parent, string name = null) where T : Control
        {
            return parent.Controls.Cast<Control>().SelectMany(c => new[] { c as T }.Concat(new[] { Find<T>(c, name) }))
                .FirstOrDefault(c => c != null && (name == null || c.Name == name));
        }

        /// <summary> Disposes the forms a test left open </summary>
        public static void CloseForms()
        {
            foreach (Form form in System.Windows.Forms.Application.OpenForms.Cast<Form>().ToArray())
                form.Dispose();
        }

        /// <summary> Hooks the indexer to the checker the way IChecker says its handlers fit </summary>
        public static IIndexer Wire(IChecker checker, IIndexer indexer)
        {
            indexer.PreAddIndex += checker.CheckRead;
            indexer.SplittingString += checker.PrepareSplitString;
            indexer.PreSaveIndex += checker.CheckWrite;
            return indexer;
        }
    }
}
