using Calvimex.Terminology.DataTypes;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Word;
using System;
using System.Linq;

namespace Calvimex.Terminology.Client.MSOffice.MSWord.Extensions
{
    /// <summary>
    /// Dispatches find and replace by shape type: canvases and groups pass their contained items
    /// on, autoshapes, lines, pictures and the shapes without a text frame (charts, OLE objects and
    /// controls, linked pictures, media) are skipped, and every other type is searched through its
    /// text frame.
    /// </summary>
    static class WordShapeExtension
    {
        /// <summary>
        /// match all occurrences of a search expression in a shape
        /// </summary>
        /// <param name="shape"></param>
        /// <param name="text"></param>
        /// <param name="charFmt"></param>
        /// <param name="wholeWordsOnly"></param>
        /// <param name="considerCase"></param>
        internal static void FindAll
        (
            this Microsoft.Office.Interop.Word.Shape shape,
            string text,
            string charFmt,
            bool wholeWordsOnly,
            bool considerCase
        )
        {
            switch (shape.Type)
            {
                // The canvas itself is not searched; only its items are.
                case MsoShapeType.msoCanvas:
                    {
                        shape.CanvasItems.FindAll(text, charFmt, wholeWordsOnly, considerCase);
                        break;
                    }
                case MsoShapeType.msoGroup:
                    {
                        shape.GroupItems.FindAll(text, charFmt, wholeWordsOnly, considerCase);
                        break;
                    }
                case MsoShapeType.msoAutoShape:
                    {
                        //ignore for now
                        break;
                    }
                case MsoShapeType.msoLine:
                    {
                        //ignore for now
                        break;
                    }
                case MsoShapeType.msoPicture:
                case MsoShapeType.msoChart:
                case MsoShapeType.msoEmbeddedOLEObject:
                case MsoShapeType.msoLinkedOLEObject:
                case MsoShapeType.msoOLEControlObject:
                case MsoShapeType.msoLinkedPicture:
                case MsoShapeType.msoMedia:
                    {
                        //ignore for now

                        break;
                    }
                // Any shape type not listed lands here and is assumed to have a text frame; a new
                // type without one needs its own case above.
                default:
                    {
                        shape.TextFrame.TextRange.FindAll(text, charFmt, wholeWordsOnly, considerCase);
                        break;
                    }
            }
        }

        /// <summary>
        /// match all occurrences of a given search expression in a shape with the supplied replace expression
        /// </summary>
        /// <param name="shape"></param>
        /// <param name="searchWord"></param>
        /// <param name="replaceWord"></param>
        /// <param name="wholeWordsOnly"></param>
        /// <param name="considerCase"></param>
        /// <returns></returns>
        internal static FindReplaceResult ReplaceAll
                (
                this Microsoft.Office.Interop.Word.Shape shape,
                IWord searchWord,
                IWord replaceWord,
                bool wholeWordsOnly,
                bool considerCase
                )
        {
            // Matches starts at zero, so skipped types return a result with no matches.
            FindReplaceResult Result = new FindReplaceResult();
            switch (shape.Type)
            {
                case MsoShapeType.msoCanvas:
                    {
                        // Counts from the contained items are added to this result; only Matches
                        // is carried over.
                        Result.Matches += shape.CanvasItems.ReplaceAll
                            (
                                searchWord,
                                replaceWord,
                                wholeWordsOnly,
                                considerCase
                            )
                            .Matches;
                        break;
                    }
                case MsoShapeType.msoGroup:
                    {
                        Result.Matches += shape.GroupItems.ReplaceAll
                            (
                                searchWord,
                                replaceWord,
                                wholeWordsOnly,
                                considerCase
                            )
                            .Matches;
                        break;
                    }
                case MsoShapeType.msoAutoShape:
                    {
                        //ignore for now
                        break;
                    }
                case MsoShapeType.msoLine:
                    {
                        //ignore for now
                        break;
                    }
                case MsoShapeType.msoPicture:
                case MsoShapeType.msoChart:
                case MsoShapeType.msoEmbeddedOLEObject:
                case MsoShapeType.msoLinkedOLEObject:
                case MsoShapeType.msoOLEControlObject:
                case MsoShapeType.msoLinkedPicture:
                case MsoShapeType.msoMedia:
                    {
                        //ignore for now

                        break;
                    }
                default:
                    {
                        // Select takes an optional COM argument by ref, so Missing.Value is passed
                        // to leave it at its default.
                        object missing = System.Reflection.Missing.Value;
                        // Only text-frame shapes are selected before replacing; canvas and group
                        // items are not selected at this level.
                        shape.Select(ref missing);
                        Result.Matches += shape.TextFrame.TextRange.ReplaceAll
                            (
                                searchWord,
                                replaceWord,
                                wholeWordsOnly,
                                considerCase
                            )
                            .Matches;
                        break;
                    }
            }
            return Result;
        }
    }
}
