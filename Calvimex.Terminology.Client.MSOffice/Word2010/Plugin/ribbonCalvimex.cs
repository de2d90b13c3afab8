using Microsoft.Office.Tools.Ribbon;

namespace Calvimex.Terminology.Client.MSOffice.Word2010.Plugin
{
    public partial class ribbonCalvimex
    {
        private void ribbonCalvimex_Load(object sender, RibbonUIEventArgs e)
        {
            // Initialize Livecheck
            this.btToogleLiveCheck.Checked = false;
            // The button is forced unchecked first so the label always starts as disabled,
            // whatever state the designer left.
            this.ActivateDeactivateLiveCheck();
        }

        private void btToogleLiveCheck_Click(object sender, RibbonControlEventArgs e)
        {
            // The toggle has already flipped Checked before this handler runs; the label and live
            // checking follow it.
            this.ActivateDeactivateLiveCheck();
        }

        /// <summary>
        /// Lets code outside the ribbon set live check and keep the label in step.
        /// </summary>
        public void ActivateLiveCheck(bool set)
        {
            this.btToogleLiveCheck.Checked = set;
            this.ActivateDeactivateLiveCheck();
        }

        /// <summary>
        /// Handles the Ribbon.LiveCheck button changes
        /// </summary>
        private void ActivateDeactivateLiveCheck()
        {
            // The label and live checking (the keyboard hook) follow the state.
            MSWord.TermCheckerAdapter.LiveCheckEnabled = this.btToogleLiveCheck.Checked;
            if (this.btToogleLiveCheck.Checked == true)
            {
                this.btToogleLiveCheck.Label = Properties.Resources.btLiveCheckEnabled;
            }
            else
            {
                this.btToogleLiveCheck.Label = Properties.Resources.btLiveCheckDisabled;
            }
        }


    }
}
