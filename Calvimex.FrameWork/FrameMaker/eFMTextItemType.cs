namespace Calvimex.FrameWork.FrameMaker
{
    /// <summary>
    /// Item types of a FrameMaker text item; ITextItem.DataType holds one of these values.
    /// </summary>
    public static class eFMTextItemType
    {
        public const int String = 1;
        public const int Unicode = 2;
    }
}
