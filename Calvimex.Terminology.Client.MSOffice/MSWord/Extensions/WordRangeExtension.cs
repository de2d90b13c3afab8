using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Calvimex.Terminology.DataTypes;
using Calvimex.Terminology.Settings;
using Microsoft.Office.Interop.Word;

namespace Calvimex.Terminology.Client.MSOffice.MSWord.Extensions
{
    /// <summary>
    /// Marking, finding and replacing of words in a Word range. A marked match gets the marking
    /// setting's character style, and a bookmark over it keeps the style it had before.
    /// </summary>
    internal static class WordRangeExtension
    {
        /// <summary>
        /// The marking settings whose character styles are the term check styles.
        /// </summary>
        internal static IMarkingSettingsCollection MarkingSettings { get; set; }

        /// <summary>
        /// Characters that end a segment (sentence or paragraph) for MoveToLeftSegment.
        /// </summary>
        private static readonly char[] _segmentEnds = { '.', '!', '?', ':', ';', '\r', '\n', '\v', (char)7 };

        #region matching
        /// <summary>
        /// Offsets of the word in the text; with wholeWord, only where no letter or digit touches it.
        /// </summary>
        private static List<int> Matches(string text, string word, bool wholeWord, bool considerCase)
        {
            var result = new List<int>();
            StringComparison comparison = considerCase ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase;
            int i = string.IsNullOrEmpty(word) || text == null ? -1 : text.IndexOf(word, comparison);
            while (i >= 0)
            {
                if (!wholeWord || (IsBoundary(text, i - 1) && IsBoundary(text, i + word.Length)))
                {
                    result.Add(i);
                    i += word.Length - 1;
                }
                i = i + 1 < text.Length ? text.IndexOf(word, i + 1, comparison) : -1;
            }
            return result;
        }

        private static bool IsBoundary(string text, int i)
        {
            return i < 0 || i >= text.Length || !char.IsLetterOrDigit(text[i]);
        }

        private static Range Span(this Range range, int start, int end)
        {
            Range result = range.Duplicate;
            result.SetRange(start, end);
            return result;
        }

        /// <summary>
        /// The term check style of the character at the position, or null.
        /// </summary>
        private static string TermCheckStyleAt(this Range range, int position)
        {
            Range character = range.Span(position, position + 1);
            if (character.Start != position || character.End != position + 1)
                return null;
            string name = ((Style)character.Style).NameLocal;
            return MarkingSettings != null && MarkingSettings.Any(m => m.CharacterFormat == name) ? name : null;
        }
        #endregion

        #region marking
        /// <summary>
        /// Marks every match in the range with the character style; the selection stays where it was.
        /// </summary>
        internal static void FindAll(this Range range, string text, string charFmt, bool wholeWordsOnly, bool considerCase)
        {
            Range selection = range.Application.Selection.Range;
            int start = range.Start;
            foreach (int i in Matches(range.Text, text, wholeWordsOnly, considerCase))
            {
                Range match = range.Span(start + i, start + i + text.Length);
                string oldStyle = ((Style)match.Style).NameLocal;
                // The bookmark is added at the selection.
                match.Select();
                range.Document.Bookmarks.AddTermCheckBookmark(oldStyle);
                match.Style = charFmt;
            }
            selection.Select();
        }

        internal static bool HasTermCheckStyle(this Range range)
        {
            if (range.Start == range.End)
                return range.TermCheckStyleAt(range.Start) != null;
            for (int i = range.Start; i < range.End; i++)
                if (range.TermCheckStyleAt(i) != null)
                    return true;
            return false;
        }

        internal static bool HasTermCheckBookmark(this Range range)
        {
            return range.Bookmarks.GetTermCheckBookmarks().Any(b => b != null);
        }

        internal static void RemoveTermCheckBookmarks(this Range range)
        {
            range.Bookmarks.RemoveTermCheckBookmarks();
        }

