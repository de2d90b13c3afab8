using Calvimex.Terminology.DataTypes;
using Microsoft.Office.Interop.Word;
using System;

namespace Calvimex.Terminology.Client.MSOffice.MSWord.Extensions
{
    static class WordStyleExtension
    {
        /// <summary>
        /// match all occurrences of a search expression in a selection and its shapes
        /// </summary>
        /// <param name="sel"></param>
        /// <param name="text"></param>
        /// <param name="charFmt"></param>
        /// <param name="wholeWordsOnly"></param>
        /// <param name="considerCase"></param>
        internal static void FindAll
            (
                this Selection sel,
                string text,
                string charFmt,
                bool wholeWordsOnly,
                bool considerCase
            )
        {
            // The selection's text is searched first; the same arguments are then used for its
            // shapes.
            sel.Range.FindAll(text, charFmt, wholeWordsOnly, considerCase);
            // Text inside shapes sits outside sel.Range, so shapes in the selection get a separate
            // pass.
            sel.ShapeRange.FindAll(text, charFmt, wholeWordsOnly, considerCase);
        }
     
    }
}
