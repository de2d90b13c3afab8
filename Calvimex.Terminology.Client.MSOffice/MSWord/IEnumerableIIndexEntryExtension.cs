using System;
using System.Collections.Generic;
using Calvimex.Terminology.DataTypes;
using Microsoft.Office.Interop.Word;
using Calvimex.Terminology.Client.MSOffice.MSWord.Extensions;

namespace Calvimex.Terminology.Client.MSOffice.MSWord
{
    internal static class IEnumerableIIndexEntryExtension
    {
        /// <summary>
        /// Accepts a Document or a Selection; any other type throws NotImplementedException, and
        /// matching here is always case-insensitive.
        /// </summary>
        internal static void MarkWords(this IEnumerable<IIndexEntry> type, object range, string charFmt, bool markAllWordForms)
        {
            if (range == null)
                throw new ArgumentNullException("range");

            // Document is tested before Selection, and the first matching type wins.
            if (range is Document)
            {
                type.MarkWords(range as Document, charFmt, markAllWordForms, false);
                return;
            }
            if (range is Selection)
            {
                type.MarkWords(range as Selection, charFmt, markAllWordForms, false);
                return;
            }
            throw new NotImplementedException("range of type" + range.GetType().ToString());
        }


        /// <summary>
        /// Searches the whole document once per entry, so an entry listed twice is searched twice.
        /// </summary>
        internal static void MarkWords(this IEnumerable<IIndexEntry> type, Document doc, string charFmt, bool markAllWordForms, bool considerCase)
        {
            foreach (IIndexEntry t in type)
            {
                doc.FindAll(t.ToWord().Text, charFmt, markAllWordForms, considerCase);
            }
        }

        /// <summary>
        /// Same as the document overload, limited to the current selection.
        /// </summary>
        internal static void MarkWords(this IEnumerable<IIndexEntry> type, Selection sel, string charFmt, bool markAllWordForms, bool considerCase)
        {
            foreach (IIndexEntry t in type)
            {
                sel.FindAll(t.ToWord().Text, charFmt, markAllWordForms, considerCase);
            }
        }


    }
}
