/*
 * Integration tests that start the terminology application as an editor client would and drive it:
 * indexing, checking, term mining, typed input, options, database selection, find and replace,
 * exports, help and licensing. Each test copies the Xml and Excel test databases into a fresh
 * folder and sets APPDATA to it, so databases and user settings are written only there. Start
 * writes a configuration file, resolves the application through ObjectBuilder, hands it the
 * recording Client, then sets the owner handle and the language. Forms a test leaves open are
 * closed in Dispose.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Linq;
using Calvimex.FrameWork;
using Calvimex.FrameWork.Licensing;
using Calvimex.Terminology;
using Calvimex.Terminology.Client;
using Calvimex.Terminology.Client.GUI;
using Calvimex.Terminology.DataTypes;
using Calvimex.Terminology.Settings;
using Xunit;
using Forms = System.Windows.Forms.Application;

namespace Calvimex.Tests
{
    /// <summary>
    /// xUnit builds a new instance for every test and disposes it afterwards, so each test gets its
    /// own folder and closes its own dialogs.
    /// </summary>
    public class ApplicationTests : IDisposable
    {
        /// <summary>
        /// Used both as the name resolved through ObjectBuilder and as the client name, and the
        /// UserSettings path is derived from it.
        /// </summary>
        private const string Editor = "Calvimex.ClipboardListener";

        /// <summary>
        /// Client handed to Init that logs each find and replace call as text. When Throws is set
        /// it still logs first, so a call that failed shows up in Calls.
        /// </summary>
        private class Client : IClientExtensions
        {
            public List<string> Calls = new List<string>();
            public bool Throws;

            private FindReplaceResult Record(string call)
            {
                Calls.Add(call);
                if (Throws)
                    throw new InvalidOperationException("client failed");
                // Each call that does not throw answers NoMatch, which the index view reports with
                // its no-match status text.
                return new FindReplaceResult { Error = FindReplaceError.NoMatch };
            }

            public FindReplaceResult Find(IWord word) { return Record("Find " + word.Text); }
            public FindReplaceResult Replace(IWord word, IWord replaceWord) { return Record("Replace " + word.Text + " " + replaceWord.Text); }
            public FindReplaceResult ReplaceAll(IWord word, IWord replaceWord) { return Record("ReplaceAll " + word.Text + " " + replaceWord.Text); }
        }

        private readonly string _folder;
        private readonly Client _client = new Client();
        private readonly Form _owner = new Form();

        public ApplicationTests()
        {
            // The Excel files go beside the Xml ones with an "Excel" prefix, so one folder holds
            // both kinds; a file named Product.xml there would become ExcelProduct.xml.
            _folder = TestData.Copy("Xml");
            foreach (string file in Directory.GetFiles(Path.Combine(TestData.Root, "Excel")))
                File.Copy(file, Path.Combine(_folder, "Excel" + Path.GetFileName(file)));
            // The application looks for its user settings under APPDATA, so the UserSettings
            // property can find them in the test folder.
            Environment.SetEnvironmentVariable("APPDATA", _folder);
        }

        public void Dispose()
        {
            TestData.CloseForms();
        }

        private string UserSettings
        {
            get { return TestData.UserSettings(_folder, Editor); }
        }

        /// <summary> The application as a client starts it, on the database type, remembering the database </summary>
        private IApplication Start(string databaseType = "Xml", string database = "Product", Action<Configuration> change = null)
        {
            // change lets a test adjust the Configuration, such as the data source language or
            // case sensitivity, before the application starts from it.
            string configFile = TestData.Configure(_folder, databaseType, database, Editor, change: change);
            IApplication application = ObjectBuilder.Resolve<IApplication>(Editor, "TermApplication", configFile, Editor);
            // Init receives the recording client, so the application's find and replace requests
            // end up in _client.Calls.
            application.Init(_client);
            application.HWND = _owner.Handle.ToInt32();
            application.Language = "de-DE";
            return application;
        }

        private static string GuiText(string name)
        {
            // Status texts are read from the GUI assembly's resources, so the assertions follow
            // the localized strings instead of repeating them.
            return new System.Resources.ResourceManager("Calvimex.Terminology.Client.GUI.Properties.Resources", typeof(IndexViewDialog).Assembly).GetString(name);
        }

        private static WordType TypeOf(IIndex index, string key)
        {
            // Single fails if the key is missing or appears twice, so every lookup also checks
            // that the key is unique in the index.
            return index.Entries.Single(e => e.Key == key).Type;
        }

        [Fact]
        public void IndicateShowsTheIndexOfACalvimexXmlDatabaseByKind()
        {
            // Indicate returns the index and also shows it: the view's DataSource must be that
            // very object.
            IIndex index = Start().Indicate("Use the Widget, not the Gadget");

            Assert.Equal(WordType.Term, TypeOf(index, "widget"));
            Assert.Equal(WordType.Dont, TypeOf(index, "gadget"));
            Assert.Equal(WordType.StopWord, TypeOf(index, "the"));
            IndexViewDialog view = Forms.OpenForms.OfType<IndexViewDialog>().Single();
            Assert.True(view.Visible);
            Assert.Same(index, view.DataSource);
        }

        [Fact]
        public void CheckOnAnExcelDatabaseGivesKindsCommentsAndAlternatives()
        {
            // Unlike Indicate, Check returns the index without opening an IndexViewDialog.
            IIndex index = Start("Excel", "ExcelProduct").Check("The Widget replaced the Gizmo");

            IIndexEntry gizmo = index.Entries.Single(e => e.Key == "gizmo");
            Assert.Equal(WordType.Source, gizmo.Type);
            Assert.Equal("Old name", gizmo.Comment);
            Assert.Equal(new[] { "Widget", "Device" }, gizmo.Alternatives.Cast<IWord>().Select(w => w.Text));
            Assert.Equal("Our product", index.Entries.Single(e => e.Key == "widget").Comment);
            Assert.Equal(WordType.StopWord, TypeOf(index, "the"));
            Assert.Empty(Forms.OpenForms.OfType<IndexViewDialog>());
        }

        [Fact]
        public void TermMiningWritesOnlyTheUnknownWordsAndWriteTermDataKeepsTheDatabase()
        {
            // The language copy is kept byte for byte to prove that mining with language "en"
            // writes to Product.xml and leaves Product_en.xml alone.
            File.Copy(Path.Combine(_folder, "Product.xml"), Path.Combine(_folder, "Product_en.xml"));
            string language = File.ReadAllText(Path.Combine(_folder, "Product_en.xml"));
            IApplication application = Start(change: c => c.CurrentDataSourceSetting.Language = new Language { Name = "en" });

            // Only unknown words are stored, and each only once. "spanner" comes twice and
            // "Widget" is a known term, so Undefineds ends as gizmo, already there, followed by
            // spanner and wrench.
            Assert.True(application.TermMining("Widget spanner spanner"));
            Assert.True(application.TermMining("wrench Widget"));
            IIndex index = application.Check("spanner wrench widget");

            XDocument database = XDocument.Load(Path.Combine(_folder, "Product.xml"));
            Assert.Equal(new[] { "gizmo", "spanner", "wrench" }, database.Descendants("Undefineds").Descendants("value").Select(v => v.Value));
            Assert.Equal(language, File.ReadAllText(Path.Combine(_folder, "Product_en.xml")));
            Assert.Equal(WordType.Term, TypeOf(index, "widget"));

            // On the Excel database, WriteTermData with the current settings rewrites
            // ExcelProduct.xml. It must contain the mined word and no ExpandedRowCount, and Widget
            // must still be checked as a term.
            IApplication excel = Start("Excel", "ExcelProduct");
            Assert.True(excel.TermMining("Widget spanner"));
            Assert.True(excel.WriteTermData(excel.Checker.CurrentDataSource.Settings));
            string written = File.ReadAllText(Path.Combine(_folder, "ExcelProduct.xml"));
            Assert.DoesNotContain("ExpandedRowCount", written);
            Assert.Contains("spanner", written);
            Assert.Equal(WordType.Term, TypeOf(excel.Check("Widget"), "widget"));
        }

        [Fact]
        public void CheckInputListsTheTermsThatStartWithTheTypedWord()
        {
            IApplication application = Start();
            // Characters are fed one by one, as typed. After "the wid" the open word is "wid" and
            // the only term starting with it is Widget.
            foreach (char c in "the wid")
                application.CheckInput(c, IntPtr.Zero);

            InputResultDialog dialog = Forms.OpenForms.OfType<InputResultDialog>().Single();
            Assert.True(dialog.Visible);
            Assert.Equal(new[] { "Widget" }, TestData.Find<ListBox>(dialog).Items.Cast<object>().Select(i => i.ToString()));

            // With 'x' the word becomes "widx", which starts no term, so the dialog is hidden
            // rather than closed.
            application.CheckInput('x', IntPtr.Zero);
            Assert.False(dialog.Visible);

            // Case-sensitive settings keep the database's case, and the typed start still finds it
            TestData.CloseForms();
            IApplication caseSensitive = Start(change: c => c.ClientSettings.CaseSensitive = true);
            foreach (char c in " wid")
                caseSensitive.CheckInput(c, IntPtr.Zero);
            dialog = Forms.OpenForms.OfType<InputResultDialog>().Single();
            Assert.Equal(new[] { "Widget" }, TestData.Find<ListBox>(dialog).Items.Cast<object>().Select(i => i.ToString()));
        }

        [Fact]
        public void OptionsAreWrittenToTheUserSettingsOnOkOnlyAndReadAtStart()
        {
            IApplication application = Start();
            // WhenShown answers the next matching form from inside the call, so
            // ChangeConfiguration returns without a person clicking.
            TestData.WhenShown(f => f is OptionDialog, f => { f.Controls.Find("CancelBt", true).OfType<Button>().Single().PerformClick(); });
            application.ChangeConfiguration();
            // Cancel must leave the user settings without term mining switched on.
            Assert.DoesNotContain("<EnableTermMining>True", File.ReadAllText(UserSettings));

            TestData.WhenShown(f => f is OptionDialog, f =>
            {
                f.Controls.Find("cbEnableTermMining", true).OfType<CheckBox>().Single().Checked = true;
                f.Controls.Find("OkBt", true).OfType<Button>().Single().PerformClick();
            });
            application.ChangeConfiguration();

            Assert.Contains("<EnableTermMining>True</EnableTermMining>", File.ReadAllText(UserSettings));
            // An empty config file name leaves the restarted application only the saved user
            // settings. They must carry term mining, all five marking settings and the database in
            // which Widget is a term.
            IApplication restarted = ObjectBuilder.Resolve<IApplication>(Editor, "TermApplication", "", Editor);
            restarted.Init(_client);
            Assert.True(restarted.ClientSettings.EnableTermMining);
            Assert.Equal(5, restarted.ClientSettings.MarkingSettings.Count);
            Assert.Equal(WordType.Term, TypeOf(restarted.Check("Widget"), "widget"));
        }

        [Fact]
        public void TheSelectionDialogChoosesAndRemembersTheDatabase()
        {
            // With no database configured, the first Check asks for one through
            // DatabaseSelectionDialog.
            IApplication application = Start(database: null);
            TestData.WhenShown(f => f is DatabaseSelectionDialog, f =>
            {
                var dialog = (DatabaseSelectionDialog)f;
                TreeView tree = TestData.Find<TreeView>(dialog);
                // Only the children of top-level nodes are searched, so Product is taken from the
                // second level of the tree.
                tree.SelectedNode = tree.Nodes.Cast<TreeNode>().SelectMany(n => n.Nodes.Cast<TreeNode>()).First(n => n.Text == "Product");
                // cbKeepDefault asks the application to remember the chosen database.
                dialog.cbKeepDefault.Checked = true;
                dialog.Controls.Find("OkBt", true).OfType<Button>().Single().PerformClick();
            });

            Assert.Equal(WordType.Term, TypeOf(application.Check("Widget"), "widget"));

            bool askedAgain = false;
            // The using block keeps the spying handler active only for these checks. Neither a
            // second Check nor a restarted application may show the selection dialog again, so the
            // choice was kept both in memory and in the user settings.
            using (TestData.WhenShown(f => f is DatabaseSelectionDialog, f => { askedAgain = true; f.Close(); }))
            {
                Assert.Equal(WordType.Dont, TypeOf(application.Check("Gadget"), "gadget"));
                IApplication restarted = ObjectBuilder.Resolve<IApplication>(Editor, "TermApplication", "", Editor);
                restarted.Init(_client);
                Assert.Equal(WordType.Term, TypeOf(restarted.Check("Widget"), "widget"));
            }
            Assert.False(askedAgain);
        }

        [Fact]
        public void FindAndReplaceFromTheIndexViewReachTheClient()
        {
            Start().Indicate("the Gadget");
            IndexViewDialog view = Forms.OpenForms.OfType<IndexViewDialog>().Single();
            TreeView tree = TestData.Find<TreeView>(view);
            // The selected node's text is the word Find Next passes to the client.
            tree.SelectedNode = tree.Nodes.Cast<TreeNode>().SelectMany(n => n.Nodes.Cast<TreeNode>()).Single(n => n.Text == "gadget");
            ToolStripItem findNext = TestData.Find<ToolStrip>(view).Items.Cast<ToolStripItem>().Single(i => i.Text == "Find Next");

            findNext.PerformClick();
            // The call reaches the client with the node's text, and its NoMatch answer becomes the
            // no-match status.
            Assert.Equal(new[] { "Find gadget" }, _client.Calls);
            Assert.Contains(TestData.Find<StatusStrip>(view).Items.Cast<ToolStripItem>(), i => i.Text == GuiText("_STR_FINDERR_NOMATCH"));

            _client.Throws = true;
            // When the client throws, a message form appears. It is closed as soon as it is shown
            // so the click returns, and the view then reports the internal-error status.
            TestData.WhenShown(f => f.GetType().Name == "MessageBoxForm", f => f.Close());
            findNext.PerformClick();
            Assert.Contains(TestData.Find<StatusStrip>(view).Items.Cast<ToolStripItem>(), i => i.Text == GuiText("_STR_FINDERR_INTERNALERROR"));
        }

        [Fact]
        public void SaveResultExportsTheIndexToEachFileType()
        {
            IApplication application = Start();
            IIndex index = application.Check("the Widget and the Gadget");
            // SaveResult is non-public, so reflection invokes it with the index, an export type
            // name and a target path.
            MethodInfo saveResult = application.GetType().GetMethod("SaveResult", BindingFlags.NonPublic | BindingFlags.Instance);
            string exports = Directory.CreateDirectory(Path.Combine(_folder, "exports")).FullName;

            foreach (string type in new[] { "Export1", "Export2", "Export3" })
                saveResult.Invoke(application, new object[] { index, type, Path.Combine(exports, type + ".xml") });

            // Export1 writes files with .term and .work extensions beside the given name: "widget"
            // in one, and the line "and;1" in the other.
            Assert.Equal(new[] { "widget" }, File.ReadAllLines(Path.Combine(exports, "Export1.term")));
            Assert.Equal(new[] { "and;1" }, File.ReadAllLines(Path.Combine(exports, "Export1.work")));
            // The Excel XML data source type is loaded from the application assembly by name. Each
            // reader must return exactly the index's words and types, compared without regard to
            // order.
            foreach (IDataSource export in new IDataSource[] { new XmlFileDataSource(), (IDataSource)Activator.CreateInstance(application.GetType().Assembly.GetType("Calvimex.Terminology.ExcelXmlFileDataSource")) })
            {
                // The exact-type test keeps an instance of a type derived from XmlFileDataSource
                // from being taken as the Export2 reader.
                string name = export is XmlFileDataSource && export.GetType() == typeof(XmlFileDataSource) ? "Export2" : "Export3";
                export.Settings = new DataSourceSettings { Name = name, ConnectionString = exports };
                export.Read();
                Assert.Equal(index.Entries.Select(e => e.Key + ":" + e.Type).OrderBy(k => k), export.Data.Values.Select(w => w.Text + ":" + w.Type).OrderBy(k => k));
            }
        }

        [Fact]
        public void TheHelpPageShipsBesideTheApplication()
        {
            Start();
            // The resource string is the help page's file name, taken relative to the
            // application's base directory.
            string page = new System.Resources.ResourceManager("Calvimex.Terminology.Properties.Resources", typeof(Calvimex.Terminology.Application).Assembly).GetString("HLP_CALVIMEX_TERMCHECK");

            Assert.Contains("Term Mining", File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, page)));
        }

        [Fact]
        public void LicenceCallsRefuse()
        {
            IApplication application = Start();

            // Activating leaves the clipboard listener module invalid and disabled. After
            // Deactivate, Check must throw LicenseExpection, and the product still reports
            // CalvimexTermCheckLight.
            application.LicenseValidator.Activate();
            ILicenseModule module = application.LicenseValidator.GetModule("FNTermCheckClipboardListener");
            Assert.Equal(LicenseState.NotValid, module.State);
            Assert.False(module.Enabled);
            Assert.False(module.Validate());
            application.LicenseValidator.Deactivate();
            Assert.Throws<LicenseExpection>(() => application.LicenseValidator.Check());
            Assert.Equal(ProductType.CalvimexTermCheckLight, application.Product);
        }

        [Fact]
        public void UserSettingsRoundTrip()
        {
            var factory = new XmlFileDataSourceFactory { ConnectionString = _folder };
            // The configuration is built in memory rather than through Start. It changes the
            // remember flag, the language with its region, case sensitivity and one marking
            // colour.
            var configuration = new Configuration(factory) { CheckerSettings = new CheckerSettings(), IndexerSettings = new IndexerSettings() };
            configuration.CurrentDataSourceSetting = factory.CreateNewDataSourceSettings("Product", "de", "CH");
            configuration.RememberDatabaseSetting = true;
            configuration.ClientSettings.CaseSensitive = true;
            configuration.ClientSettings.MarkingSettings.First(m => m.Type == WordType.Term).Color = "Green";

            var read = new Configuration(factory) { CheckerSettings = new CheckerSettings(), IndexerSettings = new IndexerSettings() };
            // The case sensitivity set on ClientSettings must come back on CheckerSettings, and
            // "de" with region "CH" reads back as "de-CH".
            read.Deserialize(configuration.Serialize());

            Assert.True(read.RememberDatabaseSetting);
            Assert.Equal("de-CH", read.CurrentDataSourceSetting.Language.ToString());
            Assert.True(read.CheckerSettings.CaseSensitive);
            Assert.Equal("Green", read.ClientSettings.MarkingSettings.First(m => m.Type == WordType.Term).Color);
            Assert.Equal(5, read.ClientSettings.MarkingSettings.Count);

            // ClientSettings also round-trip on their own, keeping the colour and all five marking
            // settings.
            var client = new ClientSettings();
            client.Deserialize(configuration.ClientSettings.Serialize());
            Assert.True(client.CaseSensitive);
            Assert.Equal("Green", client.MarkingSettings.First(m => m.Type == WordType.Term).Color);
            Assert.Equal(5, client.MarkingSettings.Count);

            var broken = new Configuration(factory) { CheckerSettings = new CheckerSettings(), IndexerSettings = new IndexerSettings(), RememberDatabaseSetting = true };
            // Unparsable text does not throw; it leaves RememberDatabaseSetting false even though
            // it started as true.
            broken.Deserialize("<not xml");
            Assert.False(broken.RememberDatabaseSetting);
        }
    }
}
