// Stand-in for Microsoft Word 2010 (Microsoft.Office.Interop.Word): the members the Word add-in and
// the Word indexer call, over a plain working Word: documents of text with a character style per
// character, a style list, bookmarks, ranges that follow edits, shapes (text boxes, groups, canvases;
// a chart or OLE object has no text frame) and a selection. The interfaces of
// CanvasShapes.cs and WordInterop.cs get their further members here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.Word
{
    public enum WdFindWrap { wdFindContinue = 1 }
    public enum WdRevisionType { wdNoRevision = 0 }
    public enum WdUnits { wdCharacter = 1 }
    public enum WdStyleType { wdStyleTypeCharacter = 2 }
    public enum WdBuiltinStyle { wdStyleDefaultParagraphFont = -66 }
    public enum WdColor { }

    public partial interface Range
    {
        int Start { get; }
        int End { get; }
        Range Duplicate { get; }
        int MoveStart(ref object Unit, ref object Count);
        void SetRange(int Start, int End);
        void Select();
        Application Application { get; }
        Document Document { get; }
        Bookmarks Bookmarks { get; }
        /// <summary> The character style of the first character; set: a Style or a style name </summary>
        object Style { get; set; }
    }

    public partial interface Selection
    {
        void SetRange(int Start, int End);
        Paragraphs Paragraphs { get; }
        void ClearCharacterStyle();
        void TypeText(string Text);
    }

    public partial interface Shape
    {
        void Select(ref object Replace);
    }

    public class Application
    {
        private readonly List<Document> _documents = new List<Document>();

        public Application()
        {
            Documents = new Documents(this, _documents);
            Selection = new WordSelection(this);
        }

        public string Name { get { return "Microsoft Word"; } }
        public MsoLanguageID Language { get { return MsoLanguageID.msoLanguageIDEnglishUS; } }
        public Documents Documents { get; private set; }
        public Selection Selection { get; private set; }

        public Document ActiveDocument
        {
            get
            {
                if (_documents.Count == 0)
                    throw new COMException("This command is not available because no document is open.");
                return _documents[_documents.Count - 1];
            }
        }
    }

    public class Documents
    {
        private readonly Application _application;
        private readonly List<Document> _list;

        internal Documents(Application application, List<Document> list)
        {
            _application = application;
            _list = list;
        }

        public int Count { get { return _list.Count; } }

        /// <summary> A new document of the text, active, with the caret at its start </summary>
        public Document Add(string text = "")
        {
            var document = new Document(_application, text);
            _list.Add(document);
            ((WordSelection)_application.Selection).Set(new WordRange(document.Body, 0, 0), null);
            return document;
        }
    }

    /// <summary> The text of one story (the body or a shape's text frame) with its character styles </summary>
    internal class Story
    {
        internal readonly Document Document;
        internal readonly StringBuilder Text = new StringBuilder();
        internal readonly List<Style> Styles = new List<Style>();
        /// <summary> Every range over the story; each follows the story's edits </summary>
        internal readonly List<WordRange> Ranges = new List<WordRange>();

        internal Story(Document document, string text)
        {
            Document = document;
            document.Stories.Add(this);
            Replace(0, 0, text ?? "", null);
        }

        internal void Replace(int start, int end, string text, WordRange self)
        {
            Text.Remove(start, end - start).Insert(start, text);
            Styles.RemoveRange(start, end - start);
            Styles.InsertRange(start, Enumerable.Repeat(Document.Styles.DefaultParagraphFont, text.Length));
            foreach (WordRange range in Ranges.Where(r => r != self))
            {
                bool collapsed = range.Start == range.End;
                range.Set(Move(range.Start, true, start, end, text.Length), Move(range.End, collapsed, start, end, text.Length));
            }
        }

        private static int Move(int position, bool isStart, int start, int end, int length)
        {
            if (position > end || (position == end && (end > start || isStart)))
                return position + length - (end - start);
            if (position > start)
                return isStart ? start : start + length;
            return position;
        }
    }

    public class Document
    {
        internal readonly Story Body;
        internal readonly List<Story> Stories = new List<Story>();
        internal readonly List<Bookmark> BookmarkList = new List<Bookmark>();
        internal readonly List<Shape> ShapeList = new List<Shape>();

        internal Document(Application application, string text)
        {
            Application = application;
            Styles = new Styles(this);
            Body = new Story(this, text);
        }

        public Application Application { get; private set; }
        public Styles Styles { get; private set; }
        public Range Content { get { return new WordRange(Body, 0, Body.Text.Length); } }
        public Bookmarks Bookmarks { get { return new Bookmarks(this, null); } }

        /// <summary>
        /// Adds a shape to the body (as Word's Shapes.AddTextbox, AddCanvas and Range.Group do):
        /// with text, a text box or other text shape; with items, a group or canvas of the given
        /// shapes, which then belong to it and no longer to the body.
        /// </summary>
        public Shape AddShape(MsoShapeType type, string text, params Shape[] items)
        {
            foreach (Shape item in items)
                ShapeList.Remove(item);
            var shape = new WordShape(this, type, text, items);
            ShapeList.Add(shape);
            return shape;
        }
    }

    /// <summary> A span of a story; Word's ranges, bookmarks and the selection are ranges </summary>
    internal class WordRange : Range
    {
        internal readonly Story Story;
        private int _start;
        private int _end;

        internal WordRange(Story story, int start, int end)
        {
            Story = story;
            Set(start, end);
            story.Ranges.Add(this);
        }

        internal void Set(int start, int end)
        {
            _start = Math.Max(0, Math.Min(start, Story.Text.Length));
            _end = Math.Max(_start, Math.Min(end, Story.Text.Length));
        }

        public int Start { get { return _start; } }
        public int End { get { return _end; } }
        public Range Duplicate { get { return new WordRange(Story, _start, _end); } }
        public Application Application { get { return Story.Document.Application; } }
        public Document Document { get { return Story.Document; } }
        public Bookmarks Bookmarks { get { return new Bookmarks(Story.Document, this); } }

        public string Text
        {
            get { return Story.Text.ToString(_start, _end - _start); }
            set
            {
                Story.Replace(_start, _end, value ?? "", this);
                _end = _start + (value ?? "").Length;
            }
        }

        /// <summary> Shapes anchored in a range of the body: all of the body's shapes (they are anchored at its end) </summary>
        public ShapeRange ShapeRange
        {
            get { return new WordShapeRange(Story == Story.Document.Body && _end == Story.Text.Length ? Story.Document.ShapeList : new List<Shape>()); }
        }

        public int MoveStart(ref object Unit, ref object Count)
        {
            int old = _start;
            Set(_start + (int)Count, Math.Max(_end, _start + (int)Count));
            return _start - old;
        }

        public void SetRange(int Start, int End) { Set(Start, End); }

        public void Select() { ((WordSelection)Application.Selection).Set(Duplicate, null); }

        public object Style
        {
            get { return _start < Story.Styles.Count ? Story.Styles[_start] : Story.Document.Styles.DefaultParagraphFont; }
            set
            {
                Style style = value as Style ?? Story.Document.Styles[value];
                for (int i = _start; i < _end; i++)
                    Story.Styles[i] = style;
            }
        }
    }

    internal class WordSelection : Selection
    {
        private readonly Application _application;
        private WordRange _range;
        private List<Shape> _shapes = new List<Shape>();

        internal WordSelection(Application application) { _application = application; }

        internal void Set(Range range, Shape shape)
        {
            _range = (WordRange)range;
            _shapes = shape == null ? new List<Shape>() : new List<Shape> { shape };
        }

        public Range Range { get { return _range.Duplicate; } }
        public ShapeRange ShapeRange { get { return new WordShapeRange(_shapes); } }
        public void SetRange(int Start, int End) { _range.SetRange(Start, End); }
        public Paragraphs Paragraphs { get { return new Paragraphs(_range.Text.Count(c => c == '\r') + 1); } }
        public void ClearCharacterStyle() { _range.Style = _range.Document.Styles.DefaultParagraphFont; }

        /// <summary> Types over the selection and leaves the caret after the text </summary>
        public void TypeText(string Text)
        {
            _range.Text = Text;
            _range.SetRange(_range.End, _range.End);
        }
    }

    public class Paragraphs
    {
        internal Paragraphs(int count) { Count = count; }
        public int Count { get; private set; }
    }

    internal class WordShape : Shape
    {
        private readonly Document _document;
        private readonly Story _story;
        private readonly Shape[] _items;

        internal WordShape(Document document, MsoShapeType type, string text, Shape[] items)
        {
            _document = document;
            Type = type;
            _story = text == null ? null : new Story(document, text);
            _items = items;
        }

        public MsoShapeType Type { get; private set; }
        public GroupShapes GroupItems { get { return Type == MsoShapeType.msoGroup ? new WordShapes(_items) : throw new COMException("This member can only be accessed for a group."); } }
        public CanvasShapes CanvasItems { get { return Type == MsoShapeType.msoCanvas ? new WordShapes(_items) : throw new COMException("This member can only be accessed for a canvas."); } }
        /// <summary> Only a shape made with text has a text frame (not a group, a canvas, a chart or an OLE object) </summary>
        public TextFrame TextFrame { get { return _story != null ? new WordTextFrame(new WordRange(_story, 0, _story.Text.Length)) : throw new COMException("This object does not support attached text."); } }

        public void Select(ref object Replace) { ((WordSelection)_document.Application.Selection).Set(new WordRange(_document.Body, 0, 0), this); }
    }

    internal class WordTextFrame : TextFrame
    {
        internal WordTextFrame(Range range) { TextRange = range; }
        public Range TextRange { get; private set; }
    }

    /// <summary> The items of a group or a canvas, numbered from 1 </summary>
    internal class WordShapes : GroupShapes, CanvasShapes
    {
        private readonly Shape[] _items;
        internal WordShapes(Shape[] items) { _items = items; }
        public int Count { get { return _items.Length; } }
        public Shape this[object Index] { get { return _items[(int)Index - 1]; } }
        public IEnumerator GetEnumerator() { return _items.GetEnumerator(); }
    }

    internal class WordShapeRange : ShapeRange
    {
        private readonly Shape[] _shapes;
        internal WordShapeRange(IEnumerable<Shape> shapes) { _shapes = shapes.ToArray(); }
        public IEnumerator GetEnumerator() { return _shapes.GetEnumerator(); }
    }

    public class Bookmark
    {
        private readonly WordRange _range;

        internal Bookmark(string name, WordRange range)
        {
            Name = name;
            _range = range;
        }

        public string Name { get; private set; }
        public Range Range { get { return _range.Duplicate; } }
        internal WordRange Span { get { return _range; } }

        public void Delete()
        {
            _range.Document.BookmarkList.Remove(this);
            _range.Story.Ranges.Remove(_range);
        }
    }

    /// <summary> The bookmarks of a document, or those that overlap a range </summary>
    public class Bookmarks : IEnumerable
    {
        private readonly Document _document;
        private readonly WordRange _within;

        internal Bookmarks(Document document, WordRange within)
        {
            _document = document;
            _within = within;
        }

        private IEnumerable<Bookmark> List
        {
            get
            {
                return _document.BookmarkList.Where(b => _within == null || (b.Span.Story == _within.Story
                    && b.Span.Start <= _within.End && b.Span.End >= _within.Start && (b.Span.Start < _within.End || _within.Start == _within.End)));
            }
        }

        /// <summary> Word's rule for names: a letter first, then letters, digits and underscores; a missing range means the selection </summary>
        public Bookmark Add(string Name, ref object Range)
        {
            if (string.IsNullOrEmpty(Name) || !char.IsLetter(Name[0]) || !Name.All(c => char.IsLetterOrDigit(c) || c == '_'))
                throw new COMException("Bad bookmark name.");
            WordRange range = (WordRange)((Range as Range) ?? _document.Application.Selection.Range).Duplicate;
            _document.BookmarkList.RemoveAll(b => b.Name == Name);
            var bookmark = new Bookmark(Name, range);
            _document.BookmarkList.Add(bookmark);
            return bookmark;
        }

        /// <summary> By index over the live collection, as Word's: deleting while enumerating skips the next one </summary>
        public IEnumerator GetEnumerator()
        {
            for (int i = 0; i < List.Count(); i++)
                yield return List.ElementAt(i);
        }
    }

    public class Style
    {
        private readonly Document _document;

        internal Style(Document document, string name)
        {
            _document = document;
            NameLocal = name;
            Font = new Font();
        }

        public string NameLocal { get; private set; }
        public Font Font { get; private set; }

        /// <summary> Text in a deleted character style goes back to the default paragraph font </summary>
        public void Delete()
        {
            _document.Styles.List.Remove(this);
            foreach (Story story in _document.Stories)
                for (int i = 0; i < story.Styles.Count; i++)
                    if (story.Styles[i] == this)
                        story.Styles[i] = _document.Styles.DefaultParagraphFont;
        }
    }

    public class Font
    {
        public WdColor Color { get; set; }
    }

    public class Styles : IEnumerable
    {
        private readonly Document _document;
        internal readonly List<Style> List = new List<Style>();

        internal Styles(Document document)
        {
            _document = document;
            DefaultParagraphFont = new Style(document, "Default Paragraph Font");
            List.Add(DefaultParagraphFont);
        }

        internal Style DefaultParagraphFont { get; private set; }

        /// <summary> By name or WdBuiltinStyle </summary>
        public Style this[object Index]
        {
            get
            {
                if (Index is WdBuiltinStyle)
                    return DefaultParagraphFont;
                return List.FirstOrDefault(s => s.NameLocal == (string)Index) ?? throw new COMException("The requested member of the collection does not exist.");
            }
        }

        public Style Add(string Name, ref object Type)
        {
            if (List.Any(s => s.NameLocal == Name))
                throw new COMException("This style name already exists.");
            var style = new Style(_document, Name);
            List.Add(style);
            return style;
        }

        public IEnumerator GetEnumerator() { return List.ToArray().GetEnumerator(); }
    }
}
