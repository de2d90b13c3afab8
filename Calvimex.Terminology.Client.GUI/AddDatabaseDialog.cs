/*
 * Collects a database name, language and region; callers prefill and disable boxes they don't want
 * edited, then read the public text boxes after OK.
 */
using System;
using System.Windows.Forms;

namespace Calvimex.Terminology.Client.GUI
{
    public partial class AddDatabaseDialog : Form
    {
        public AddDatabaseDialog()
        {
            InitializeComponent();
        }

        private void tbLanguage_Leave(object sender, EventArgs e)
        {
            this.tbLanguage.Text = this.tbLanguage.Text.ToLower();
        }

        private void tbRegion_Leave(object sender, EventArgs e)
        {
            this.tbRegion.Text = this.tbRegion.Text.ToUpper();
        }

        private void OkBt_Click(object sender, EventArgs e)
        {
            // Repeated here because pressing Enter inside a box closes the dialog without Leave,
            // so OK still yields en and US from EN and us.
            this.tbLanguage.Text = this.tbLanguage.Text.ToLower();
            this.tbRegion.Text = this.tbRegion.Text.ToUpper();
            DialogResult = System.Windows.Forms.DialogResult.OK;
            Close();
        }
    }
}
