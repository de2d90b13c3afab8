/*
 * Recovers a character style whose name is encoded in a term-check bookmark's name, so that the
 * style can be put back on the bookmarked text before the bookmark is deleted.
 */
using System;
using Microsoft.Office.Interop.Word;
namespace Calvimex.Terminology.Client.MSOffice.MSWord.Extensions
{
    internal static class WordBookmarkExtension
    {
        internal static Style GetCharFmt(this Bookmark bookmark)
        {
            if (bookmark == null)
                return null;

            string name = bookmark.Name;

            if (!name.StartsWith(WordBookmarksExtension._oldStyle))
                return null;

            name = name.Replace(WordBookmarksExtension._oldStyle, "");
            // After the prefix is removed, everything up to the first '_' is dropped; if there is
            // no '_', IndexOf gives -1 and the whole name is kept. Then "___" is decoded before
            // "__", so "7_Term___Mark__2" becomes "Term Mark.2". In the other order "___" would
            // come out as "._".
            name = name.Substring(name.IndexOf('_') + 1);
            name = name.Replace("___", " ");
            name = name.Replace("__", ".");

            return bookmark.Range.Document.GetStyle(name);

        }

        /// <summary>
        /// Gives the bookmark's text back the character style its name keeps, then deletes it.
        /// </summary>
        internal static void ClearAndDelete(this Bookmark bookmark)
        {
            Style style = bookmark.GetCharFmt();
            if (style != null)
                bookmark.Range.Style = style;
            bookmark.Delete();
        }
    }
}
