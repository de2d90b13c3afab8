using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Calvimex.Terminology.DataTypes;

using PP = Microsoft.Office.Interop.PowerPoint;

namespace Calvimex.Terminology.MSOffice.PowerPoint
{
    public class PPTPresentationIndexer : IndexerBase
    {
        /// <summary>
        /// Index the source object and return the resulting index
        /// </summary>
        /// <param name="source">The source of the information to index. Must be one of Microsoft.Office.Interop.PowerPoint.Presentation or ,Microsoft.Office.Interop.PowerPoint.Selection</param>
        /// <returns>The index that refers to the source</returns>
        /// <exception cref="System.NotSupportedException">Thrown if the <paramref name="source"/> is not of a supported type</exception>
        public override IIndex Indicate(object source)
        {
            // A null source matches neither type, so this test lets it through, and GetType() in
            // the message throws before NotSupportedException is raised.
            if (source is PP::Presentation == false && source is PP::Selection == false)
                throw new NotSupportedException("Type of object <" + source.GetType().ToString() + "> not supported in " + typeof(PP::Presentation).ToString() + " or " + typeof(PP::Selection).ToString());

            // include als separator also the 'unit-delimiter' as there is no other way to specify that a whole textframe it to be taken as token
            Settings.SplittingSettings.Separators = (Settings.SplittingSettings.Separators).Union(new char[] { (char)07 }).ToArray();

            StringBuilder sb = new StringBuilder();

            if (source is PP::Presentation)
            {
                // Only ranges with non-null Text are used. Each one is appended to sb on its own
                // line, so text from separate frames never runs together.
                Split(source as PP::Presentation)
                    .Where(IsStringItem)
                    .SelectMany(Split)
                    .Aggregate(sb, CombineTextItems);
            }
            else if (source is PP::Selection)
            {
                // A selection produces its own TextRange first and then the frames of every
                // selected shape, so selected text can be indexed twice.
                Split(source as PP::Selection)
                    .Where(IsStringItem)
                    .SelectMany(Split)
                    .Aggregate(sb, CombineTextItems);
            }

            
            IIndex index = DefaultIndex;

            // The words from the combined text are added one by one to DefaultIndex, and that same
            // instance is returned.
            Split(sb.ToString()).Aggregate(index, (idx, word) => AddWordToIndex(idx, word));
            

            return index;
        }

        /// <summary>
        /// Split an entire document into sequential textranges
        /// </summary>
        protected IEnumerable<PP::TextRange> Split(PP::Presentation doc)
        {
            return Split(doc.Slides);
        }

        /// <summary>
        /// Split a selection into sequential textranges
        /// </summary>
        protected IEnumerable<PP::TextRange> Split(PP::Selection sel)
        {
            // This is yielded even when the selection holds no text; IsStringItem in Indicate
            // filters out null Text.
            yield return (sel.TextRange);

            foreach (var range in Split(sel.ShapeRange))
            {
                yield return (range);
            }
        }

        /// <summary>
        /// Split a set of slides into sequential text ranges
        /// </summary>
        protected IEnumerable<PP::TextRange> Split(PP::Slides slides)
        {
            foreach (PP::Slide slide in slides)
            {
                foreach (var range in Split(slide))
                {
                    yield return (range);
                }
            }
        }

        /// <summary>
        /// Split a slide into sequential text ranges
        /// </summary>
        protected IEnumerable<PP::TextRange> Split(PP::Slide slide)
        {
            foreach (var range in Split(slide.Shapes))
            {
                yield return (range);
            }
        }


        /// <summary>
        /// Split a set of shapes in sequential text ranges
        /// </summary>
        protected IEnumerable<PP::TextRange> Split(PP::Shapes shapes)
        {
            // Every shape's TextFrame is read without a HasTextFrame check, so a shape that cannot
            // hold text may throw here.
            foreach (PP::Shape shape in shapes)
            {
                foreach (var range in Split(shape))
                {
                    yield return (range);
                }
            }
        }

        /// <summary>
        /// Split a shape in sequential text ranges
        /// </summary>
        protected IEnumerable<PP::TextRange> Split(PP::Shape shape)
        {
            foreach (var range in Split(shape.TextFrame))
            {
                yield return (range);
            }
        }

        /// <summary>
        /// Split a text frame into sequential text ranges
        /// </summary>
        protected IEnumerable<PP::TextRange> Split(PP::TextFrame frame)
        {
            // Frames with no text, or whose HasText is anything other than msoTrue, yield nothing.
            if (frame.HasText == Microsoft.Office.Core.MsoTriState.msoTrue)
            {
                yield return frame.TextRange;
            }
        }

        /// <summary>
        /// Split a shaperange in sequential text ranges
        /// </summary>
        protected IEnumerable<PP::TextRange> Split(PP::ShapeRange range)
        {
            foreach (PP::Shape shape in range)
            {
                foreach (var r in Split(shape))
                {
                    yield return (r);
                }
            }
        }


        /// <summary>
        /// Split a text range in sequential text
        /// </summary>
        protected IEnumerable<string> Split(PP::TextRange range)
        {
            // A whole range yields one string, which keeps the frame as a single unit.
            yield return range.Text;
        }


        /// <summary>
        /// Test if a textrange contains text items
        /// </summary>
        protected bool IsStringItem(PP::TextRange range)
        {
            return (range.Text != null);
        }

        /// <summary>
        /// Aggregate individual string items into one large string
        /// </summary>
        protected StringBuilder CombineTextItems(StringBuilder sb, string text)
        {
            sb.AppendLine(text);
            return sb;
        }
    }
}
