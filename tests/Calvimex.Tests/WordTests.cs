/*
 * Drives the Word add-in through its ribbon buttons and checks term marking, format removal, term
 * mining, find and replace, live check, term alternatives, the options dialog, and the Office
 * indexers for Word and PowerPoint. Each test instance gets its own copy of the Word data folder.
 * The constructor must run its steps in order: point APPDATA at that folder, rewrite the config
 * beside the assembly and write user settings that remember the "Product" database, then start the
 * add-in and load the ribbon. Dispose turns off the static live-check flag, shuts the add-in down,
 * restores the config text and disposes any forms still open; the assembly turns off parallel test
 * runs, so these shared files and statics stay consistent.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml.Linq;
using Calvimex.Terminology;
using Calvimex.Terminology.Client.GUI;
using Calvimex.Terminology.Client.MSOffice.MSWord;
using Calvimex.Terminology.Client.MSOffice.Word2010.Plugin;
using Calvimex.Terminology.DataTypes;
using Calvimex.Terminology.MSOffice.PowerPoint;
using Calvimex.Terminology.MSOffice.Word;
using Calvimex.Terminology.Settings;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Word;
using Microsoft.Office.Tools.Ribbon;
using Xunit;
using Forms = System.Windows.Forms.Application;
using PP = Microsoft.Office.Interop.PowerPoint;

namespace Calvimex.Tests
{
    /// <summary> The Word add-in on the stand-in Word, as Word loads it, and the Office indexers </summary>
    public class WordTests : IDisposable
    {
        /// <summary>
        /// Called by Type with a virtual-key code, first with 0 for a key press and then with 1 for
        /// its release, around each character Word receives.
        /// </summary>
        [DllImport("user32.dll")]
        private static extern IntPtr DeliverKey(uint vk, int up);

        /// <summary>
        /// xUnit builds a new instance for each test, so each test writes to its own temporary
        /// folder.
        /// </summary>
        private readonly string _folder = TestData.Copy("Word");
        private readonly string _config = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Calvimex.Terminology.Application.dll.config");
        /// <summary>
        /// Dispose writes this text back, because the constructor overwrites the shared config file
        /// in place.
        /// </summary>
        private readonly string _originalConfig;
        private readonly Microsoft.Office.Interop.Word.Application _word = new Microsoft.Office.Interop.Word.Application();
        private readonly ThisAddIn _addIn;
        private readonly ribbonCalvimex _ribbon;

        public WordTests()
        {
            // The add-in reads the config beside it: the installer's database folder goes there.
            _originalConfig = File.ReadAllText(_config);
            // TestData.UserSettings places the user settings under this folder, so APPDATA has to
            // point here before the add-in starts.
            Environment.SetEnvironmentVariable("APPDATA", _folder);
            // Writes over _config itself rather than a copy, with "Excel" as the data source type,
            // and keys the user settings on the Word application's name.
            TestData.Configure(_folder, "Excel", "Product", _word.Name, _config, c =>
            {
                // First throws if the settings have no Term marking entry; Source marking gets its
                // own character style and color.
                c.ClientSettings.MarkingSettings.First(m => m.Type == WordType.Term).MarkType = true;
                c.ClientSettings.MarkingSettings.Add(new MarkingSettings(WordType.Source) { MarkType = true, CharacterFormat = "_FNTerm_Source", Color = "Blue" });
            });
            _addIn = new ThisAddIn(new Microsoft.Office.Tools.Word.ApplicationFactory(), _word);
            // OnStartup runs before the ribbon loads, as Word loads them, so the ribbon finds a
            // started add-in.
            _addIn.OnStartup();
            _ribbon = new ribbonCalvimex();
            _ribbon.OnLoad();
        }

        public void Dispose()
        {
            // The flag is static, so a test that left live check on would carry it into the next
            // test.
            TermCheckerAdapter.LiveCheckEnabled = false;
            _addIn.OnShutdown();
            File.WriteAllText(_config, _originalConfig);
            TestData.CloseForms();
        }

        private void Click(string button)
        {
            _ribbon.Control<RibbonButton>(button).PerformClick();
        }

        /// <summary> Keys typed in Word: the hook sees each key down, Word takes the character, the hook sees it released </summary>
        private void Type(string text)
        {
            foreach (char c in text)
            {
                // A period becomes 0xBE; other characters become the code of their uppercase form,
                // so 'a' gives 0x41 and a space keeps 0x20.
                uint vk = c == '.' ? 0xBE : (uint)char.ToUpperInvariant(c);
                // Press, text, release: the hook sees each key's press before Word has the
                // character and its release after.
                DeliverKey(vk, 0);
                _word.Selection.TypeText(c.ToString());
                DeliverKey(vk, 1);
            }
        }

        /// <summary> The runs of text in a character style other than the default, as text=style </summary>
        private static string[] Marks(Range story)
        {
            // Each entry is one run of characters that share a character style, such as
            // "Gadget=_FNTerm_Dont".
            var marks = new List<string>();
            // The loop moves a copy, so the caller's range stays where it was.
            Range character = story.Duplicate;
            string run = "", style = null;
            // The loop goes one past the last character, where the name is null; that style change
            // flushes the final run. For "a Gadget" with only "Gadget" styled X, the run "a " is
            // dropped as default, and "Gadget=X" is added at the end.
            for (int i = story.Start; i <= story.End; i++)
            {
                character.SetRange(i, i + 1);
                string name = i < story.End ? ((Style)character.Style).NameLocal : null;
                if (name != style)
                {
                    // Skips the first run, whose style starts as null, and runs in the default
                    // style.
                    if (style != null && style != "Default Paragraph Font")
                        marks.Add(run + "=" + style);
                    run = "";
                    style = name;
                }
                run += i < story.End ? character.Text : "";
            }
            return marks.ToArray();
        }

        [Fact]
        public void TermCheckingMarksTheWordsInTextAndShapesAndRemoveFormatsRestoresThem()
        {
            Document document = _word.Documents.Add("Use the Widget, not the Gadget. Widgets and CLR Wrappers use the CLR Wrapper.\r");
            object type = WdStyleType.wdStyleTypeCharacter;
            document.Styles.Add("Strong Emphasis", ref type);
            Range gadget = document.Content;
            // Characters 24 to 30 are "Gadget"; a user style here must survive checking in a
            // bookmark and come back after removal.
            gadget.SetRange(24, 30);
            gadget.Style = "Strong Emphasis";
            Shape box = document.AddShape(MsoShapeType.msoTextBox, "a Gadget in a box\r");
            Shape onCanvas = document.AddShape(MsoShapeType.msoTextBox, "Widget on canvas\r");
            // A group holding a text box and a canvas with another text box, so marking must reach
            // nested shapes; the chart has no text.
            document.AddShape(MsoShapeType.msoGroup, null, box, document.AddShape(MsoShapeType.msoCanvas, null, onCanvas));
            document.AddShape(MsoShapeType.msoChart, null);

            Click("btTermChecking");

            Assert.True(Forms.OpenForms.OfType<IndexViewDialog>().Single().Visible);
            // Whole words only, except for a term holding a separator.
            Assert.Equal(new[] { "Widget=_FNTerm_Term", "Gadget=_FNTerm_Dont", "CLR Wrapper=_FNTerm_Term", "CLR Wrapper=_FNTerm_Term" }, Marks(document.Content));
            Assert.Equal(new[] { "Gadget=_FNTerm_Dont" }, Marks(box.TextFrame.TextRange));
            Assert.Equal(new[] { "Widget=_FNTerm_Term" }, Marks(onCanvas.TextFrame.TextRange));
            // The bookmark name carries the old style, with each space written as "___".
            Assert.Contains(document.Bookmarks.Cast<Bookmark>(), b => b.Name.StartsWith("FN_TermCheck_OldCharStyle") && b.Name.EndsWith("_Strong___Emphasis") && b.Range.Text == "Gadget");
            // Checking leaves the selection at the start of the document.
            Assert.Equal(0, _word.Selection.Range.Start);

            Click("btRemoveSpecFormats");

            // Only the user style is left once the marks are removed.
            Assert.Equal(new[] { "Gadget=Strong Emphasis" }, Marks(document.Content));
            Assert.Empty(Marks(box.TextFrame.TextRange));
            Assert.Empty(document.Bookmarks.Cast<Bookmark>());
            Assert.DoesNotContain(document.Styles.Cast<Style>(), s => s.NameLocal.StartsWith("_FNTerm"));
        }

        [Fact]
        public void TermMiningWritesTheNewWords()
        {
            _word.Documents.Add("Widget spanner\r");
            // Closes the message box the click brings up, so the modal loop ends and Click
            // returns.
            TestData.WhenShown(f => f.GetType().Name == "MessageBoxForm", f => f.Close());

            Click("btTermMining");

            // Mining saves the new word into the database file of the copied folder.
            Assert.Contains("spanner", File.ReadAllText(Path.Combine(_folder, "Product.xml")));
        }

        [Fact]
        public void FindReplaceAndReplaceAllFromTheIndexViewChangeTheDocument()
        {
            Document document = _word.Documents.Add("A Gadget, a Gadget and a Gadget.\r");
            Shape box = document.AddShape(MsoShapeType.msoTextBox, "Gadget\r");
            // An embedded object without text, which find and replace must pass over.
            document.AddShape(MsoShapeType.msoEmbeddedOLEObject, null);
            Click("btTermChecking");
            IndexViewDialog view = Forms.OpenForms.OfType<IndexViewDialog>().Single();
            TreeView tree = TestData.Find<TreeView>(view);
            // The words sit one level below the top nodes of the tree.
            tree.SelectedNode = tree.Nodes.Cast<TreeNode>().SelectMany(n => n.Nodes.Cast<TreeNode>()).Single(n => n.Text == "gadget");

            TestData.Find<ToolStrip>(view).Items.Cast<ToolStripItem>().Single(a => a.Text == "Find Next").PerformClick();
            // In "A Gadget", the first match runs from character 2 to 8.
            Assert.Equal(new[] { 2, 8 }, new[] { _word.Selection.Range.Start, _word.Selection.Range.End });

            // What the view hands the client for Replace Current and Replace All with an alternative
            var gadget = new Calvimex.Terminology.DataTypes.Word { Text = "gadget" };
            var device = new Calvimex.Terminology.DataTypes.Word { Text = "Device" };
            // Replaces the match at the selection only; the selection moves to the next "Gadget".
            TermCheckerAdapter.GetInstance().Replace(gadget, device);
            Assert.Equal("A Device, a Gadget and a Gadget.\r", document.Content.Text);
            Assert.Equal("Gadget", _word.Selection.Range.Text);

            // Three matches: the two still in the body plus the one in the text box.
            Assert.Equal(3, TermCheckerAdapter.GetInstance().ReplaceAll(gadget, device).Matches);
            Assert.Equal("A Device, a Device and a Device.\r", document.Content.Text);
            Assert.Equal("Device\r", box.TextFrame.TextRange.Text);
        }

        [Fact]
        public void LiveCheckMarksTheSentenceWhenASpaceIsTyped()
        {
            Document document = _word.Documents.Add("Intro.\r");
            // The caret goes right after "Intro.".
            _word.Selection.SetRange(6, 6);

            Type(" The Gadget");
            // Live check is off, so typing marks nothing.
            Assert.Empty(Marks(document.Content));

            Click("btToogleLiveCheck");
            Assert.True(TermCheckerAdapter.LiveCheckEnabled);
            Type(" uses");
            // With live check on, typing marks the disallowed term in the sentence.
            Assert.Equal(new[] { "Gadget=_FNTerm_Dont" }, Marks(document.Content));
            // The one bookmark records the default style, which removal would restore.
            Assert.Matches("^FN_TermCheck_OldCharStyle[0-9]+_Default___Paragraph___Font$", document.Bookmarks.Cast<Bookmark>().Single().Name);

            Click("btToogleLiveCheck");
            Assert.False(TermCheckerAdapter.LiveCheckEnabled);
            Type(" Widget ");
            // Once live check is off, new words stay unmarked and earlier marks remain.
            Assert.Equal(new[] { "Gadget=_FNTerm_Dont" }, Marks(document.Content));
        }

        [Fact]
        public void AMarkedWordOffersItsAlternativesAndReplaceTermReplacesIt()
        {
            Document document = _word.Documents.Add("Use the Gizmo now.\r");
            Click("btTermChecking");
            // Position 10 is inside "Gizmo", which spans 8 to 13.
            _word.Selection.SetRange(10, 10);
            TermCheckerAdapter adapter = TermCheckerAdapter.GetInstance();

            // The alternatives come from the database in this order.
            Assert.Equal(new[] { "Widget", "Device" }, adapter.CheckAlternatives());
            adapter.ReplaceTerm("Device");

            Assert.Equal("Use the Device now.\r", document.Content.Text);
            Assert.Empty(Marks(document.Content));
            Assert.Empty(document.Bookmarks.Cast<Bookmark>());
            _word.Selection.SetRange(1, 1);
            // Position 1 is in "Use", which is not a marked term, so there are no alternatives.
            Assert.Empty(adapter.CheckAlternatives());
        }

        [Fact]
        public void TheOptionsButtonReachesTheApplication()
        {
            _word.Documents.Add("Widget\r");
            bool shown = false;
            // shown is set only if the dialog opens during the click; pressing Cancel closes it so
            // Click returns.
            TestData.WhenShown(f => f is OptionDialog, f => { shown = true; f.Controls.Find("CancelBt", true).OfType<Button>().Single().PerformClick(); });
            Click("btTermOptions");
            Assert.True(shown);
        }

        [Fact]
        public void TheOfficeIndexersGiveTheWordsOfTextShapesGroupsAndCanvases()
        {
            // A separate Xml data copy, so this checker does not touch the add-in's folder.
            IChecker checker = TestData.Checker(TestData.Copy("Xml"), "Product");
            Document document = _word.Documents.Add("the Widget\r");
            Shape inCanvas = document.AddShape(MsoShapeType.msoTextBox, "Gadget\r");
            document.AddShape(MsoShapeType.msoGroup, null, document.AddShape(MsoShapeType.msoTextBox, "CLR Wrapper\r"), document.AddShape(MsoShapeType.msoCanvas, null, inCanvas));
            document.AddShape(MsoShapeType.msoAutoShape, "hidden\r");
            document.AddShape(MsoShapeType.msoLinkedPicture, null);
            // Each call wires a fresh indexer to the checker and returns the sorted entry keys.
            Func<object, string[]> words = source => TestData.Wire(checker, new WordDocumentIndexer()).Indicate(source).Entries.Select(e => e.Key).OrderBy(k => k).ToArray();

            // "CLR Wrapper" is one key with its space; the hidden auto shape and the linked
            // picture add no words.
            Assert.Equal(new[] { "clr wrapper", "gadget", "the", "widget" }, words(document));
            Range widget = document.Content;
            // Characters 4 to 10 are "Widget".
            widget.SetRange(4, 10);
            Assert.Equal(new[] { "widget" }, words(widget));
            object replace = true;
            inCanvas.Select(ref replace);
            // With a shape selected, only that shape's text is indexed.
            Assert.Equal(new[] { "gadget" }, words(_word.Selection));
            // A plain string is not a supported source.
            Assert.Throws<NotSupportedException>(() => words("text"));

            var presentation = new PP.Presentation();
            PP.Shape box = presentation.Slides.Add().Shapes.AddTextbox("the Widget");
            PP.Shapes second = presentation.Slides.Add().Shapes;
            second.AddTextbox("Gadget");
            // A text box without text, which the presentation indexer must pass over.
            second.AddTextbox(null);
            Func<object, string[]> slides = source => TestData.Wire(checker, new PPTPresentationIndexer()).Indicate(source).Entries.Select(e => e.Key).OrderBy(k => k).ToArray();
            Assert.Equal(new[] { "gadget", "the", "widget" }, slides(presentation));
            // This selection gives the same three words as the whole presentation.
            Assert.Equal(new[] { "gadget", "the", "widget" }, slides(new PP.Selection("Gadget", box)));
        }
    }
}
