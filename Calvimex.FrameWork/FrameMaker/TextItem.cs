/*
 * Holds one text entry's offset, type code and string data, marshaled by reference.
 */
using System;

namespace Calvimex.FrameWork.FrameMaker
{
    public class TextItem : MarshalByRefObject, ITextItem
    {
        public int Offset { get; set; }
        public int DataType { get; set; }
        public string Data { get; set; }
    }
}
