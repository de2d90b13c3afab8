/*
 * Drives the client's WinForms controls inside a real Form. A DatabaseTreeView is filled from the
 * settings built by Databases; the tests select nodes, read back the chosen setting, and add
 * databases, languages and regions through the context menu's AddDatabaseDialog. An
 * IndexViewDialog is shown over a small index, and its find action is raised for a replacement.
 * Dialogs opened by a click are filled and accepted by a handler registered with
 * TestData.WhenShown before the click.
 */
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
    public class GuiTests
    {
        /// <summary> Main (de-DE, de-AT, en) with the sub-database Sub (fr), and Other </summary>
        public static List<IDataSourceSettings> Databases()
        {
            // The selected setting and a database added through the menu are both expected to show
            // Main's ConnectionString "/data".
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
            // Settings is assigned only after the form is shown; this builds the nodes under one
            // root.
            tree.Settings = Databases();
            return tree;
        }

        [Fact]
        public void DatabaseTreeShowsSubDatabasesLanguagesRegionsAndGivesTheSelectedSetting()
        {
            using (var form = new Form())
            {
                DatabaseTreeView tree = ShownTree(form);
                // One root, "Databases", holds a node per top-level database, keyed by name. Main
                // lists its sub-database before its languages, de has the regions DE and AT as
                // children, and en has none.
                TreeNode root = tree.Nodes.Cast<TreeNode>().Single();
                TreeNode main = root.Nodes["Main"];

                Assert.Equal("Databases", root.Text);
                Assert.Equal(new[] { "Main", "Other" }, root.Nodes.Cast<TreeNode>().Select(n => n.Text));
                Assert.Equal(new[] { "Sub", "de", "en" }, main.Nodes.Cast<TreeNode>().Select(n => n.Text));
                Assert.Equal(new[] { "DE", "AT" }, main.Nodes["de"].Nodes.Cast<TreeNode>().Select(n => n.Text));
                Assert.Equal("fr", main.Nodes["Sub"].Nodes.Cast<TreeNode>().Single().Text);

                // Selecting a region node yields a setting for Main with language de, region AT
                // and the database's connection string.
                tree.SelectedNode = main.Nodes["de"].Nodes["AT"];
                IDataSourceSettings selected = tree.SelectedSetting;
                Assert.Equal(new[] { "Main", "de", "AT", "/data" }, new[] { selected.Name, selected.Language.Name, selected.Language.Region, selected.ConnectionString });

                // For a language of a sub-database, the returned setting is Main with the language
                // set on its Sub entry. The Sub listed in tree.Settings keeps an empty language
                // name.
                tree.SelectedNode = main.Nodes["Sub"].Nodes["fr"];
                Assert.Equal("fr", tree.SelectedSetting.SubDataSources["Sub"].Language.Name);
                Assert.Equal(string.Empty, tree.Settings.Single(s => s.Name == "Sub").Language.Name);

                // The root maps to no setting. Assigning SelectedSetting works the other way and
                // selects the node that matches the setting's name, language and region.
                tree.SelectedNode = root;
                Assert.Null(tree.SelectedSetting);
                tree.SelectedSetting = selected;
                Assert.Equal(@"Databases\Main\de\AT", tree.SelectedNode.FullPath);

                // Its own settings given back (the sub-database comes with its parent)
                tree.Settings = tree.Settings.Where(s => s.Name != "Sub");
                // The getter lists Sub right after Main although the assigned list left it out,
                // and the root still has no Sub node of its own.
                Assert.Equal(new[] { "Main", "Sub", "Other" }, tree.Settings.Select(s => s.Name));
                Assert.Equal(new[] { "Main", "Other" }, tree.Nodes[0].Nodes.Cast<TreeNode>().Select(n => n.Text));
            }
        }

        /// <summary> Clicks the node's one menu item and fills the AddDatabaseDialog it opens </summary>
        private static void AddThroughMenu(DatabaseTreeView tree, TreeNode node, Action<AddDatabaseDialog> fill)
        {
            // The node's context menu must hold exactly one item. The WhenShown handler fills the
            // dialog and presses its AcceptButton, and it is disposed once the click returns.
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

                // A root menu adds a database, a database node adds a language, and a language
                // node adds a region. "IT" is stored as "it" and "ch" as "CH".
                AddThroughMenu(tree, root, dlg => dlg.tbDatabase.Text = "New");
                AddThroughMenu(tree, root.Nodes["New"], dlg => dlg.tbLanguage.Text = "IT");
                AddThroughMenu(tree, root.Nodes["New"].Nodes["it"], dlg => dlg.tbRegion.Text = "ch");

                IDataSourceSettings added = tree.Settings.Single(s => s.Name == "New");
                Assert.Equal("/data", added.ConnectionString);
                // The new database gets the plain language and the language with its region. The
                // menu item's text follows the selected node, which is now a language, so it reads
                // "Add Region".
                Assert.Equal(new[] { "it", "it-CH" }, added.AvailableLanguages.Select(l => l.ToString()));
                Assert.Equal("CH", root.Nodes["New"].Nodes["it"].Nodes["CH"].Text);
                Assert.Equal("Add Region", tree.ContextMenuStrip.Items[0].Text);
            }
        }

        private static ToolStripItem Action(IndexViewDialog dlg, string text)
        {
            // Finds a toolbar item of the dialog by its text; Single fails when there is none or
            // more than one.
            return dlg.Controls.OfType<ToolStrip>().SelectMany(t => t.Items.Cast<ToolStripItem>()).Single(i => i.Text == text);
        }

        [Fact]
        public void IndexViewRaisesReplaceWithTheSelectedAlternativeAndShowsTheResult()
        {
            var index = new Index();
            var widget = new Word { Text = "widget", Type = WordType.Term };
            var gadget = new Word { Text = "gadget", Type = WordType.Dont };
            // gadget, a Don't, has widget as its alternative; this pair is what Replace Current
            // sends.
            gadget.AddAlternative("widget");
            foreach (IWord word in new IWord[] { widget, gadget, new Word { Text = "api", Type = WordType.Abbreviation } })
                index.Add(word);
            var calls = new List<SearchEventArgs>();

            using (var dlg = new IndexViewDialog())
            {
                // The handler records each event and answers Success, which the dialog shows in
                // its status strip.
                dlg.FindActionExecuted += (s, e) => { calls.Add(e); return new FindReplaceResult { Error = FindReplaceError.Success }; };
                dlg.DataSource = index;
                dlg.Show();
                TreeView tree = dlg.Controls.OfType<TreeView>().Single();
                // All five categories are listed in a fixed order, even those with no words here
                // (stop words and undefineds).
                Assert.Equal(new[] { "Terms", "Don'ts", "Abbreviations", "Stop Words", "Undefineds" }, tree.Nodes.Cast<TreeNode>().Select(n => n.Text));
                TreeNode dont = tree.Nodes[1].Nodes.Cast<TreeNode>().Single();
                // Replace Current is disabled until an alternative node is selected.
                Assert.False(Action(dlg, "Replace Current").Enabled);

                tree.SelectedNode = dont.Nodes[0];
                Action(dlg, "Replace Current").PerformClick();
                string status = dlg.Controls.OfType<StatusStrip>().Single().Items[0].Text;
                Assert.Equal("Termin/Context Successfully Replaced", status);

                // Exactly one event is expected, carrying SearchType Replace, the Don't as search
                // word and the selected alternative as replacement.
                Assert.Equal(SearchType.Replace, calls.Single().SearchType);
                Assert.Equal("gadget", calls[0].SearchWord.Text);
                Assert.Equal("widget", calls[0].ReplaceWord.Text);
            }
        }
    }
}
