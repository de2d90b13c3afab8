namespace Calvimex.FrameWork.FrameMaker
{
    /// <summary>
    /// One text item of a FrameMaker document: its offset, its item type (see eFMTextItemType)
    /// and its text.
    /// </summary>
    public interface ITextItem
    {
        int Offset { get; set; }
        int DataType { get; set; }
        string Data { get; set; }
    }
}
