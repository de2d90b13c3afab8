/*
 * Gathers text items in the order they are added, either built from an offset, type code and data
 * or passed in whole, and hands them out as a lazily yielded sequence.
 */
using System;
using System.Collections.Generic;

namespace Calvimex.FrameWork.FrameMaker
{
    public class TextItemCollection : MarshalByRefObject, ITextItemCollection
    {
        public string FileName { get; set; }
        public void Add(int offset, int dataType, string data)
        {
            var item = new TextItem {Offset = offset, DataType = dataType, Data = data};
            Add(item);
        }
        public void Add(ITextItem textItem)
        {
            _textItems.Add(textItem);
        }
        public IEnumerable<ITextItem> Items
        {
            // Adding items while this sequence is being enumerated makes the list's enumerator
            // throw.
            get { foreach (ITextItem item in _textItems) { yield return item; } }
        }
        private List<ITextItem> _textItems = new List<ITextItem>();
    }
}
