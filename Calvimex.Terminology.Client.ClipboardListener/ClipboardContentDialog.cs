/*
 * Shows clipboard text in a top-most window and lets the terminology application find, mark and
 * replace words in it through IClientExtensions. SetText loads text and wipes old marks. Find
 * searches forward from the end of the current selection, and Mark, Replace and their All forms
 * build on it, so each step depends on the selection the previous one left. _lastFoundPosition
 * carries the last match between calls. The toolbar button copies the edited text back to the
 * clipboard, with events before and after so listeners can veto or react.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Calvimex.Terminology.DataTypes;
using Calvimex.Terminology.Settings;
using System.ComponentModel;

namespace Calvimex.Terminology.Client.ClipboardListener
{
	public partial class ClipboardContentDialog : Form, IClientExtensions
	{
		public ClipboardContentDialog()
		{
			InitializeComponent();
            
		}
		#region IClientExtensions Members
		public IClientSettings Settings { get; set; }

        public bool FindCaseSensitive
		{
			get
			{
				// With no settings assigned, searches are case-insensitive.
				if (Settings == null)
					return false;

				return Settings.CaseSensitive;
			}
		}

        /// <summary>
        /// Raised before the copy; a handler that sets Cancel keeps the clipboard untouched.
        /// </summary>
        public event CancelEventHandler ClipboardChanging;
        public event EventHandler ClipboardChanged;


        private void OnClipboardChanging(CancelEventArgs args)
        {
            if (ClipboardChanging != null)
                ClipboardChanging(this, args);
        }

        private void OnClipboardChanged()
        {
            if (ClipboardChanged != null)
                ClipboardChanged(this, new EventArgs());
        }

		/// <summary>
		/// Painting the whole new text white removes marks left from earlier text, and the
		/// collapsed selection at 0 makes the next Find start at the beginning.
		/// </summary>
		public void SetText(string text)
		{
			rtClipboardContent.Text = text;
			rtClipboardContent.SelectionStart = 0;
			rtClipboardContent.SelectionLength = rtClipboardContent.Text.Length;
			rtClipboardContent.SelectionBackColor = Color.White;
			rtClipboardContent.SelectionLength = 0;
		}
		#endregion

		/// <summary>
		/// Closing only hides the form, so the same instance and its text stay available for later
		/// Find and Mark calls.
		/// </summary>
		protected override void OnClosing(CancelEventArgs e)
		{
			e.Cancel = true;
			Hide();
		}
		
		private void tbCopyToClipboard_Click(object sender, EventArgs e)
		{
			var args = new CancelEventArgs {Cancel = false};
			OnClipboardChanging(args);
			if (args.Cancel)
				return;
			
			Clipboard.Clear();
			// An empty text leaves the clipboard empty, since SetText takes no empty text.
			if (rtClipboardContent.Text.Length > 0)
				Clipboard.SetText(rtClipboardContent.Text);
			OnClipboardChanged();
		}

		/// <summary>
		/// Start of the last match; it goes back to 0 whenever a search ends without one.
		/// </summary>
		private int _lastFoundPosition;

		#region IClientExtensions Members
		public FindReplaceResult MarkAll(IWord searchWord, string color)
		{
			return MarkAll(searchWord, GetColorFromString(color));
		}

		public FindReplaceResult MarkAll(IWord searchWord, Color color)
		{
			// The loop runs from the start of the text until Find reports no further match; the
			// returned count is the sum of the single marks.
			_lastFoundPosition = 0;
			rtClipboardContent.Select(0, 0);

			var result = new FindReplaceResult();
			FindReplaceResult internalResult;
			// Example: in "a b a" searching "a", the first pass selects 0 to 1, the second starts
			// at 1 and selects 4 to 5, the third starts at 5, finds nothing and stops, giving
			// Matches 2.
			do
			{
				internalResult = Mark(searchWord, color);
				result.Matches += internalResult.Matches;
			} while (internalResult.Error == FindReplaceError.Success);

			// Collapsing to 0 leaves no match selected, so a following Find starts at the top.
			rtClipboardContent.SelectionStart = 0;
			rtClipboardContent.SelectionLength = 0;

			return result;
		}

		public FindReplaceResult Mark(IWord searchWord, string color)
		{
			return Mark(searchWord, GetColorFromString(color));
		}

		/// <summary>
		/// Colors only the range Find just selected; on a miss nothing is painted and the selection
		/// stays as it was.
		/// </summary>
		public FindReplaceResult Mark(IWord searchWord, Color color)
		{
			FindReplaceResult result = Find(searchWord);
			if (result.Error != FindReplaceError.Success)
				return result;

			rtClipboardContent.SelectionBackColor = color;

			return result;
		}
		#endregion IClientExtensions Members

		private Color GetColorFromString(string color)
		{
			// Names are matched ignoring case, and any unknown name falls back to red.
			switch (color.ToLower())
			{
				case "red":
					return Color.Red;
				case "blue":
					return Color.Blue;
				case "green":
					return Color.Green;
				case "magenta":
					return Color.Magenta;
				default:
					return Color.Red;
			}
		}
		#region IClientExtensions Members

		public FindReplaceResult Find(IWord searchWord)
		{
			Show();

			var result = new FindReplaceResult();
			// Only whole words match; MatchCase is added only when the settings ask for it.
			RichTextBoxFinds finds = RichTextBoxFinds.WholeWord;
			if (FindCaseSensitive)
				finds |= RichTextBoxFinds.MatchCase;


			var startPosition = rtClipboardContent.SelectionStart + rtClipboardContent.SelectionLength;
			// The test reduces to the selection length equalling the text length, which holds when
			// the whole text is selected or the text is empty; the search is then skipped.
			if (startPosition == rtClipboardContent.SelectionStart + rtClipboardContent.Text.Length)
			{
				result.Error = FindReplaceError.NoMatch;
				_lastFoundPosition = 0;
				return result;
			}
			
			int posFound = rtClipboardContent.Find(searchWord.Text, startPosition, finds);
			// RichTextBox.Find returns -1 when nothing is found, and _lastFoundPosition is never
			// negative, so a missing match also ends the search here.
			if (posFound < _lastFoundPosition)
			{
				result.Error = FindReplaceError.NoMatch;
				_lastFoundPosition = 0;
				return result;
			}

			if (posFound >= 0)
			{
				_lastFoundPosition = posFound;
				// Selecting the match lets Mark and Replace act on it and moves the start of the
				// next search past it.
				rtClipboardContent.Select(posFound, searchWord.Text.Length);
				result.Error = FindReplaceError.Success;
				result.Matches += 1;
			}
			else
			{
				result.Error = FindReplaceError.NoMatch;
				_lastFoundPosition = 0;
			}

			BringToFront();
			return result;
		}

		public FindReplaceResult Replace(IWord searchWord, IWord replaceWord)
		{
			Show();

			FindReplaceResult result = Find(searchWord);
			if (result.Error != FindReplaceError.Success)
				return result;

			// Overwrites the selected match; the next Find starts from wherever the selection ends
			// after this insert.
			rtClipboardContent.SelectedText = replaceWord.Text;

			return result;
		}

		public FindReplaceResult ReplaceAll(IWord searchWord, IWord replaceWord)
		{
			Show();

			var result = new FindReplaceResult();

			// Like MarkAll, the replacing runs from the start of the text.
			_lastFoundPosition = 0;
			rtClipboardContent.Select(0, 0);
			FindReplaceResult internalResult;
			// Stops at the first Replace that finds nothing; Matches counts each replaced
			// occurrence.
			do
			{
				internalResult = Replace(searchWord, replaceWord);
				result.Matches += internalResult.Matches;
			} while (internalResult.Error == FindReplaceError.Success);

			return result;
		}
		#endregion
	}
}
