/*
 * Wraps a DatabaseTreeView and enables OK only while a node other than the root is selected; after
 * OK, callers read the tree's SelectedSetting and the keep-default box.
 */
using System.Windows.Forms;
using Calvimex.Terminology.Client.GUI.Properties;

namespace Calvimex.Terminology.Client.GUI
{
    public partial class DatabaseSelectionDialog : Form
    {
        
        public DatabaseSelectionDialog()
        {
            InitializeComponent();
            this.OkBt.Enabled = false;
        }

        private void DatabaseTreeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // The root is recognized by the same resource text that DatabaseTreeView's ClearTree
            // gives it.
            if (e.Node == null || e.Node.Text == Resources._STR_DATABASES_TEXT)
            {
                this.OkBt.Enabled = false;
                return;
            }
            OkBt.Enabled = true;
        }

        private void OkBt_Click(object sender, System.EventArgs e)
        {
            DialogResult = System.Windows.Forms.DialogResult.OK;
            Close();
        }
   }
}
