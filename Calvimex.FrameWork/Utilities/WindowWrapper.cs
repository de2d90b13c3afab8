using System;
using System.Windows.Forms;

namespace Calvimex.FrameWork.Utilities
{
    /// <summary>
    /// Hands a host's window handle to Windows Forms as the owner of a dialog.
    /// </summary>
    public class WindowWrapper : IWin32Window
    {
        private IntPtr _hwnd;

        public WindowWrapper(int hwnd)
        {
            _hwnd = new IntPtr(hwnd);
        }

        public IntPtr Handle
        {
            get { return _hwnd; }
        }
    }
}
