using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace Calvimex.Terminology.Client.ClipboardListener
{
    /// <summary>
    /// The dialog's text box. Mono's RichTextBox keeps SelectionBackColor without colouring the text;
    /// under Mono this colours the selected text through Mono's own text document (the call that
    /// its SelectionColor makes), and reads the colour of the selection's first character back.
    /// </summary>
    public class MarkingRichTextBox : RichTextBox
    {
        private static readonly FieldInfo _document = typeof(TextBoxBase).GetField("document", BindingFlags.NonPublic | BindingFlags.Instance);

        public new Color SelectionBackColor
        {
            get
            {
                if (_document == null)
                    return base.SelectionBackColor;
                object[] args = Locate(SelectionStart);
                return (Color)args[2].GetType().GetProperty("BackColor", BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(args[2], null);
            }
            set
            {
                base.SelectionBackColor = value;
                if (_document == null)
                    return;
                object document = _document.GetValue(this);
                object[] start = Locate(SelectionStart), end = Locate(SelectionStart + SelectionLength);
                MethodInfo format = document.GetType().GetMethod("FormatText", BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);
                object backColorOnly = Enum.Parse(format.GetParameters()[7].ParameterType, "BackColor");
                format.Invoke(document, new[] { start[1], (int)start[3] + 1, end[1], (int)end[3] + 1, null, Color.Empty, value, backColorOnly });
                Invalidate();
            }
        }

        /// <summary> Line, tag and position in the line of a character index (CharIndexToLineTag's out arguments) </summary>
        private object[] Locate(int index)
        {
            object document = _document.GetValue(this);
            var args = new object[] { index, null, null, 0 };
            document.GetType().GetMethod("CharIndexToLineTag", BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).Invoke(document, args);
            return args;
        }
    }
}
