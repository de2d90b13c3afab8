// Stand-in for Microsoft PowerPoint 2010 (Microsoft.Office.Interop.PowerPoint): a presentation of
// slides whose shapes hold text frames, and a selection of text and shapes; the members the
// PowerPoint indexer calls.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class Presentation
    {
        public Slides Slides { get; } = new Slides();
    }

    public class Slides : IEnumerable
    {
        private readonly List<Slide> _list = new List<Slide>();

        public Slide Add()
        {
            var slide = new Slide();
            _list.Add(slide);
            return slide;
        }

        public IEnumerator GetEnumerator() { return _list.ToArray().GetEnumerator(); }
    }

    public class Slide
    {
        public Shapes Shapes { get; } = new Shapes();
    }

    public class Shapes : IEnumerable
    {
        private readonly List<Shape> _list = new List<Shape>();

        /// <summary> A text box; with null text, a shape whose frame holds no text </summary>
        public Shape AddTextbox(string text)
        {
            var shape = new Shape { TextFrame = new TextFrame { TextRange = new TextRange { Text = text ?? "" }, HasText = text == null ? MsoTriState.msoFalse : MsoTriState.msoTrue } };
            _list.Add(shape);
            return shape;
        }

        public IEnumerator GetEnumerator() { return _list.ToArray().GetEnumerator(); }
    }

    public class Shape
    {
        public TextFrame TextFrame { get; internal set; }
    }

    public class TextFrame
    {
        public MsoTriState HasText { get; internal set; }
        public TextRange TextRange { get; internal set; }
    }

    public class TextRange
    {
        public string Text { get; set; }
    }

    public class ShapeRange : IEnumerable
    {
        private readonly Shape[] _shapes;
        internal ShapeRange(IEnumerable<Shape> shapes) { _shapes = shapes.ToArray(); }
        public IEnumerator GetEnumerator() { return _shapes.GetEnumerator(); }
    }

    /// <summary> The selected text and the selected shapes </summary>
    public class Selection
    {
        public Selection(string text, params Shape[] shapes)
        {
            TextRange = new TextRange { Text = text };
            ShapeRange = new ShapeRange(shapes);
        }

        public TextRange TextRange { get; private set; }
        public ShapeRange ShapeRange { get; private set; }
    }
}
