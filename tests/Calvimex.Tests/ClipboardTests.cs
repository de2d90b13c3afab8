/*
 * Tests the clipboard listener program: the shared TermCheckerAdapter is initialized with a
 * ClipboardContentDialog, using a test configuration written into the config file in the
 * application folder. Text is copied by an external xclip process, and Windows Forms messages are
 * pumped until ClipboardManager reports it; then the markings, mining and typed-input lists are
 * checked. Other tests drive the dialog's find and replace, its copy-back button with its changing
 * and changed events, and the options call. Dispose undoes the registration, the handler and Init,
 * and restores the saved config text.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Calvimex.Terminology;
using Calvimex.Terminology.Client.ClipboardListener;
using Calvimex.Terminology.Client.GUI;
using Calvimex.Terminology.DataTypes;
using Calvimex.Terminology.Settings;
using Xunit;
using Forms = System.Windows.Forms.Application;

namespace Calvimex.Tests
{
    public class ClipboardTests : IDisposable
    {
        private readonly string _folder = TestData.Copy("Xml");
        private readonly string _config = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Calvimex.Terminology.Application.dll.config");
        private readonly string _originalConfig;
        private readonly ClipboardContentDialog _dialog = new ClipboardContentDialog();
        /// <summary>
        /// Instance is shared between tests, which is why every test ends with Free.
        /// </summary>
        private readonly TermCheckerAdapter _adapter = TermCheckerAdapter.Instance;
        /// <summary>
        /// Kept so Dispose can remove the same handler the first test added.
        /// </summary>
        private EventHandler _changed;

        /// <summary> The program's start: the installer's config in the application folder, the adapter with the dialog </summary>
        public ClipboardTests()
        {
            Environment.SetEnvironmentVariable("APPDATA", _folder);
            // The config file in the base directory is overwritten for the tests, so its text is
            // saved first and written back in Dispose.
            _originalConfig = File.ReadAllText(_config);
            TestData.Configure(_folder, "Xml", "Product", "Calvimex.ClipboardListener", _config);
            _adapter.Init(_dialog);
            _dialog.Settings = _adapter.ClientSettings;
        }

        public void Dispose()
        {
            ClipboardManager.Instance.UnregisterClipboardManager(_dialog.Handle);
            ClipboardManager.Instance.ClipboardChanged -= _changed;
            _adapter.Free();
            File.WriteAllText(_config, _originalConfig);
            TestData.CloseForms();
        }

        private RichTextBox Content
        {
            get { return (RichTextBox)_dialog.Controls.Find("rtClipboardContent", true)[0]; }
        }

        private Color BackColorAt(int start)
        {
            // Selects one character and reads its background, which is the marking colour at that
            // position.
            Content.Select(start, 1);
            return ((MarkingRichTextBox)Content).SelectionBackColor;
        }

        /// <summary> Copies the text as another program does and lets the listener's messages run until it has read it </summary>
        private static void Copied(string text)
        {
            // Closing standard input ends xclip's input, and waiting for its exit ensures the
            // clipboard is set before polling starts.
            using (Process xclip = Process.Start(new ProcessStartInfo("xclip", "-selection clipboard") { UseShellExecute = false, RedirectStandardInput = true }))
            {
                xclip.StandardInput.Write(text);
                xclip.StandardInput.Close();
                xclip.WaitForExit();
            }
            // Pumps messages for at most 100 rounds of 50 ms, about five seconds, until the
            // listener has read the text. On timeout it returns quietly and the assertions fail.
            for (int wait = 0; wait < 100 && ClipboardManager.Instance.LastClipboardText != text; wait++)
            {
                Forms.DoEvents();
                System.Threading.Thread.Sleep(50);
            }
        }

        [Fact]
        public void ACopiedTextIsShownMarkedMinedAndTypingListsItsTerms()
        {
            ClipboardManager clipboard = ClipboardManager.Instance;
            clipboard.ClipboardChanged += _changed = (s, e) =>
            {
                _dialog.SetText(clipboard.LastClipboardText);
                _adapter.TermChecking(clipboard.LastClipboardText);
                if (_adapter.EnableTermMining)
                    _adapter.TermMining(clipboard.LastClipboardText);
            };
            clipboard.RegisterClipboardManager(_dialog.Handle);

            Copied("Use the Widget not the Gadget or gadgets");

            Assert.Equal("Use the Widget not the Gadget or gadgets", Content.Text);
            // In "Use the Widget not the Gadget or gadgets", Widget spans 8–13 and stays white
            // (terms are not marked by default). Gadget spans 23–28 and is red at both ends, and
            // "gadgets" at 33 is white because only whole words match.
            Assert.Equal(Color.White, BackColorAt(8));
            Assert.Equal(Color.White, BackColorAt(22));
            Assert.Equal(new[] { Color.Red, Color.Red }, new[] { BackColorAt(23), BackColorAt(28) });
            Assert.Equal(Color.White, BackColorAt(33));
            Assert.NotNull(Forms.OpenForms.OfType<IndexViewDialog>().Single().DataSource);

            // Once term marking is switched on, Widget at position 4 of "the Widget and a spanner"
            // turns green, and "spanner" is mined into Undefineds.
            _adapter.ClientSettings.MarkingSettings.Single(m => m.Type == WordType.Term).MarkType = true;
            _adapter.ClientSettings.EnableTermMining = true;
            Copied("the Widget and a spanner");
            Assert.Equal(Color.White, BackColorAt(0));
            Assert.Equal(Color.Green, BackColorAt(4));
            Assert.Contains("spanner", XDocument.Load(Path.Combine(_folder, "Product.xml")).Descendants("Undefineds").Descendants("value").Select(v => v.Value));

            // Typing 'W' and 'i' into the content box opens the input dialog for terms starting
            // with "Wi".
            _adapter.CheckCharacter('W', Content.Handle);
            _adapter.CheckCharacter('i', Content.Handle);
            Assert.True(Forms.OpenForms.OfType<InputResultDialog>().Single().Visible);

            // An emptied clipboard (the copy-back of an empty text clears it) is passed over
            var errors = new List<Exception>();
            System.Threading.ThreadExceptionEventHandler failed = (s, e) => errors.Add(e.Exception);
            Forms.ThreadException += failed;
            // Clearing the clipboard triggers a change with no text. Any exception from handling
            // it arrives through ThreadException during the roughly one second of pumping.
            Clipboard.Clear();
            for (int wait = 0; wait < 20; wait++)
            {
                Forms.DoEvents();
                System.Threading.Thread.Sleep(50);
            }
            Forms.ThreadException -= failed;
            Assert.Empty(errors);
        }

        [Fact]
        public void FindAndReplaceMatchWholeWordsWithTheCaseAsSetUpToTheEnd()
        {
            _dialog.SetText("a Widget widgets WIDGET Widget");
            _dialog.Settings.CaseSensitive = true;
            var widget = new Word { Text = "Widget" };

            // Case-sensitive, whole words in "a Widget widgets WIDGET Widget": the first match is
            // at 2, the next at 24, skipping "widgets" (part of a word) and "WIDGET" (other case).
            // After that Find reports NoMatch rather than wrapping around.
            Assert.Equal(FindReplaceError.Success, _dialog.Find(widget).Error);
            Assert.Equal(2, Content.SelectionStart);
            Assert.Equal(FindReplaceError.Success, _dialog.Find(widget).Error);
            Assert.Equal(24, Content.SelectionStart);
            Assert.Equal(FindReplaceError.NoMatch, _dialog.Find(widget).Error);
            // Marking all starts at the beginning, wherever Find has left the selection
            Assert.Equal(2, _dialog.MarkAll(widget, "Red").Matches);

            _dialog.SetText("a Widget widgets WIDGET Widget");
            _dialog.Settings.CaseSensitive = false;
            // Case-insensitive: Replace changes only the first match, at 2. ReplaceAll then finds
            // WIDGET and Widget (2 matches) and leaves "widgets" alone.
            Assert.Equal(FindReplaceError.Success, _dialog.Replace(widget, new Word { Text = "Gizmo" }).Error);
            Assert.Equal("a Gizmo widgets WIDGET Widget", Content.Text);
            Assert.Equal(2, _dialog.ReplaceAll(widget, new Word { Text = "Gizmo" }).Matches);
            Assert.Equal("a Gizmo widgets Gizmo Gizmo", Content.Text);
        }

        [Fact]
        public void CopyBackRaisesChangingAndChangedUnlessCancelled()
        {
            var events = new List<string>();
            bool cancel = true;
            // While cancel is true, the changing handler cancels the copy-back.
            _dialog.ClipboardChanging += (s, e) => { events.Add("changing"); e.Cancel = cancel; };
            _dialog.ClipboardChanged += (s, e) => events.Add("changed");
            _dialog.SetText("the Widget");
            ToolStripItem copyBack = ((ToolStrip)_dialog.Controls.Find("toolStrip1", true)[0]).Items["tbCopyToClipboard"];
            Clipboard.SetText("before");

            // A cancelled copy-back leaves the clipboard as it was and raises no changed event.
            copyBack.PerformClick();
            Assert.Equal("before", Clipboard.GetText());
            cancel = false;
            copyBack.PerformClick();

            Assert.Equal("the Widget", Clipboard.GetText());
            Assert.Equal(new[] { "changing", "changing", "changed" }, events);

            // Copying back an empty text clears the clipboard and still raises changed.
            _dialog.SetText(string.Empty);
            copyBack.PerformClick();
            Assert.False(Clipboard.ContainsText());
            Assert.Equal("changed", events.Last());
        }

        [Fact]
        public void TheMenuCallsReachTheApplication()
        {
            bool shown = false;
            // Setting DialogResult to Cancel closes the options dialog, and ShowOptions must still
            // return true.
            TestData.WhenShown(f => f is OptionDialog, f => { shown = true; f.DialogResult = DialogResult.Cancel; });

            Assert.True(_adapter.ShowOptions());
            Assert.True(shown);
        }
    }
}