        /// <summary>
        /// Gives the characters in a term check style the default paragraph font.
        /// </summary>
        internal static void ClearTermCheckCharacterStyle(this Range range)
        {
            object defaultFont = WdBuiltinStyle.wdStyleDefaultParagraphFont;
            for (int i = range.Start; i < range.End; i++)
                if (range.TermCheckStyleAt(i) != null)
                    range.Span(i, i + 1).Style = range.Document.Styles[defaultFont];
        }

        /// <summary>
        /// Moves the start back to the beginning of its segment (after the last sentence or
        /// paragraph end before it).
        /// </summary>
        internal static void MoveToLeftSegment(this Range range)
        {
            string before = range.Span(0, range.Start).Text;
            range.SetRange(before.LastIndexOfAny(_segmentEnds) + 1, range.End);
        }

        /// <summary>
        /// Sets the range to the run of characters in one term check style at its end (the last
        /// marked character from the end back to the start); collapses it when there is none.
        /// </summary>
        internal static void SelectMarkedRange(this Range range)
        {
            int anchor = range.End;
            while (anchor >= range.Start && range.TermCheckStyleAt(anchor) == null)
                anchor--;
            if (anchor < range.Start)
            {
                range.SetRange(range.Start, range.Start);
                return;
            }
            string style = range.TermCheckStyleAt(anchor);
            int start = anchor, end = anchor + 1;
            while (start > 0 && range.TermCheckStyleAt(start - 1) == style)
                start--;
            while (range.TermCheckStyleAt(end) == style)
                end++;
            range.SetRange(start, end);
        }
        #endregion

        #region find and replace
        internal static FindReplaceResult Find(this Range range, IWord searchWord, WdFindWrap wrapBehaviour, bool wholeWordsOnly, bool considerCase)
        {
            return range.Find(searchWord, WdRevisionType.wdNoRevision, wrapBehaviour, wholeWordsOnly, considerCase);
        }

        /// <summary>
        /// Selects the next match after the range in its story; wdFindContinue goes on from the start.
        /// </summary>
        internal static FindReplaceResult Find(this Range range, IWord searchWord, WdRevisionType ignoreRevision, WdFindWrap wrapBehaviour, bool wholeWordsOnly, bool considerCase)
        {
            Range story = range.Span(0, int.MaxValue);
            List<int> matches = Matches(story.Text, searchWord.Text, wholeWordsOnly, considerCase);
            int next = matches.Where(i => i >= range.End).DefaultIfEmpty(wrapBehaviour == WdFindWrap.wdFindContinue ? matches.DefaultIfEmpty(-1).First() : -1).First();
            if (next < 0)
                return new FindReplaceResult { Error = FindReplaceError.NoMatch };
            range.Span(next, next + searchWord.Text.Length).Select();
            return new FindReplaceResult { Matches = 1, Error = FindReplaceError.Success };
        }

        /// <summary>
        /// Replaces the range when it is a match, then selects the next match.
        /// </summary>
        internal static FindReplaceResult Replace(this Range range, IWord searchWord, IWord replaceWord, WdFindWrap wrapBehaviour, bool wholeWordsOnly, bool considerCase)
        {
            bool replaced = Matches(range.Text, searchWord.Text, wholeWordsOnly, considerCase).Contains(0) && range.Text.Length == searchWord.Text.Length;
            if (replaced)
                range.Text = replaceWord.Text;
            FindReplaceResult result = range.Find(searchWord, wrapBehaviour, wholeWordsOnly, considerCase);
            if (replaced)
                return new FindReplaceResult { Matches = 1, Error = FindReplaceError.Success };
            return result;
        }

        /// <summary>
        /// Replaces every match in the range and counts them.
        /// </summary>
        internal static FindReplaceResult ReplaceAll(this Range range, IWord searchWord, IWord replaceWord, bool wholeWordsOnly, bool considerCase)
        {
            int start = range.Start;
            List<int> matches = Matches(range.Text, searchWord.Text, wholeWordsOnly, considerCase);
            // From the last match back, so the offsets of the others stay valid.
            for (int i = matches.Count - 1; i >= 0; i--)
                range.Span(start + matches[i], start + matches[i] + searchWord.Text.Length).Text = replaceWord.Text;
            return new FindReplaceResult { Matches = matches.Count, Error = matches.Count > 0 ? FindReplaceError.Success : FindReplaceError.NoMatch };
        }
        #endregion
    }

