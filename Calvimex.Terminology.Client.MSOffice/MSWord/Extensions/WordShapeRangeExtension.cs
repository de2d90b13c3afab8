/*
 * Runs a find or replace across every shape in a Word ShapeRange by walking it with a non-generic
 * enumerator and handing each shape to the matching Shape extension method. FindAll only applies
 * the per-shape search, while ReplaceAll adds up the match counts the shapes report into one
 * result.
 */
using System.Collections;
using System.Collections.Generic;
using Microsoft.Office.Interop.Word;

namespace Calvimex.Terminology.Client.MSOffice.MSWord.Extensions
{
    internal static class WordShapeRangeExtension
    {
        internal static void FindAll(this ShapeRange range, string text, string charFmt, bool wholeWordsOnly, bool considerCase)
        {
            IEnumerator rangeEnumerator = range.GetEnumerator();

            // Reset puts the enumerator before the first shape, so the first MoveNext yields the
            // first shape.
            rangeEnumerator.Reset();

            while (rangeEnumerator.MoveNext())
            {
                Shape shape = rangeEnumerator.Current as Shape;

                shape.FindAll(text, charFmt, wholeWordsOnly, considerCase);
            }
        }

        internal static Calvimex.Terminology.DataTypes.FindReplaceResult ReplaceAll(this ShapeRange range, Calvimex.Terminology.DataTypes.IWord searchWord, Calvimex.Terminology.DataTypes.IWord replaceWord, bool wholeWordsOnly, bool considerCase)
        {
            Calvimex.Terminology.DataTypes.FindReplaceResult retVal = new Calvimex.Terminology.DataTypes.FindReplaceResult();

            IEnumerator rangeEnumerator = range.GetEnumerator();

            rangeEnumerator.Reset();

            while (rangeEnumerator.MoveNext())
            {
                Shape shape = rangeEnumerator.Current as Shape;

                // Only Matches is carried over from each shape's result; for example, shapes
                // reporting 2 and 3 matches give a total of 5.
                retVal.Matches += shape.ReplaceAll(searchWord, replaceWord, wholeWordsOnly, considerCase).Matches;
            }

            return retVal;
        }
    }
}
