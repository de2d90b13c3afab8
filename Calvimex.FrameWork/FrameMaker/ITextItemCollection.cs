using System.Collections.Generic;

namespace Calvimex.FrameWork.FrameMaker
{
    /// <summary>
    /// The text items of one FrameMaker document, in document order.
    /// </summary>
    public interface ITextItemCollection
    {
        string FileName { get; set; }
        void Add(int offset, int dataType, string data);
        void Add(ITextItem textItem);
        IEnumerable<ITextItem> Items { get; }
    }
}
