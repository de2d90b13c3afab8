using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Calvimex.Terminology;
using Calvimex.Terminology.Client.GUI;
using Calvimex.Terminology.DataTypes;
using Calvimex.Terminology.Settings;
using Xunit;

namespace Calvimex.Tests
{
    /// <summary> The configuration that OptionDialog edits, without the application's files </summary>
    public class GuiConfiguration : IAppConfiguration
    {
        public ICheckerSettings CheckerSettings { get; set; }
        public IIndexerSettings IndexerSettings { get; set; }
        public bool RememberDatabaseSetting { get; set; }
        public IDataSourceSettings CurrentDataSourceSetting { get; set; }
        public IEnumerable<IDataSourceSettings> AvailableDataBases { get; set; }
        public IClientSettings ClientSettings { get; set; } = new GuiClientSettings();
        public string Serialize() { return ""; }
        public void Deserialize(string data) { }
        public void ResetToDefault() { }
    }

    public class GuiClientSettings : IClientSettings
    {
        public IMarkingSettingsCollection MarkingSettings { get; set; } = new GuiMarkings();
        public bool EnableTermMining { get; set; }
        public bool CaseSensitive { get; set; }
        public string Serialize() { return ""; }
        public void Deserialize(string data) { }
        public void ResetToDefault() { }
    }

    public class GuiMarkings : List<IMarkingSettings>, IMarkingSettingsCollection
    {
        public GuiMarkings()
        {
            foreach (WordType type in new[] { WordType.Term, WordType.Dont, WordType.Abbreviation, WordType.StopWord, WordType.Undefined })
                Add(new GuiMarking { Type = type, MarkType = type != WordType.StopWord, Color = "Red", CharacterFormat = type + "Style" });
        }
        public string Serialize() { return ""; }
        public void Deserialize(string data) { }
        public void ResetToDefault() { }
    }

    public class GuiMarking : IMarkingSettings
    {
        public WordType Type { get; set; }
        public bool MarkType { get; set; }
        public string CharacterFormat { get; set; }
        public string Color { get; set; }
        public string Label { get { return Type + "s"; } }
        public string Serialize() { return ""; }
        public void Deserialize(string data) { }
        public void ResetToDefault() { }
    }

    public class GuiTests
    {
        /// <summary> Main (de-DE, de-AT, en) with the sub-database Sub (fr), and Other </summary>
        public static List<IDataSourceSettings> Databases()
        {
            var main = new DataSourceSettings { Name = "Main", ConnectionString = "/data", AdditionalInfo = "Xml" };
            main.AddLanguage("de", "DE");
            main.AddLanguage("de", "AT");
            main.AddLanguage("en");
            var sub = new DataSourceSettings { Name = "Sub" };
            sub.AddLanguage("fr");
            main.SubDataSources.Add("Sub", sub);
            return new List<IDataSourceSettings> { main, new DataSourceSettings { Name = "Other" } };
        }

        private static DatabaseTreeView ShownTree(Form form)
        {
            var tree = new DatabaseTreeView { Dock = DockStyle.Fill };
            form.Controls.Add(tree);
            form.Show();
            tree.Settings = Databases();
            return tree;
        }

        [Fact]
        public void DatabaseTreeShowsSubDatabasesLanguagesRegionsAndGivesTheSelectedSetting()
        {
            using (var form = new Form())
            {
                DatabaseTreeView tree = ShownTree(form);
                TreeNode root = tree.Nodes.Cast<TreeNode>().Single();
                TreeNode main = root.Nodes["Main"];

                Assert.Equal("Databases", root.Text);
                Assert.Equal(new[] { "Main", "Other" }, root.Nodes.Cast<TreeNode>().Select(n => n.Text));
                Assert.Equal(new[] { "Sub", "de", "en" }, main.Nodes.Cast<TreeNode>().Select(n => n.Text));
                Assert.Equal(new[] { "DE", "AT" }, main.Nodes["de"].Nodes.Cast<TreeNode>().Select(n => n.Text));
                Assert.Equal("fr", main.Nodes["Sub"].Nodes.Cast<TreeNode>().Single().Text);

                tree.SelectedNode = main.Nodes["de"].Nodes["AT"];
                IDataSourceSettings selected = tree.SelectedSetting;
                Assert.Equal(new[] { "Main", "de", "AT", "/data" }, new[] { selected.Name, selected.Language.Name, selected.Language.Region, selected.ConnectionString });

                tree.SelectedNode = main.Nodes["Sub"].Nodes["fr"];
                Assert.Equal("fr", tree.SelectedSetting.SubDataSources["Sub"].Language.Name);

                tree.SelectedNode = root;
                Assert.Null(tree.SelectedSetting);
                tree.SelectedSetting = selected;
                Assert.Equal(@"Databases\Main\de\AT", tree.SelectedNode.FullPath);
            }
        }

