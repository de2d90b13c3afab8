/*
 * Setting DataSource rebuilds the tree through BuildTree, and every rebuild or selection change
 * re-enables the buttons through UpdateActions. The find buttons pack the selected entry and
 * alternative into SearchEventArgs, and GetResultText maps the returned result to a status text.
 * The Filter button and the filter box trigger rebuilds. Save Result only raises SaveResultClick.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Calvimex.Terminology.Client.GUI.Properties;
using Calvimex.Terminology.DataTypes;

namespace Calvimex.Terminology.Client.GUI
{
    /// <summary>
    /// The result of a term check: the index entries in a tree under one node per word kind, each
    /// entry with its alternatives below it. Find and replace are carried out by whoever handles
    /// FindActionExecuted; the text of the result it returns is shown in the status line.
    /// </summary>
    public class IndexViewDialog : Form
    {
        #region Private Members

        /// <summary>
        /// The kinds shown, in tree order; the index is also the image index of the kind.
        /// </summary>
        private static readonly WordType[] _kinds = { WordType.Term, WordType.Dont, WordType.Abbreviation, WordType.StopWord, WordType.Undefined };

        /// <summary>
        /// Written only through DataSource; BuildTree reads it on every rebuild.
        /// </summary>
        private IIndex _dataSource;
        private TreeView tvIndex;
        private ToolStrip toolStrip;
        private ToolStripButton btExpandAll;
        private ToolStripButton btCollapseAll;
        private ToolStripTextBox tbFilter;
        private ToolStripButton btFilter;
        private ToolStripButton btFindNext;
        private ToolStripButton btReplace;
        private ToolStripButton btReplaceAll;
        private ToolStripButton btSaveResult;
        private PictureBox pbBanner;
        private StatusStrip statusStrip;
        private ToolStripStatusLabel lbStatus;

        #endregion

        public IndexViewDialog()
        {
            InitializeComponent();
        }

        #region Properties

        /// <summary>
        /// The index shown. Null empties the tree and lets go of the index.
        /// </summary>
        public IIndex DataSource
        {
            get { return _dataSource; }
            // The status is cleared first so that the last search result is not shown against the
            // new index.
            set
            {
                _dataSource = value;
                lbStatus.Text = string.Empty;
                BuildTree();
            }
        }

        #endregion

        #region Events

        /// <summary> Find Next, Replace and Replace All; the handler returns what it did </summary>
        public event SearchEventHandler FindActionExecuted;

        public event EventHandler SaveResultClick;

        #endregion

        #region Private Methods

        /// <summary>
        /// With Filter pressed only the entries whose key contains the filter text are shown.
        /// </summary>
        private void BuildTree()
        {
            // BeginUpdate and EndUpdate enclose the whole rebuild so the tree repaints once.
            tvIndex.BeginUpdate();
            tvIndex.Nodes.Clear();
            if (_dataSource != null)
            {
                // When Filter is not pressed the filter is empty, which every key contains, so
                // every entry is shown. The comparison is lower-cased: "Net" matches "Network" and
                // "subnet".
                string filter = btFilter.Checked ? tbFilter.Text.ToLower() : string.Empty;
                for (int i = 0; i < _kinds.Length; i++)
                {
                    // A kind node is added even when no entry of that kind passes the filter.
                    TreeNode kindNode = tvIndex.Nodes.Add(GetLabel(_kinds[i]));
                    // i is the kind's position in _kinds and also its image in the list built in
                    // InitializeComponent: Term gets Flag_Green and Undefined gets Flag_Purple.
                    kindNode.ImageIndex = kindNode.SelectedImageIndex = i;
                    foreach (IIndexEntry entry in _dataSource.Filter(_kinds[i]))
                    {
                        if (!entry.Key.ToLower().Contains(filter))
                            continue;
                        TreeNode node = kindNode.Nodes.Add(entry.Key);
                        // The Tag type is how SelectedEntry and SelectedAlternative tell entry
                        // nodes from alternative nodes; kind nodes have no Tag.
                        node.Tag = entry;
                        node.ToolTipText = entry.Comment;
                        node.ImageIndex = node.SelectedImageIndex = i;
                        foreach (IWord alternative in entry.Alternatives)
                        {
                            TreeNode altNode = node.Nodes.Add(alternative.Text);
                            altNode.Tag = alternative;
                            altNode.ImageIndex = altNode.SelectedImageIndex = i;
                        }
                    }
                }
                // Expanding everything makes the filtered matches visible without opening each
                // kind.
                if (btFilter.Checked)
                    tvIndex.ExpandAll();
            }
            tvIndex.EndUpdate();
            // The nodes are new, so the buttons are checked again against the current selection.
            UpdateActions();
        }

        private static string GetLabel(WordType type)
        {
            switch (type)
            {
                case WordType.Term: return Resources._STR_TERMTYPE_TERMS;
                case WordType.Dont: return Resources._STR_TERMTYPE_DONTS;
                case WordType.Abbreviation: return Resources._STR_TERMTYPE_ABBREVIATIONS;
                case WordType.StopWord: return Resources._STR_TERMTYPE_STOPWORDS;
                default: return Resources._STR_TERMTYPE_UNDEFINEDS;
            }
        }

        /// <summary> The entry of the selected node, also when one of its alternatives is selected </summary>
        private IIndexEntry SelectedEntry
        {
            get
            {
                TreeNode node = tvIndex.SelectedNode;
                if (node == null)
                    return null;
                // When an alternative is selected, the entry above it is used.
                if (node.Tag is IWord && node.Parent != null)
                    node = node.Parent;
                return node.Tag as IIndexEntry;
            }
        }

        /// <summary> The alternative chosen to replace the entry's word </summary>
        private IWord SelectedAlternative
        {
            // Non-null only when the selected node's Tag is an IWord, which BuildTree sets on
            // alternative nodes.
            get { return tvIndex.SelectedNode == null ? null : tvIndex.SelectedNode.Tag as IWord; }
        }

        private void UpdateActions()
        {
            btFindNext.Enabled = SelectedEntry != null;
            // Find Next needs only an entry; both replace buttons also need an alternative to
            // replace with.
            btReplace.Enabled = btReplaceAll.Enabled = SelectedAlternative != null;
        }

        private void ExecuteFindAction(SearchType type)
        {
            IIndexEntry entry = SelectedEntry;
            // The handler is copied before the null test, so it cannot become null between the
            // test and the call.
            var evt = FindActionExecuted;
            if (entry == null || evt == null)
                return;

            var args = new SearchEventArgs { SearchType = type, SearchWord = entry.ToWord(), ReplaceWord = SelectedAlternative };
            // With several handlers attached, the delegate call returns the last one's result.
            lbStatus.Text = GetResultText(type, evt(this, args));
        }

        private static string GetResultText(SearchType type, FindReplaceResult result)
        {
            if (result == null)
                return Resources._STR_FINDERR_INTERNALERROR;
            switch (result.Error)
            {
                case FindReplaceError.Success:
                    if (type == SearchType.Find)
                        return Resources._STR_FINDERR_SUCCESS_FOUND;
                    // Example: Success after Replace All gives the replaced-all text.
                    return type == SearchType.Replace ? Resources._STR_FINDERR_SUCCESS_REPLACED : Resources._STR_FINDERR_SUCCESS_REPLACEDALL;
                case FindReplaceError.NoMatch:
                    return Resources._STR_FINDERR_NOMATCH;
                case FindReplaceError.SelectionDontMatch:
                    return Resources._STR_FINDERR_SELDONTMATCH;
                default:
                    return Resources._STR_FINDERR_INTERNALERROR;
            }
        }

        private ToolStripButton AddButton(string text, Image image, EventHandler click)
        {
            // Buttons are appended in call order, so the toolbar order follows
            // InitializeComponent. The Filter button passes a null click handler.
            var button = new ToolStripButton(text, image, click);
            button.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
            toolStrip.Items.Add(button);
            return button;
        }

        /// <summary>
        /// The images must be added in _kinds order. UpdateActions at the end leaves the find
        /// buttons disabled until a node is selected. Typing in the filter box rebuilds the tree
        /// only while Filter is pressed.
        /// </summary>
        private void InitializeComponent()
        {
            this.tvIndex = new TreeView();
            this.toolStrip = new ToolStrip();
            this.pbBanner = new PictureBox();
            this.statusStrip = new StatusStrip();
            this.lbStatus = new ToolStripStatusLabel();
            this.SuspendLayout();

            var images = new ImageList();
            images.Images.Add(Resources.Flag_Green);
            images.Images.Add(Resources.Flag_Red);
            images.Images.Add(Resources.Flag_Yellow);
            images.Images.Add(Resources.Flag_Blue);
            images.Images.Add(Resources.Flag_Purple);
            this.tvIndex.ImageList = images;
            this.tvIndex.Dock = DockStyle.Fill;
            this.tvIndex.HideSelection = false;
            this.tvIndex.ShowNodeToolTips = true;
            this.tvIndex.AfterSelect += (sender, e) => UpdateActions();

            this.btExpandAll = AddButton(Resources._LAB_ACTION_EXPANDALL, Resources.ExpandAll, (sender, e) => tvIndex.ExpandAll());
            this.btCollapseAll = AddButton(Resources._LAB_ACTION_COLLAPSEALL, Resources.CollapseAll, (sender, e) => tvIndex.CollapseAll());
            this.toolStrip.Items.Add(new ToolStripSeparator());
            this.btFindNext = AddButton(Resources._LAB_ACTION_FINDNEXT, Resources.FindNext, (sender, e) => ExecuteFindAction(SearchType.Find));
            this.btReplace = AddButton(Resources._LAB_ACTION_REPLACE, Resources.Replace, (sender, e) => ExecuteFindAction(SearchType.Replace));
            this.btReplaceAll = AddButton(Resources._LAB_ACTION_REPLACEALL, Resources.ReplaceAll, (sender, e) => ExecuteFindAction(SearchType.ReplaceAll));
            this.toolStrip.Items.Add(new ToolStripSeparator());
            this.btSaveResult = AddButton(Resources._LAB_ACTION_SAVERESULT, Resources.SaveResult, (sender, e) => { var evt = SaveResultClick; if (evt != null) evt(this, EventArgs.Empty); });
            // The filter box comes last: Mono leaves a hosted text box out of the layout of the items after it.
            this.toolStrip.Items.Add(new ToolStripSeparator());
            this.btFilter = AddButton(Resources._LAB_ACTION_FILTER, null, null);
            this.btFilter.ToolTipText = Resources._TOOLTIP_ACTION_FILTER;
            this.btFilter.CheckOnClick = true;
            this.btFilter.CheckedChanged += (sender, e) => BuildTree();
            this.tbFilter = new ToolStripTextBox();
            this.tbFilter.AutoSize = false;
            this.tbFilter.Size = new Size(100, 23);
            this.tbFilter.TextChanged += (sender, e) => { if (btFilter.Checked) BuildTree(); };
            this.toolStrip.Items.Add(this.tbFilter);
            this.toolStrip.Dock = DockStyle.Top;
            this.toolStrip.LayoutStyle = ToolStripLayoutStyle.Flow;

            this.pbBanner.Image = Resources.Banner;
            this.pbBanner.Dock = DockStyle.Top;
            this.pbBanner.Height = Resources.Banner.Height;

            this.statusStrip.Items.Add(this.lbStatus);

            // Docked controls added later take their edge first: banner, toolbar, then the tree.
            this.Controls.Add(this.tvIndex);
            this.Controls.Add(this.toolStrip);
            this.Controls.Add(this.pbBanner);
            this.Controls.Add(this.statusStrip);
            this.ClientSize = new Size(520, 520);
            this.Icon = Resources.FN10Icon;
            this.HelpButton = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "IndexViewDialog";
            this.Text = "Calvimex Terminology";
            this.ResumeLayout(false);
            this.PerformLayout();
            UpdateActions();
        }

        #endregion
    }
}
