using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Calvimex.Terminology.DataTypes;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Word;

namespace Calvimex.Terminology.MSOffice.Word
{
    public class WordDocumentIndexer : IndexerBase
    {
        /// <summary>
        /// Create an index of the supplied object
        /// </summary>
        /// <param name="source">The object to create the index from</param>
        /// <returns>An index of the supplied object</returns>
        public override IIndex Indicate(Object source)
        {
            // Only a Document, a Selection or a Range is accepted; any other type stops here,
            // before any text is read.
            if 
            (
                !(source is Microsoft.Office.Interop.Word.Document)
                &&
                !(source is Microsoft.Office.Interop.Word.Selection)
                &&
                !(source is Microsoft.Office.Interop.Word.Range)
            )
                throw new NotSupportedException("Type of object <" + source.GetType().ToString() + "> not supported in " + typeof(Microsoft.Office.Interop.Word.Document).ToString() + " or " + typeof(Microsoft.Office.Interop.Word.Selection).ToString());
            // Character code 7 is added to the word separators, so it ends a word instead of
            // joining its neighbours.
            Settings.SplittingSettings.Separators = Settings.SplittingSettings.Separators.Concat(new char[]{ Convert.ToChar(7) }).ToArray<char>();
            StringBuilder sb = new StringBuilder();
            // Documents and selections also yield the ranges inside their shapes. Ranges whose
            // Text is null are dropped before their text is appended.
            if ( source is Microsoft.Office.Interop.Word.Document )
                Split(source as Microsoft.Office.Interop.Word.Document).Where(IsStringItem).SelectMany(Split).Aggregate(sb, CombineTextItems);
            else if ( source is Microsoft.Office.Interop.Word.Selection )
                Split(source as Microsoft.Office.Interop.Word.Selection).Where(IsStringItem).SelectMany(Split).Aggregate(sb, CombineTextItems);
            else if ( source is Microsoft.Office.Interop.Word.Range && source != null )
                Split(source as Microsoft.Office.Interop.Word.Range).Aggregate(sb, CombineTextItems);
            // All collected text is split once, so a word is cut only at a separator, never at the
            // border between two ranges.
            IIndex result = DefaultIndex;
            // Each word is added to the same index instance, which is then returned.
            Split(sb.ToString()).Aggregate(result, AddWordToIndex);
            return result;
        }
        /// <summary>
        /// Yields the main body first, then every text-bearing range found in its shapes, nested
        /// groups and canvases, depth first.
        /// </summary>
        protected IEnumerable<Microsoft.Office.Interop.Word.Range> Split(Microsoft.Office.Interop.Word.Document doc)
        {
            yield return doc.Content;
            foreach (Microsoft.Office.Interop.Word.Range subRange in Split(doc.Content.ShapeRange))
            {
                yield return subRange;
            }

        }

        /// <summary>
        /// Canvas items are numbered from 1 to Count, both ends included.
        /// </summary>
        protected IEnumerable<Microsoft.Office.Interop.Word.Range> Split(CanvasShapes canvasShapes)
        {
            for (int i = 1; i <= canvasShapes.Count; i++)
            {
                // The custom object model requires to pass the index as an object. See http://msdn.microsoft.com/en-us/library/ewya2879.aspx
                object index = i;
                // Each item goes through the shape dispatcher, so a group or canvas inside a
                // canvas is searched too.
                foreach (Microsoft.Office.Interop.Word.Range subRange in Split(canvasShapes[index]))
                {
                    yield return subRange;
                }
            }
        }

        /// <summary>
        /// Group items are numbered from 1 to Count, both ends included.
        /// </summary>
        protected IEnumerable<Microsoft.Office.Interop.Word.Range> Split(GroupShapes groupShapes)
        {
            for (int i = 1; i <= groupShapes.Count; i++)
            {
                // The custom object model requires to pass the index as an object. See http://msdn.microsoft.com/en-us/library/ewya2879.aspx
                object index = i;
                // A nested group or canvas recurses through the shape dispatcher again.
                foreach (Microsoft.Office.Interop.Word.Range subRange in Split(groupShapes[index]))
                {
                    yield return subRange;
                }
            }
        }