        /// <summary> Clicks the node's one menu item and fills the AddDatabaseDialog it opens </summary>
        private static void AddThroughMenu(DatabaseTreeView tree, TreeNode node, Action<AddDatabaseDialog> fill)
        {
            tree.SelectedNode = node;
            using (TestData.WhenShown(f => f is AddDatabaseDialog, f => { fill((AddDatabaseDialog)f); ((Button)f.AcceptButton).PerformClick(); }))
                tree.ContextMenuStrip.Items.Cast<ToolStripItem>().Single().PerformClick();
        }

        [Fact]
        public void AddMenuAddsDatabaseLanguageAndRegionToTheSettings()
        {
            using (var form = new Form())
            {
                DatabaseTreeView tree = ShownTree(form);
                TreeNode root = tree.Nodes[0];

                AddThroughMenu(tree, root, dlg => dlg.tbDatabase.Text = "New");
                AddThroughMenu(tree, root.Nodes["New"], dlg => dlg.tbLanguage.Text = "IT");
                AddThroughMenu(tree, root.Nodes["New"].Nodes["it"], dlg => dlg.tbRegion.Text = "ch");

                IDataSourceSettings added = tree.Settings.Single(s => s.Name == "New");
                Assert.Equal("/data", added.ConnectionString);
                Assert.Equal(new[] { "it", "it-CH" }, added.AvailableLanguages.Select(l => l.ToString()));
                Assert.Equal("CH", root.Nodes["New"].Nodes["it"].Nodes["CH"].Text);
                Assert.Equal("Add Region", tree.ContextMenuStrip.Items[0].Text);
            }
        }

        [Fact]
        public void OptionDialogWritesBackOnOkOnly()
        {
            var config = new GuiConfiguration { AvailableDataBases = Databases() };
            IMarkingSettings[] markings = config.ClientSettings.MarkingSettings.ToArray();

            using (var dlg = new OptionDialog(config))
            {
                dlg.Show();
                TestData.Find<CheckBox>(dlg, "cbKeepDefault").Checked = true;
                TestData.Find<CheckBox>(dlg, "cbEnableTermMining").Checked = true;
                TestData.Find<TextBox>(TestData.Find<MarkingOptionPanel>(dlg, "Dont"), "tbColor").Text = "Blue";
                TestData.Find<CheckBox>(TestData.Find<MarkingOptionPanel>(dlg, "StopWord"), "cbMarkType").Checked = true;
                DatabaseTreeView tree = TestData.Find<DatabaseTreeView>(dlg, "DatabaseTreeView");
                tree.SelectedNode = tree.Nodes[0].Nodes["Other"];
                TestData.Find<Button>(dlg, "CancelBt").PerformClick();
                dlg.Close();
            }
            Assert.False(config.RememberDatabaseSetting || config.ClientSettings.EnableTermMining);
            Assert.Null(config.CurrentDataSourceSetting);
            Assert.Equal("Red", markings[1].Color);

            using (var dlg = new OptionDialog(config))
            {
                dlg.Show();
                Assert.Equal("Donts", TestData.Find<MarkingOptionPanel>(dlg, "Dont").Text);
                TestData.Find<CheckBox>(dlg, "cbKeepDefault").Checked = true;
                TestData.Find<CheckBox>(dlg, "cbCheckCaseSensitivve").Checked = true;
                TestData.Find<TextBox>(TestData.Find<MarkingOptionPanel>(dlg, "Dont"), "tbColor").Text = "Blue";
                TestData.Find<CheckBox>(TestData.Find<MarkingOptionPanel>(dlg, "StopWord"), "cbMarkType").Checked = true;
                DatabaseTreeView tree = TestData.Find<DatabaseTreeView>(dlg, "DatabaseTreeView");
                tree.SelectedNode = tree.Nodes[0].Nodes["Other"];
                TestData.Find<Button>(dlg, "OkBt").PerformClick();
            }
            Assert.True(config.RememberDatabaseSetting && config.ClientSettings.CaseSensitive);
            Assert.False(config.ClientSettings.EnableTermMining);
            Assert.Equal("Other", config.CurrentDataSourceSetting.Name);
            Assert.Equal(markings, config.ClientSettings.MarkingSettings);
            Assert.Equal("Blue", markings[1].Color);
            Assert.True(markings[3].MarkType);
        }

