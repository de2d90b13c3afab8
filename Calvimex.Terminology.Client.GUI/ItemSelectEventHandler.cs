using System;
using Calvimex.Terminology.DataTypes;

namespace Calvimex.Terminology.Client.GUI
{
    /// <summary>
    /// Raised by InputResultDialog with the word the user picked from its list.
    /// </summary>
    public delegate void ItemSelectEventHandler(ItemSelectEventArgs e);

    public class ItemSelectEventArgs : EventArgs
    {
        public ItemSelectEventArgs(IWord word)
        {
            Word = word;
        }

        /// <summary> The selected word </summary>
        public IWord Word { get; private set; }
    }
}