        /// <summary>
        /// Items that cannot be cast to Shape become null, and the shape dispatcher yields nothing
        /// for them.
        /// </summary>
        protected IEnumerable<Microsoft.Office.Interop.Word.Range> Split(ShapeRange shapeRange)
        {
            foreach (var item in shapeRange)
            {
                foreach ( Microsoft.Office.Interop.Word.Range subRange in Split(item as Microsoft.Office.Interop.Word.Shape) )
                {
                    yield return subRange;
                }
            }
        }

        /// <summary>
        /// Yields nothing for null, auto shapes, lines, pictures and the shapes without a text frame
        /// (charts, OLE objects and controls, linked pictures, media). Containers recurse, and every
        /// other type yields its text frame range.
        /// </summary>
        protected IEnumerable<Microsoft.Office.Interop.Word.Range> Split(Shape shape)
        {
            if ( shape != null )
            {
                switch (shape.Type)
                {
                    case MsoShapeType.msoAutoShape:
                        break;
                    case MsoShapeType.msoCanvas:
                        foreach (Microsoft.Office.Interop.Word.Range subRange in Split(shape.CanvasItems))
                        {
                            yield return subRange;
                        }
                        break;
                    case MsoShapeType.msoGroup:
                        foreach (Microsoft.Office.Interop.Word.Range subRange in Split(shape.GroupItems))
                        {
                            yield return subRange;
                        }
                        break;
                    case MsoShapeType.msoLine:
                        break;
                    case MsoShapeType.msoPicture:
                    case MsoShapeType.msoChart:
                    case MsoShapeType.msoEmbeddedOLEObject:
                    case MsoShapeType.msoLinkedOLEObject:
                    case MsoShapeType.msoOLEControlObject:
                    case MsoShapeType.msoLinkedPicture:
                    case MsoShapeType.msoMedia:
                        break;
                    case MsoShapeType.msoTextBox:
                        yield return shape.TextFrame.TextRange;
                        break;
                    // Any type not listed above is read through its text frame, the same way as a
                    // text box.
                    default:
                        yield return shape.TextFrame.TextRange;
                        break;
                }
            }
        }

        /// <summary>
        /// The selected range comes first, then the ranges of shapes in the selection.
        /// </summary>
        protected IEnumerable<Microsoft.Office.Interop.Word.Range> Split(Microsoft.Office.Interop.Word.Selection sel)
        {
            yield return sel.Range;
            foreach (Microsoft.Office.Interop.Word.Range subRange in Split(sel.ShapeRange))
            {
                yield return subRange;
            }
        }

        /// <summary>
        /// Yields exactly one item, the range text, which may be null.
        /// </summary>
        protected IEnumerable<string> Split(Microsoft.Office.Interop.Word.Range range)
        {
            yield return range.Text;
        }

        /// <summary>
        /// Returns true if the text has been assigned in the range
        /// </summary>
        /// <param name="range">The range in question</param>
        /// <returns>True if the text has been assigned in the range</returns>
        protected bool IsStringItem(Microsoft.Office.Interop.Word.Range range)
        {
            // Only a null Text is rejected; an empty string passes.
            return range.Text != null;
        }
        /// <summary>
        /// Returns the concatenation of the StringBuilder and text
        /// </summary>
        /// <param name="sb">The StringBuilder</param>
        /// <param name="text">The text to concatenate to the StringBuilder</param>
        /// <returns>The concatenation of the StringBuilder and text</returns>
        protected StringBuilder CombineTextItems(StringBuilder sb, string text)
        {
            // A null text appends nothing. Items are joined without any separator between them.
            return sb.Append(text);
        }
    }
}
