/*
 * Runs the installer classes Configuration, RegisterPlugins and SetEnvironment the way an
 * installer host does, against temporary folders and registry keys, then checks the files and
 * values they leave behind. Run fills an InstallContext from name=value strings and calls Install
 * or Uninstall. Target copies the application config from the test output folder into a new
 * folder. Registry keys get random names, so tests never share values.
 */
using System;
using System.Collections;
using System.Configuration.Install;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;
using Calvimex.FrameWork;
using Calvimex.Install;
using Calvimex.Terminology;
using Calvimex.Terminology.DataTypes;
using Microsoft.Win32;
using Xunit;

namespace Calvimex.Tests
{
    public class InstallTests
    {
        /// <summary>
        /// Registry path under HKLM where each module's LoadOrder is kept.
        /// </summary>
        private const string Modules = @"SOFTWARE\TELROREX\Calvimex5.0\FrameMaker\Modules\";

        /// <summary>
        /// Runs once before the first test, so every registry access of the class uses the
        /// temporary registry folder.
        /// </summary>
        static InstallTests()
        {
            // Mono's HKLM of these tests lives in a folder of their own.
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", TempFolder());
        }

        private static string TempFolder()
        {
            // Each call creates a new folder with a random name.
            string folder = Path.Combine(Path.GetTempPath(), "calvimex-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        /// <summary> Runs the action the way the installer host does, with /name=value parameters </summary>
        private static void Run(Installer installer, bool install, params string[] parameters)
        {
            installer.Context = new InstallContext();
            foreach (string parameter in parameters)
                installer.Context.Parameters[parameter.Split('=')[0]] = parameter.Substring(parameter.IndexOf('=') + 1);
            if (install)
                installer.Install(new Hashtable());
            else
                installer.Uninstall(new Hashtable());
        }

        /// <summary> The install target holding the application config file </summary>
        private static string Target()
        {
            string target = TempFolder();
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Calvimex.Terminology.Application.dll.config"), Path.Combine(target, "Calvimex.Terminology.Application.dll.config"));
            return target;
        }

        [Fact]
        public void ConfiguredDatabaseFolderAndTypeAreWhatTheCheckerReads()
        {
            string target = Target(), database = TestData.Copy("Xml");
            // Configuration writes the database folder and type into the copied config. The
            // checker resolved from that file's ClipboardListener container then has the folder
            // with a trailing backslash as the connection string of its factory.
            Run(new Configuration(), true, "target=" + target, "databasedir=" + database, "databaseType=Xml");

            IChecker checker = ObjectBuilder.Resolve<IChecker>("Calvimex.ClipboardListener", "Checker",
                Path.Combine(target, "Calvimex.Terminology.Application.dll.config"));
            Assert.Equal(database + "\\", checker.DataSourceFactory.ConnectionString);
            // Reading Product through settings made by the factory must give the kinds of the
            // copied Xml database.
            checker.ReadData(checker.DataSourceFactory.CreateNewDataSourceSettings("Product"));
            IIndex index = TestData.Wire(checker, new StringIndexer()).Indicate("the Widget, not the Gadget");
            Assert.Equal(WordType.Term, index.Entries.Single(e => e.Key == "widget").Type);
            Assert.Equal(WordType.Dont, index.Entries.Single(e => e.Key == "gadget").Type);

            // No config file in the target: the installer host is told
            Assert.ThrowsAny<Exception>(() => Run(new Configuration(), true, "target=" + TempFolder(), "databasedir=" + database));
        }

        /// <summary>
        /// Each row gives the type passed (null for none), the expected Checker and LiveChecker
        /// dependencies, the Checker mapping and the licence module prefix. The null row shows that
        /// an install without a type gives the Excel setup, even after a UniTermPlus install.
        /// </summary>
        [Theory]
        [InlineData(null, "Excel", "Excel", "TermChecker", "FNTermCheckLight")]
        [InlineData("UniTermPlus", "UniTermPlus", "UniTerm", "UniTermPlusChecker", "FNTermCheckPlus")]
        public void ConfigureSetsTypeCheckerIndexerAndModulePrefix(string type, string checkerSource, string liveSource, string checker, string prefix)
        {
            string target = Target();
            // A reinstall with another type replaces what UniTermPlus set.
            Run(new Configuration(), true, "target=" + target, "databasedir=/data", "databaseType=UniTermPlus");
            Run(new Configuration(), true, new[] { "target=" + target, "databasedir=/data" }
                .Concat(type == null ? new string[0] : new[] { "databaseType=" + type }).ToArray());

            XmlDocument doc = new XmlDocument();
            doc.Load(Path.Combine(target, "Calvimex.Terminology.Application.dll.config"));
            // Four containers of the config register a Checker, and each must get the same
            // mapping, dependencies and a ConnectionString ending in one backslash. Only
            // UniTermPlus sets the Indexer's Settings dependency to IndexerSegmentSettings; with
            // other types the property is absent.
            XmlNodeList clients = doc.SelectNodes("//container[types/type[@name='Checker']]");
            Assert.Equal(4, clients.Count);
            foreach (XmlNode client in clients)
            {
                Assert.Equal(checker, client.SelectSingleNode("types/type[@name='Checker']/@mapTo").Value);
                Assert.Equal(checkerSource, client.SelectSingleNode("types/type[@name='Checker']/property/dependency/@name").Value);
                Assert.Equal(liveSource, client.SelectSingleNode("types/type[@name='LiveChecker']/property/dependency/@name").Value);
                XmlNode settings = client.SelectSingleNode("types/type[@name='Indexer']/property[@name='Settings']/dependency/@name");
                Assert.Equal(type == "UniTermPlus" ? "IndexerSegmentSettings" : null, settings?.Value);
                Assert.All(client.SelectNodes("register/property[@name='ConnectionString']/@value").Cast<XmlNode>(), n => Assert.Equal("/data\\", n.Value));
            }
            // The modulePrefix parameter of the LicenseValidator container follows the type.
            Assert.Equal(prefix, doc.SelectSingleNode("//container[@name='LicenseValidator']//param[@name='modulePrefix']/@value").Value);
        }

        [Fact]
        public void CheckPathEndsWithOneBackslashAndKeepsUncPaths()
        {
            // CheckPath is non-public, so it is called by reflection on a new Configuration.
            MethodInfo checkPath = typeof(Configuration).GetMethod("CheckPath", BindingFlags.Instance | BindingFlags.NonPublic);
            Func<string, string> check = path => (string)checkPath.Invoke(new Configuration(), new object[] { path });

            // Traced: the surrounding spaces are trimmed, the doubled backslash inside becomes
            // one, and the run at the end collapses to a single backslash. A UNC path keeps its
            // leading pair, and null gives an empty string.
            Assert.Equal(@"C:\Data\", check(@" C:\\Data\\\ "));
            Assert.Equal(@"\\srv\share\", check(@"\\srv\share"));
            Assert.Equal(string.Empty, check(null));
        }

        [Fact]
        public void PluginIniEntryAndLoadOrderAreWrittenKeptAndRemoved()
        {
            string target = Target(), plugin = "Calvimex" + Guid.NewGuid().ToString("N"), other = "Other" + Guid.NewGuid().ToString("N");
            string ini = Path.Combine(target, "maker.ini");
            // The existing client line and the [Fonts] section must stay untouched.
            File.WriteAllText(ini, "[APIClients]\nFrameMath=Standard,Math, C:\\fm.dll, all\n\n[Fonts]\nA=b\n");
            // Another module already has LoadOrder 3, so the plugin is expected to get 4, one
            // above it.
            Registry.LocalMachine.CreateSubKey(Modules + other).SetValue("LoadOrder", 3);
            Registry.LocalMachine.CreateSubKey(Modules + plugin).Close();
            string[] parameters = { "target=" + target, "makerini=" + ini, "fmhome=" + target, "pluginname=" + plugin, "description=Checks" };

            Run(new RegisterPlugins(), true, parameters);
            // The new entry is the last line of [APIClients], built as name=Standard,description,
            // target\name.dll, all.
            Assert.Equal(new[] { "[APIClients]", "FrameMath=Standard,Math, C:\\fm.dll, all",
                plugin + "=Standard,Checks, " + target + "\\" + plugin + ".dll, all", "", "[Fonts]", "A=b" }, File.ReadAllLines(ini));
            Assert.Equal(4, Registry.LocalMachine.OpenSubKey(Modules + plugin).GetValue("LoadOrder"));

            // A second install, with the other module now at 9, keeps the plugin's 4, so a
            // LoadOrder already set is not recomputed.
            Registry.LocalMachine.OpenSubKey(Modules + other, true).SetValue("LoadOrder", 9);
            Run(new RegisterPlugins(), true, parameters);
            Assert.Equal(4, Registry.LocalMachine.OpenSubKey(Modules + plugin).GetValue("LoadOrder"));

            // Uninstall removes the ini line and the plugin's LoadOrder value but keeps its key,
            // and the other module's value stays as it was.
            Run(new RegisterPlugins(), false, parameters);
            Assert.Equal(new[] { "[APIClients]", "FrameMath=Standard,Math, C:\\fm.dll, all", "", "[Fonts]", "A=b" }, File.ReadAllLines(ini));
            Assert.Null(Registry.LocalMachine.OpenSubKey(Modules + plugin).GetValue("LoadOrder"));
            Assert.Equal(9, Registry.LocalMachine.OpenSubKey(Modules + other).GetValue("LoadOrder"));
        }

        [Fact]
        public void InstallStampIsWrittenOnceAndKept()
        {
            string stamp = "Stamp" + Guid.NewGuid().ToString("N");
            string key = @"SOFTWARE\TELROREX\Calvimex5.0\";
            Registry.LocalMachine.CreateSubKey(key + stamp).Close();
            // The expected stamp replaces each digit of today's yyyyMMdd date with the character
            // at that position of a ten-character table, giving eight characters.
            string today = new string(DateTime.Now.ToString("yyyyMMdd").Select(d => "SYZTECGMBH"[d - '0']).ToArray());

            Run(new SetEnvironment(), true, "target=" + TempFolder(), "RegKeyStamp=" + stamp);
            Assert.Equal(today, Registry.LocalMachine.OpenSubKey(key + stamp).GetValue("Stamp"));

            // A stamp already present must be left as it is by a second install.
            Registry.LocalMachine.OpenSubKey(key + stamp, true).SetValue("Stamp", "ZSYSSYSY");
            Run(new SetEnvironment(), true, "target=" + TempFolder(), "RegKeyStamp=" + stamp);
            Assert.Equal("ZSYSSYSY", Registry.LocalMachine.OpenSubKey(key + stamp).GetValue("Stamp"));

            // No target: the installer host is told
            Assert.ThrowsAny<Exception>(() => Run(new SetEnvironment(), true, "RegKeyStamp=" + stamp));
        }
    }
}