    /// <summary>
    /// Term check marking of a whole document: its styles, bookmarks and text with its shapes.
    /// </summary>
    internal static class WordDocumentExtension
    {
        internal static Style GetStyle(this Document document, string name)
        {
            foreach (Style style in document.Styles)
                if (style.NameLocal == name)
                    return style;
            return null;
        }

        /// <summary>
        /// Adds the missing character styles of the marking settings and colours each.
        /// </summary>
        internal static void AddTermCheckStyles(this Document document, IMarkingSettingsCollection markingSettings)
        {
            foreach (IMarkingSettings setting in markingSettings)
            {
                Style style = document.GetStyle(setting.CharacterFormat);
                if (style == null)
                {
                    object type = WdStyleType.wdStyleTypeCharacter;
                    style = document.Styles.Add(setting.CharacterFormat, ref type);
                }
                style.Font.Color = (WdColor)ColorTranslator.ToWin32(Color.FromName(setting.Color));
            }
        }

        /// <summary>
        /// Deletes the marking settings' character styles; their text goes back to the default font.
        /// </summary>
        internal static void RemoveTermCheckStyles(this Document document, IMarkingSettingsCollection markingSettings)
        {
            foreach (IMarkingSettings setting in markingSettings)
            {
                Style style = document.GetStyle(setting.CharacterFormat);
                if (style != null)
                    style.Delete();
            }
        }

        /// <summary>
        /// Restores the styles the term check bookmarks keep and deletes the bookmarks.
        /// </summary>
        internal static void RemoveTermCheckBookmarks(this Document document)
        {
            document.Bookmarks.RemoveTermCheckBookmarks();
        }

        internal static void FindAll(this Document document, string text, string charFmt, bool wholeWordsOnly, bool considerCase)
        {
            document.Content.FindAll(text, charFmt, wholeWordsOnly, considerCase);
            document.Content.ShapeRange.FindAll(text, charFmt, wholeWordsOnly, considerCase);
        }
    }

    /// <summary>
    /// Marking and replacing in the items of a group or canvas, numbered from 1.
    /// </summary>
    internal static class WordShapesExtension
    {
        internal static void FindAll(this GroupShapes shapes, string text, string charFmt, bool wholeWordsOnly, bool considerCase)
        {
            for (int i = 1; i <= shapes.Count; i++)
                shapes[i].FindAll(text, charFmt, wholeWordsOnly, considerCase);
        }

        internal static void FindAll(this CanvasShapes shapes, string text, string charFmt, bool wholeWordsOnly, bool considerCase)
        {
            for (int i = 1; i <= shapes.Count; i++)
                shapes[i].FindAll(text, charFmt, wholeWordsOnly, considerCase);
        }

        internal static FindReplaceResult ReplaceAll(this GroupShapes shapes, IWord searchWord, IWord replaceWord, bool wholeWordsOnly, bool considerCase)
        {
            var result = new FindReplaceResult();
            for (int i = 1; i <= shapes.Count; i++)
                result.Matches += shapes[i].ReplaceAll(searchWord, replaceWord, wholeWordsOnly, considerCase).Matches;
            return result;
        }

        internal static FindReplaceResult ReplaceAll(this CanvasShapes shapes, IWord searchWord, IWord replaceWord, bool wholeWordsOnly, bool considerCase)
        {
            var result = new FindReplaceResult();
            for (int i = 1; i <= shapes.Count; i++)
                result.Matches += shapes[i].ReplaceAll(searchWord, replaceWord, wholeWordsOnly, considerCase).Matches;
            return result;
        }
    }
}