        private static ToolStripItem Action(IndexViewDialog dlg, string text)
        {
            return dlg.Controls.OfType<ToolStrip>().SelectMany(t => t.Items.Cast<ToolStripItem>()).Single(i => i.Text == text);
        }

        [Fact]
        public void IndexViewRaisesFindActionsWithTheSelectedWordAndShowsTheResult()
        {
            var index = new Index();
            var widget = new Word { Text = "widget", Type = WordType.Term };
            var gadget = new Word { Text = "gadget", Type = WordType.Dont };
            gadget.AddAlternative("widget");
            foreach (IWord word in new IWord[] { widget, gadget, new Word { Text = "api", Type = WordType.Abbreviation } })
                index.Add(word);
            var calls = new List<SearchEventArgs>();
            var errors = new Queue<FindReplaceError>(new[] { FindReplaceError.NoMatch, FindReplaceError.Success });

            using (var dlg = new IndexViewDialog())
            {
                dlg.FindActionExecuted += (s, e) => { calls.Add(e); return new FindReplaceResult { Error = errors.Dequeue() }; };
                dlg.DataSource = index;
                dlg.Show();
                TreeView tree = dlg.Controls.OfType<TreeView>().Single();
                Assert.Equal(new[] { "Terms", "Don'ts", "Abbreviations", "Stop Words", "Undefineds" }, tree.Nodes.Cast<TreeNode>().Select(n => n.Text));
                TreeNode dont = tree.Nodes[1].Nodes.Cast<TreeNode>().Single();
                Assert.False(Action(dlg, "Replace Current").Enabled);

                tree.SelectedNode = dont;
                Action(dlg, "Find Next").PerformClick();
                string status = dlg.Controls.OfType<StatusStrip>().Single().Items[0].Text;
                Assert.Equal("No Match Found", status);

                tree.SelectedNode = dont.Nodes[0];
                Action(dlg, "Replace Current").PerformClick();
                status = dlg.Controls.OfType<StatusStrip>().Single().Items[0].Text;
                Assert.Equal("Termin/Context Successfully Replaced", status);

                Assert.Equal(new[] { SearchType.Find, SearchType.Replace }, calls.Select(c => c.SearchType).ToArray());
                Assert.Equal(new[] { "gadget", "gadget" }, calls.Select(c => c.SearchWord.Text));
                Assert.Null(calls[0].ReplaceWord);
                Assert.Equal("widget", calls[1].ReplaceWord.Text);
            }
        }

        [Fact]
        public void LiveCheckListsTermsStartingWithTheTypedWordAndHidesWithoutMatch()
        {
            IChecker checker = TestData.Checker(TestData.Copy("Xml"), "Product");
            var controller = new InputResultDialogController(checker, new IndexerSettings());
            Func<InputResultDialog> dialog = () => System.Windows.Forms.Application.OpenForms.OfType<InputResultDialog>().SingleOrDefault();

            foreach (char c in "q")
                controller.Check(c, IntPtr.Zero);
            Assert.Null(dialog());

            foreach (char c in " wi")
                controller.Check(c, IntPtr.Zero);
            Assert.True(dialog().Visible);
            Assert.Equal("wi", dialog().Controls.OfType<TextBox>().Single().Text);

            controller.Check('x', IntPtr.Zero);
            Assert.False(dialog().Visible);
            controller.Check('\b', IntPtr.Zero);
            Assert.True(dialog().Visible);
            controller.Check('.', IntPtr.Zero);
            Assert.False(dialog().Visible);
            dialog().Dispose();
        }
    }
}
