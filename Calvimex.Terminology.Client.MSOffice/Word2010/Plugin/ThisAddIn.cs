using System;
using Calvimex.Terminology.Client.MSOffice.MSWord;

namespace Calvimex.Terminology.Client.MSOffice.Word2010.Plugin
{
    /// <summary>
    /// The add-in that Word loads: it joins Word's application to the term checker adapter on
    /// startup and frees the adapter on shutdown.
    /// </summary>
    public partial class ThisAddIn
    {
        internal Microsoft.Office.Interop.Word.Application Application;

        /// <summary>
        /// The host hands over its factory and its application before it starts the add-in.
        /// </summary>
        public ThisAddIn(Microsoft.Office.Tools.Word.ApplicationFactory factory, Microsoft.Office.Interop.Word.Application application)
        {
            Globals.Factory = factory;
            this.Application = application;
        }

        public void OnStartup()
        {
            TermCheckerAdapter.GetInstance().Init(this.Application);
        }

        public void OnShutdown()
        {
            TermCheckerAdapter.GetInstance().Free();
        }
    }

    /// <summary>
    /// The factory the host handed over, for the ribbon.
    /// </summary>
    internal sealed partial class Globals
    {
        internal static Microsoft.Office.Tools.Word.ApplicationFactory Factory { get; set; }
    }
}
