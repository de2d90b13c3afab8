// Word's part for the Word add-in, on the stand-in Word (stubs/Office): makes a Word with a document,
// loads ThisAddIn, builds the ribbon, raises its Load, presses its buttons and types keys through the
// user32 stand-in's DeliverKey, printing the document's marks after each step.
//   mono WordHost.exe "document text" btTermChecking btToogleLiveCheck "type= The Gadget " btRemoveSpecFormats
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using Calvimex.Terminology.Client.MSOffice.Word2010.Plugin;
using Microsoft.Office.Interop.Word;
using Microsoft.Office.Tools.Ribbon;
using Forms = System.Windows.Forms;

namespace WordHost
{
    public static class Program
    {
        [DllImport("user32.dll")]
        private static extern IntPtr DeliverKey(uint vk, int up);

        [STAThread]
        public static void Main(string[] args)
        {
            var word = new Application();
            Document document = word.Documents.Add((args.Length > 0 ? args[0] : "Use the Widget, not the Gadget.") + "\r");
            var addIn = new ThisAddIn(new Microsoft.Office.Tools.Word.ApplicationFactory(), word);
            addIn.OnStartup();
            var ribbon = new ribbonCalvimex();
            ribbon.OnLoad();
            // The caret at the end of the text
            word.Selection.SetRange(document.Content.End - 1, document.Content.End - 1);

            foreach (string action in args.Skip(1))
            {
                if (action.StartsWith("type="))
                    Type(word, action.Substring(5));
                else
                    ribbon.Control<RibbonButton>(action).PerformClick();
                Console.WriteLine(action + ": " + Marked(document.Content));
            }
            // The index view of a term check stays until it is closed.
            if (Forms.Application.OpenForms.Count > 0)
                Forms.Application.Run(Forms.Application.OpenForms[0]);
            addIn.OnShutdown();
        }

        /// <summary> Each key: down to the hook, into the document, up to the hook </summary>
        private static void Type(Application word, string text)
        {
            foreach (char c in text)
            {
                uint vk = c == '.' ? (uint)Forms.Keys.OemPeriod : c == ',' ? (uint)Forms.Keys.Oemcomma : (uint)char.ToUpperInvariant(c);
                DeliverKey(vk, 0);
                word.Selection.TypeText(c.ToString());
                DeliverKey(vk, 1);
            }
        }

        /// <summary> The text with each character-styled run as [text|style] </summary>
        private static string Marked(Range story)
        {
            var text = new StringBuilder();
            Range character = story.Duplicate;
            string style = "Default Paragraph Font";
            for (int i = story.Start; i <= story.End; i++)
            {
                character.SetRange(i, i + 1);
                string name = i < story.End ? ((Style)character.Style).NameLocal : "Default Paragraph Font";
                if (name != style)
                {
                    text.Append(style != "Default Paragraph Font" ? "|" + style + "]" : "");
                    text.Append(name != "Default Paragraph Font" ? "[" : "");
                    style = name;
                }
                text.Append(i < story.End ? character.Text.Replace("\r", "") : "");
            }
            return text.ToString();
        }
    }
}
