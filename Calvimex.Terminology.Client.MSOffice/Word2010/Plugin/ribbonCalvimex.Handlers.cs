/*
 * Routes each ribbon button click to the adapter object that TermCheckerAdapter.GetInstance
 * returns; the handlers keep no state and pass nothing from the event arguments on.
 */
using Microsoft.Office.Tools.Ribbon;
using Calvimex.Terminology.Client.MSOffice.MSWord;

namespace Calvimex.Terminology.Client.MSOffice.Word2010.Plugin
{
    /// <summary>
    /// The ribbon buttons' handlers: each calls the adapter.
    /// </summary>
    public partial class ribbonCalvimex
    {
        /// <summary>
        /// Each handler calls GetInstance anew, so it relies on that returning the adapter which
        /// ThisAddIn.OnStartup passed Word's application to through Init.
        /// </summary>
        private void btTermMining_Click(object sender, RibbonControlEventArgs e)
        {
            TermCheckerAdapter.GetInstance().TermMining();
        }

        private void btTermChecking_Click(object sender, RibbonControlEventArgs e)
        {
            TermCheckerAdapter.GetInstance().TermChecking();
        }

        private void btLicManActivate_Click(object sender, RibbonControlEventArgs e)
        {
            TermCheckerAdapter.GetInstance().ActivateCalvimex();
        }

        /// <summary>
        /// Activation and deactivation are separate buttons, and neither handler checks the current
        /// state before calling the adapter.
        /// </summary>
        private void btLicManDeactivate_Click(object sender, RibbonControlEventArgs e)
        {
            TermCheckerAdapter.GetInstance().DeactivateCalvimex();
        }

        private void btRemoveSpecFormats_Click(object sender, RibbonControlEventArgs e)
        {
            TermCheckerAdapter.GetInstance().RemoveSpecFormats();
        }

        private void btTermOptions_Click(object sender, RibbonControlEventArgs e)
        {
            TermCheckerAdapter.GetInstance().ShowOptions();
        }

        private void btTermHelp_Click(object sender, RibbonControlEventArgs e)
        {
            TermCheckerAdapter.GetInstance().ShowHelp();
        }
    }
}
