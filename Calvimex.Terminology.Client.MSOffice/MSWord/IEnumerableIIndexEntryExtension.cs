/*
 * Marks the text of each index entry wherever it occurs in a Word document or selection, searching
 * the entries one after another through FindAll with the given character format. The object
 * overload checks the range's runtime type and forwards to the Document or Selection overload with
 * case-insensitive matching fixed.
 */
using System;
using System.Collections.Generic;
using Calvimex.Terminology.DataTypes;
using Microsoft.Office.Interop.Word;
using Calvimex.Terminology.Client.MSOffice.MSWord.Extensions;

namespace Calvimex.Terminology.Client.MSOffice.MSWord
{
    internal static class IEnumerableIIndexEntryExtension
    {
        internal static void MarkWords(this IEnumerable<IIndexEntry> entries, object range, string charFmt, bool wholeWordsOnly)
        {
            if (range == null)
                throw new ArgumentNullException("range");

            // A Document is checked before a Selection, and any other type, such as a Range, ends
            // in NotImplementedException.
            if (range is Document)
            {
                entries.MarkWords(range as Document, charFmt, wholeWordsOnly, false);
                return;
            }
            if (range is Selection)
            {
                entries.MarkWords(range as Selection, charFmt, wholeWordsOnly, false);
                return;
            }
            throw new NotImplementedException("range of type" + range.GetType().ToString());
        }


        internal static void MarkWords(this IEnumerable<IIndexEntry> entries, Document doc, string charFmt, bool wholeWordsOnly, bool considerCase)
        {
            foreach (IIndexEntry entry in entries)
            {
                // Each entry is turned into a word with ToWord, and only its Text is searched.
                doc.FindAll(entry.ToWord().Text, charFmt, wholeWordsOnly, considerCase);
            }
        }

        internal static void MarkWords(this IEnumerable<IIndexEntry> entries, Selection sel, string charFmt, bool wholeWordsOnly, bool considerCase)
        {
            foreach (IIndexEntry entry in entries)
            {
                sel.FindAll(entry.ToWord().Text, charFmt, wholeWordsOnly, considerCase);
            }
        }


    }
}
