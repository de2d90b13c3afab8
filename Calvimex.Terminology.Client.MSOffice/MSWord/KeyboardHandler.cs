using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Calvimex.Terminology.Client.MSOffice.MSWord
{
    /// <summary>
    /// Watches the keys typed in Word's thread through a thread keyboard hook and reports return,
    /// space and punctuation keys when they are released, that is once Word has taken the character.
    /// </summary>
    public class KeyboardHandler
    {
        #region user32
        private const int WH_KEYBOARD = 2;
        private const int HC_ACTION = 0;
        private delegate IntPtr HookProc(int code, IntPtr wParam, IntPtr lParam);

        [DllImport("user32.dll")]
        private static extern IntPtr SetWindowsHookEx(int idHook, HookProc lpfn, IntPtr hMod, uint dwThreadId);
        [DllImport("user32.dll")]
        private static extern bool UnhookWindowsHookEx(IntPtr hhk);
        [DllImport("user32.dll")]
        private static extern IntPtr CallNextHookEx(IntPtr hhk, int nCode, IntPtr wParam, IntPtr lParam);
        #endregion

        #region fields
        private static KeyboardHandler _instance = null;
        /// <summary>
        /// Kept in a field so the delegate lives as long as the hook that calls it.
        /// </summary>
        private readonly HookProc _hookProc;
        private IntPtr _hook = IntPtr.Zero;
        #endregion

        private KeyboardHandler()
        {
            _hookProc = this.OnKey;
        }

        public static KeyboardHandler Instance
        {
            get
            {
                if (_instance == null)
                    _instance = new KeyboardHandler();
                return _instance;
            }
        }

        public event KeyboardEventHandler ReturnPressed;
        public event KeyboardEventHandler SpacePressed;
        public event KeyboardEventHandler PunctuationKeyPressed;

        /// <summary>
        /// Installs the hook for the current thread, or removes it.
        /// </summary>
        public bool IsActive
        {
            get { return _hook != IntPtr.Zero; }
            set
            {
                if (value && _hook == IntPtr.Zero)
                    _hook = SetWindowsHookEx(WH_KEYBOARD, _hookProc, IntPtr.Zero, (uint)AppDomain.GetCurrentThreadId());
                else if (!value && _hook != IntPtr.Zero)
                {
                    UnhookWindowsHookEx(_hook);
                    _hook = IntPtr.Zero;
                }
            }
        }

        private IntPtr OnKey(int code, IntPtr wParam, IntPtr lParam)
        {
            // Bit 31 of lParam is set while the key is released.
            if (code == HC_ACTION && (lParam.ToInt64() & 0x80000000L) != 0)
            {
                Keys key = (Keys)wParam.ToInt32();
                KeyboardEventHandler handler = null;
                if (key == Keys.Return)
                    handler = ReturnPressed;
                else if (key == Keys.Space)
                    handler = SpacePressed;
                else if (key == Keys.OemPeriod || key == Keys.Oemcomma || key == Keys.OemSemicolon || key == Keys.OemQuestion)
                    handler = PunctuationKeyPressed;
                if (handler != null)
                    handler(this, new KeyPressedEventArgs());
            }
            return CallNextHookEx(_hook, code, wParam, lParam);
        }
    }

    /// <summary>
    /// The data of a KeyboardHandler event.
    /// </summary>
    public class KeyPressedEventArgs : EventArgs
    {
    }
}
