/*
 * Shows a list box whose rows can draw an image from an ImageList in front of their text.
 * ImageListBoxItem pairs a text with an image index, where -1 means no image. ImageListBox turns
 * on owner drawing in its constructor. OnDrawItem then casts each row's item to ImageListBoxItem,
 * draws the image at the row's left edge and moves the text right by the image width. Rows whose
 * item is not an ImageListBoxItem fall into the catch and are drawn by their ToString text.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Calvimex.FrameWork.GUI.Controls
{
    #region class ImageListBoxItem

    public class ImageListBoxItem
    {
        string _myText;
        /// <summary>
        /// A value of -1 means the row has no image; the one-argument constructor sets it.
        /// </summary>
        int _myImageIndex;

        public string Text
        {
            get { return _myText; } set { _myText = value; }
        }

        public int ImageIndex
        {
            get { return _myImageIndex; } set { _myImageIndex = value; }
        }

        public ImageListBoxItem(string text, int index)
        {
            _myText = text;
            _myImageIndex = index;
        }

        public ImageListBoxItem(string text) : this(text, -1)
        {
        }

        public ImageListBoxItem() : this("")
        {
        }

        public override string ToString()
        {
            return _myText;
        }
    }

    #endregion

    #region class ImageListBox

    [
        System.Drawing.ToolboxBitmap(typeof(System.Windows.Forms.ListBox))
    ]
    public class ImageListBox : ListBox
    {
        ImageList _imageList;

        public ImageList ImageList
        {
            get { return _imageList; } set { _imageList = value; }
        }

        public ImageListBox() : base()
        {
            // OwnerDrawFixed makes the base list box call OnDrawItem for every row at one fixed
            // height, so the override below paints each item.
            DrawMode = DrawMode.OwnerDrawFixed;
        }

        protected override void OnDrawItem(System.Windows.Forms.DrawItemEventArgs e)
        {
            e.DrawBackground();
            e.DrawFocusRectangle();
            var bounds = e.Bounds;
            // With no ImageList set, only the background and focus rectangle are painted and the
            // row shows no text.
            if(_imageList != null)
            {
                var size = _imageList.ImageSize;
                // One brush for the row, released when the row is drawn.
                using var brush = new SolidBrush(e.ForeColor);
                try
                {
                    // The cast throws for items that are not ImageListBoxItem, and the indexer
                    // throws when e.Index is -1; the catch handles both.
                    var myItem = (ImageListBoxItem) Items[e.Index];
                    if(myItem.ImageIndex != -1)
                    {
                        ImageList.Draw(e.Graphics, bounds.Left, bounds.Top, myItem.ImageIndex);
                        // The text starts after the image; with 16x16 images it is drawn at
                        // bounds.Left + 16.
                        e.Graphics.DrawString(myItem.Text, e.Font,
                                              brush, bounds.Left + size.Width, bounds.Top);
                    }
                    else
                        e.Graphics.DrawString(myItem.Text, e.Font,
                                              brush, bounds.Left, bounds.Top);
                }
                catch
                {
                    // An index of -1 means there is no item to draw, so the control's own Text is
                    // drawn instead.
                    if(e.Index != -1)
                        e.Graphics.DrawString(Items[e.Index].ToString(), e.Font,
                                              brush, bounds.Left, bounds.Top);
                    else
                        e.Graphics.DrawString(Text, e.Font,
                                              brush, bounds.Left, bounds.Top);
                }
            }
            base.OnDrawItem(e);
        }
    }

    #endregion
}
