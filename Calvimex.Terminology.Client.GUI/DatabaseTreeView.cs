/*
 * Shows data source settings as a tree of root, databases, nested sub data sources, languages and
 * regions, and turns the selected node back into a settings object. Assigning Settings rebuilds
 * the tree through the BuildTree overloads and fills _datasourceSettings, keyed by name; assigning
 * SelectedSetting walks the tree to select the matching node. Each selection rebuilds the context
 * menu for the node's kind and replaces _selectedSetting with a fresh instance assembled from the
 * node's path. Node kind is read from SelectedImageIndex throughout, so the image indices double
 * as node types.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Calvimex.Terminology.Client.GUI.Properties;
using Calvimex.Terminology.Settings;
using Language = Calvimex.Terminology.Settings.Language;

namespace Calvimex.Terminology.Client.GUI
{
    [ToolboxBitmap(typeof(TreeView))]
    public partial class DatabaseTreeView : TreeView
    {
        /// <summary>
        /// Positions in the ImageList filled by the constructor, which must add images in this
        /// order, because each node's SelectedImageIndex is also how the code tells root, database,
        /// language and region nodes apart.
        /// </summary>
        private enum IMAGE_INDEX
        {
            ROOT_IMAGE_INDEX,
            DATABASE_IMAGE_INDEX,
            REGION_IMAGE_INDEX,
            LANGUAGE_IMAGE_INDEX
        }

        public IEnumerable<IDataSourceSettings> Settings
        {
            get
            {
                // Lazy: the dictionary is read only when enumerated, so the sequence includes
                // databases, languages and regions added through the menus afterwards, and also
                // the sub data sources that BuildTree registers.
                foreach (var pair in _datasourceSettings)
                {
                    yield return pair.Value;
                }
            }
            // The dictionary is cleared before rebuilding, because BuildTree adds each name with
            // Dictionary.Add, which throws on a name that is already present. The value is taken
            // first, since it may be this property's own lazy sequence over the dictionary.
            set
            {
                if (value != null)
                    value = value.ToList();
                _datasourceSettings.Clear();
                // Null leaves only the root node, with no databases.
                if (value == null)
                {
                    ClearTree();
                }
                else
                {
                    BuildTree(value);
                    // Rebuilding the nodes drops the tree's selection, so the node matching
                    // _selectedSetting is selected again.
                    SelectCurrentDatabase();
                }
            }
        }

        public IDataSourceSettings SelectedSetting
        {
            get
            {
                return _selectedSetting;
            }
            set
            {
                // On an interface type == compares references, so assigning the same object again
                // skips the tree walk, while any other object, even an equal one, reselects.
                if (_selectedSetting == value)
                {
                    _selectedSetting = value;
                    return;
                }

                _selectedSetting = value;
                SelectCurrentDatabase();
            }
        }

        /// <summary>
        /// Keyed by data source name; holds top-level databases and, through BuildTree's recursion,
        /// their sub data sources in one key space, and the add-menu handlers read and extend it.
        /// </summary>
        private IDictionary<string, IDataSourceSettings> _datasourceSettings = new Dictionary<string, IDataSourceSettings>();

        private string _currentDatabasePath = string.Empty;
        /// <summary>
        /// Replaced on every selection by a newly built object, so it is not one of the instances
        /// passed in through Settings.
        /// </summary>
        private IDataSourceSettings _selectedSetting;

        public DatabaseTreeView()
        {
            InitializeComponent();
            this.AfterSelect += DatabaseTreeView_AfterSelect;
            this.NodeMouseClick += DatabaseTreeView_NodeMouseClick;
            // Adding in this order gives indices 0 root, 1 database, 2 region, 3 language,
            // matching IMAGE_INDEX.
            ImageList = new ImageList();
            ImageList.Images.Add(Resources.dbs);
            ImageList.Images.Add(Resources.db);
            ImageList.Images.Add(Resources.Disco);
            ImageList.Images.Add(Resources.Globe);
        }

        /// <summary>
        /// Reached only from the root node's menu, so SelectedNode is the root and the new database
        /// becomes its child. The new settings copy the runtime type, connection string and
        /// additional info of the first dictionary entry, so at least one data source must already
        /// be loaded; First throws InvalidOperationException on an empty dictionary.
        /// </summary>
        private void OnAddDatabaseClick(object sender, EventArgs e)
        {
            using var dlg = new AddDatabaseDialog();
            dlg.tbLanguage.Enabled = false;
            dlg.tbRegion.Enabled = false;
            if (dlg.ShowDialog(this.Parent) != DialogResult.OK)
                return;
            // Cancel, an empty name or a name already under the root leaves tree and dictionary
            // unchanged.
            if (string.IsNullOrEmpty(dlg.tbDatabase.Text))
                return;
            if (SelectedNode.Nodes.ContainsKey(dlg.tbDatabase.Text))
                return;
            var node = SelectedNode.Nodes.Add(dlg.tbDatabase.Text, dlg.tbDatabase.Text);
            SelectedNode.ExpandAll();
            node.ImageIndex = (int)IMAGE_INDEX.DATABASE_IMAGE_INDEX;
            node.SelectedImageIndex = (int)IMAGE_INDEX.DATABASE_IMAGE_INDEX;
            // Created from the runtime type, which needs a public parameterless constructor.
            var settings = (IDataSourceSettings)Activator.CreateInstance(_datasourceSettings.First().Value.GetType());
            settings.Name = dlg.tbDatabase.Text;
            settings.ConnectionString = _datasourceSettings.First().Value.ConnectionString;
            settings.AdditionalInfo = _datasourceSettings.First().Value.AdditionalInfo;
            _datasourceSettings.Add(settings.Name,  settings);
        }

        /// <summary>
        /// Reached from a database node's menu. The database box is prefilled with the selected
        /// node's text and disabled, so that text is the dictionary key used at the end; the dialog
        /// lowercases the language on OK, so EN is stored as en.
        /// </summary>
        private void OnAddLanguageClick(object sender, EventArgs e)
        {
            using AddDatabaseDialog dlg = new AddDatabaseDialog();
            dlg.tbDatabase.Text = this.SelectedNode.Text;
            dlg.tbDatabase.Enabled = false;
            dlg.tbRegion.Enabled = false;
            if (dlg.ShowDialog(this.Parent) != DialogResult.OK)
                return;
            if (string.IsNullOrEmpty(dlg.tbLanguage.Text))
                return;
            // A language node of the same name under this database leaves everything unchanged.
            if (this.SelectedNode.Nodes.ContainsKey(dlg.tbLanguage.Text))
                return;

            var node = this.SelectedNode.Nodes.Add(dlg.tbLanguage.Text, dlg.tbLanguage.Text);
            SelectedNode.ExpandAll();
            node.ImageIndex = (int)IMAGE_INDEX.LANGUAGE_IMAGE_INDEX;
            node.SelectedImageIndex = (int)IMAGE_INDEX.LANGUAGE_IMAGE_INDEX;
            _datasourceSettings[dlg.tbDatabase.Text].AddLanguage(dlg.tbLanguage.Text);
        }

        /// <summary>
        /// Reached from a language node's menu: the language comes from the selected node and the
        /// database from its parent. The region, uppercased on OK, is recorded on the parent
        /// database's settings as an AddLanguage call carrying both names.
        /// </summary>
        private void OnAddRegionClick(object sender, EventArgs e)
        {
            using AddDatabaseDialog dlg = new AddDatabaseDialog();
            dlg.tbLanguage.Text = this.SelectedNode.Text;
            dlg.tbDatabase.Text = this.SelectedNode.Parent.Text;
            dlg.tbDatabase.Enabled = false;
            dlg.tbLanguage.Enabled = false;

            if (dlg.ShowDialog(this.Parent) != DialogResult.OK)
                return;

            if (string.IsNullOrEmpty(dlg.tbRegion.Text))
                return;

            if (this.SelectedNode.Nodes.ContainsKey(dlg.tbRegion.Text))
                return;

            var node = this.SelectedNode.Nodes.Add(dlg.tbRegion.Text, dlg.tbRegion.Text);
            SelectedNode.ExpandAll();
            node.ImageIndex = (int)IMAGE_INDEX.REGION_IMAGE_INDEX;
            node.SelectedImageIndex = (int)IMAGE_INDEX.REGION_IMAGE_INDEX;
            _datasourceSettings[dlg.tbDatabase.Text].AddLanguage(dlg.tbLanguage.Text, dlg.tbRegion.Text);
        }



        private void DatabaseTreeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            if (e.Node == null)
            {
                _selectedSetting = null;
                return;
            }

            // Built before the root check, so the root still gets its add-database item.
            AddMenuForNode(e.Node);

            // The root yields no setting; any other node yields a new object built from its path,
            // e.g. root, Main, en, US gives Main with language en and region US.
            if (e.Node.SelectedImageIndex == (int)IMAGE_INDEX.ROOT_IMAGE_INDEX)
            {
                _selectedSetting = null;
                return;
            }
            _selectedSetting = GetDataSourceSettingFromNode(e.Node);
        }

        /// <summary>
        /// A right-click does not select a node by itself, so it is selected here, letting the menu
        /// built in AfterSelect match the clicked node.
        /// </summary>
        private void DatabaseTreeView_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            if (e.Button != MouseButtons.Right)
                return;
            SelectedNode = e.Node;
        }

        /// <summary>
        /// Starts from a tree holding only the root, adds every setting beneath it, then expands
        /// all nodes.
        /// </summary>
        private void BuildTree(IEnumerable<IDataSourceSettings> settings)
        {
            var root = ClearTree();
            root.ImageIndex = (int)IMAGE_INDEX.ROOT_IMAGE_INDEX;
            root.SelectedImageIndex = (int)IMAGE_INDEX.ROOT_IMAGE_INDEX;

            foreach (var setting in settings)
            {
                BuildTree(root, setting);
            }
            if (root != null) root.ExpandAll();
        }

        /// <summary>
        /// Adds a database node and registers the setting, then recurses: each sub data source
        /// becomes a child database node and each language a language node. A name already among
        /// the tree's top-level nodes reuses that node and is not registered again.
        /// </summary>
        private void BuildTree(TreeNode parent, IDataSourceSettings setting)
        {
            TreeNode node = null;
            if (this.Nodes.ContainsKey(setting.Name))
            {
                node = this.Nodes[setting.Name];
            }
            else
            {
                node = parent.Nodes.Add(setting.Name, setting.Name);
                _datasourceSettings.Add(setting.Name, setting);
            }
            node.ImageIndex = (int)IMAGE_INDEX.DATABASE_IMAGE_INDEX;
            node.SelectedImageIndex = (int)IMAGE_INDEX.DATABASE_IMAGE_INDEX;

            foreach (var subdatasource in setting.SubDataSources)
            {
                BuildTree(node, subdatasource.Value);
            }

            foreach (var language in setting.AvailableLanguages)
            {
                BuildTree(node, language);
            }
        }

        /// <summary>
        /// Language entries with the same name share one node, and each non-empty region becomes
        /// its child, so en-US and en-GB give one en node with US and GB beneath it.
        /// </summary>
        private void BuildTree(TreeNode parent, Language language)
        {
            TreeNode node = null;
            if (parent.Nodes.ContainsKey(language.Name))
            {
                node = parent.Nodes[language.Name];
            }
            else
            {
                node = parent.Nodes.Add(language.Name, language.Name);
                node.ImageIndex = (int)IMAGE_INDEX.LANGUAGE_IMAGE_INDEX;
                node.SelectedImageIndex = (int)IMAGE_INDEX.LANGUAGE_IMAGE_INDEX;
            }
            if (!string.IsNullOrEmpty(language.Region))
            {
                BuildTree(node, language.Region);
            }
        }

        /// <summary>
        /// Region nodes are leaves; AddMenuForNode gives them no add item.
        /// </summary>
        private void BuildTree(TreeNode parent, string region)
        {
            var node = parent.Nodes.Add(region, region);
            node.ImageIndex = (int)IMAGE_INDEX.REGION_IMAGE_INDEX;
            node.SelectedImageIndex = (int)IMAGE_INDEX.REGION_IMAGE_INDEX;
        }

        /// <summary>
        /// The root is added with text only, so its Name key is empty and no settings name lookup
        /// can match it.
        /// </summary>
        private TreeNode ClearTree()
        {
            this.Nodes.Clear();
            return this.Nodes.Add(Resources._STR_DATABASES_TEXT);
        }

        /// <summary>
        /// Starts below the single root node, so the walk matches names against the databases.
        /// </summary>
        private void SelectCurrentDatabase()
        {
            if (this.Nodes.Count <= 0)
            {
                return;
            }

            SelectDatabaseTreeNode(this.Nodes[0], _selectedSetting);
        }

        /// <summary>
        /// Selects the node named by settings under parent, then follows the first sub data source
        /// down a level, and at the deepest database selects the language node and then its region.
        /// Each successful step moves SelectedNode deeper, so the last match stays selected, and a
        /// missing name stops the walk where it is. The walk follows its settings argument, so
        /// changes to _selectedSetting made by AfterSelect during these selections do not redirect
        /// it.
        /// </summary>
        private void SelectDatabaseTreeNode(TreeNode parent, IDataSourceSettings settings)
        {
            if (settings == null)
                return;

            var node = SelectNodeByName(parent, settings.Name);
            if (node == null)
                return;

            if (settings.SubDataSources.Count > 0)
            {
                SelectDatabaseTreeNode(node, settings.SubDataSources.Values.ElementAt(0));
            }
            else
            {
                // An empty or unknown language selects nothing further; an empty region leaves the
                // language node selected.
                SelectNodeByName(SelectNodeByName(node, settings.Language.Name), settings.Language.Region);
            }
        }

        /// <summary>
        /// Matches by key, which every non-root node has set equal to its text; returns the
        /// selected node or null.
        /// </summary>
        private TreeNode SelectNodeByName(TreeNode parent, string nodeName)
        {
            if (parent == null)
                return null;
            if (string.IsNullOrEmpty(nodeName))
                return null;

            var index = parent.Nodes.IndexOfKey(nodeName);
            if (index < 0)
                return null;

            SelectedNode = parent.Nodes[index];
            return SelectedNode;
        }

        /// <summary>
        /// A new menu is built on each selection, and the one before is disposed. Region nodes get
        /// an empty menu, so nothing can be added beneath them.
        /// </summary>
        private void AddMenuForNode(TreeNode node)
        {
            if (ContextMenuStrip != null)
                ContextMenuStrip.Dispose();
            ContextMenuStrip = new ContextMenuStrip();

            // Each kind offers only the next level down: the root adds databases, a database adds
            // languages, a language adds regions.
            switch (node.SelectedImageIndex)
            {
                case ((int)IMAGE_INDEX.ROOT_IMAGE_INDEX):
                    {
                        ContextMenuStrip.Items.Add(new ToolStripMenuItem(Resources._STR_MENU_ADDDATABASE, Resources.db.ToBitmap(), OnAddDatabaseClick));
                        break;
                    }
                case (int)(IMAGE_INDEX.DATABASE_IMAGE_INDEX):
                    {
                        ContextMenuStrip.Items.Add(new ToolStripMenuItem(Resources._STR_MENU_ADDLANGUAGE, Resources.Globe.ToBitmap(), OnAddLanguageClick));
                        break;
                    }
                case (int)(IMAGE_INDEX.LANGUAGE_IMAGE_INDEX):
                    {
                        ContextMenuStrip.Items.Add(new ToolStripMenuItem(Resources._STR_MENU_ADDREGION, Resources.Disco.ToBitmap(), OnAddRegionClick));
                        break;
                    }
            }
        }

        /// <summary>
        /// FullPath joins node texts with the default backslash separator, so tokens[1] is the
        /// top-level database under the root; for root, Main, Sub, fr it is Main. The result is a
        /// new instance of that database's stored runtime type, which the recursive overload fills
        /// in.
        /// </summary>
        private IDataSourceSettings GetDataSourceSettingFromNode(TreeNode node)
        {
            var path = node.FullPath;
            var tokens = path.Split(new[] { '\\' }, StringSplitOptions.RemoveEmptyEntries);
            var settings = (IDataSourceSettings) Activator.CreateInstance(_datasourceSettings[tokens[1]].GetType());
            return GetDataSourceSettingFromNode(node, settings);
        }

        /// <summary>
        /// Recurses up to the database directly under the root, which takes its name and copies
        /// connection string and additional info from the stored entry, then applies each lower
        /// node on the way back down. For root, Main, Sub, fr, US: Main is set first, Sub is added
        /// as a sub data source, fr becomes its language with an empty region, then US its region.
        /// </summary>
        private IDataSourceSettings GetDataSourceSettingFromNode(TreeNode node, IDataSourceSettings setting)
        {
            // if parent is root all we need to know is our name
            if (node.Parent.SelectedImageIndex == (int)IMAGE_INDEX.ROOT_IMAGE_INDEX)
            {
                setting.Name = node.Name;
                if (_datasourceSettings.ContainsKey(node.Name))
                {
                    setting.ConnectionString = _datasourceSettings[node.Name].ConnectionString;
                    setting.AdditionalInfo = _datasourceSettings[node.Name].AdditionalInfo;
                }
                return setting;
            }

            GetDataSourceSettingFromNode(node.Parent, setting);

            switch (node.SelectedImageIndex)
            {
                case (int)IMAGE_INDEX.DATABASE_IMAGE_INDEX:
                    {
                        // A new instance, as for the database under the root, so that the language
                        // and region chosen below never change the stored sub data source.
                        IDataSourceSettings subdatasource = (IDataSourceSettings)Activator.CreateInstance(setting.GetType());
                        subdatasource.Name = node.Name;
                        if (_datasourceSettings.ContainsKey(node.Name))
                        {
                            subdatasource.ConnectionString = _datasourceSettings[node.Name].ConnectionString;
                            subdatasource.AdditionalInfo = _datasourceSettings[node.Name].AdditionalInfo;
                        }
                        setting.SubDataSources.Add(node.Name, subdatasource);
                        break;
                    }

                case (int)IMAGE_INDEX.LANGUAGE_IMAGE_INDEX:
                    {
                        // Language and region go to the first sub data source when one exists,
                        // otherwise to the setting itself.
                        if (setting.SubDataSources.Count() > 0)
                        {
                            setting.SubDataSources.ElementAt(0).Value.Language.Name = node.Name;
                            setting.SubDataSources.ElementAt(0).Value.Language.Region = string.Empty;
                        }
                        else
                        {
                            setting.Language.Name = node.Name;
                        }
                        break;
                    }

                case (int)IMAGE_INDEX.REGION_IMAGE_INDEX:
                    {
                        if (setting.SubDataSources.Count() > 0)
                        {
                            setting.SubDataSources.ElementAt(0).Value.Language.Region = node.Name;
                        }
                        else
                        {
                            setting.Language.Region = node.Name;
                        }
                        break;
                    }
            }
            return setting;
        }
    }
}
