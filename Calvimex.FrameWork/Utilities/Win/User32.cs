/*
 * Declares the message numbers and user32.dll calls a window uses to join the clipboard viewer
 * chain, pass chain messages on with SendMessage and leave again.
 */
using System;
using System.Runtime.InteropServices;

namespace Calvimex.FrameWork.Utilities.Win
{
    /// <summary>
    /// The user32.dll calls of the clipboard viewer chain.
    /// </summary>
    public static class User32
    {
        public enum Msgs
        {
            WM_KEYDOWN = 0x0100,
            WM_KEYUP = 0x0101,
            WM_LBUTTONDOWN = 0x0201,
            /// <summary>
            /// A viewer gets WM_DRAWCLIPBOARD when the clipboard content changes and
            /// WM_CHANGECBCHAIN when a window leaves the chain.
            /// </summary>
            WM_DRAWCLIPBOARD = 0x0308,
            WM_CHANGECBCHAIN = 0x030D
        }

        [DllImport("user32.dll")]
        public static extern IntPtr SetClipboardViewer(IntPtr hWndNewViewer);

        [DllImport("user32.dll")]
        public static extern bool ChangeClipboardChain(IntPtr hWndRemove, IntPtr hWndNewNext);

        [DllImport("user32.dll")]
        public static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);
    }
}
