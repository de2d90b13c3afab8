/*
 * Listens for clipboard changes by joining a window to the Windows clipboard viewer chain through
 * one shared instance. RegisterClipboardManager subclasses the given window handle and inserts it
 * into the chain; from then on WndProc gets WM_DRAWCLIPBOARD, reads the Unicode text into
 * LastClipboardText, raises ClipboardChanged and passes chain messages to the next viewer.
 * UnregisterClipboardManager, called with the same handle, takes the window out of the chain
 * again.
 */
using System;
using System.Security.Permissions;
using System.Windows.Forms;
using Calvimex.FrameWork.Utilities;
using Calvimex.FrameWork.Utilities.Win;

namespace Calvimex.Terminology.Client.ClipboardListener
{
    public class ClipboardManager : NativeWindow
    {
        private static ClipboardManager _instance;
        private bool _isRegistered;
        /// <summary>
        /// Handle of the viewer after this one in the chain, returned by SetClipboardViewer; chain
        /// messages are forwarded to it.
        /// </summary>
        private IntPtr _nextClipboardViewer;
        private string _lastClipboardText;

        public event EventHandler ClipboardChanged;

        public bool IsRegistered
        {
            get { return _isRegistered; }
        }

        public string LastClipboardText
        {
            get { return _lastClipboardText; }
            set { _lastClipboardText = value; }
        }

        /// <summary>
        /// Created on first access; the protected constructor keeps other code from making a second
        /// one.
        /// </summary>
        public static ClipboardManager Instance
        {
            get
            {
                if (_instance == null)
                    _instance = new ClipboardManager();
                return _instance;
            }
        }

        protected ClipboardManager()
        {
        }

        private void OnClipboardChanged()
        {
            if (ClipboardChanged != null)
                ClipboardChanged(this, new EventArgs());
        }
        
        public void RegisterClipboardManager(IntPtr handle)
        {
            if (_isRegistered)
                return;

            // AssignHandle routes the window's messages through WndProc below; the flag turns a
            // second call into a no-op.
            AssignHandle(handle);
            _nextClipboardViewer = User32.SetClipboardViewer(handle);
            _isRegistered = true;
        }

        public void UnregisterClipboardManager(IntPtr handle)
        {
            if (!_isRegistered)
                return;

            // ChangeClipboardChain takes the window out of the chain so the other viewers stay
            // linked.
            ReleaseHandle();
            User32.ChangeClipboardChain(handle, _nextClipboardViewer);
            _isRegistered = false;
        }

        private void GetClipboardData()
        {
            IDataObject iData = new DataObject();
            // On any exception the method returns without raising ClipboardChanged, keeping the
            // previous text.
            try
            {
                iData = Clipboard.GetDataObject();
            }
            catch(System.Runtime.InteropServices.ExternalException exception)
            {
                exception.ToString();
                return;
            }
            catch(Exception exception)
            {
                exception.ToString();
                return; 
            }
            // An emptied clipboard gives no data object; there is nothing to show either.
            if (iData == null)
                return;

            // Clipboard content without Unicode text yields null here, and ClipboardChanged is
            // still raised.
            _lastClipboardText = (string) iData.GetData(DataFormats.UnicodeText);
            OnClipboardChanged();
        }

        [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
        protected override void WndProc(ref Message m)
        {
            switch ((User32.Msgs) m.Msg)
            {
                // Key presses and left clicks are dropped without reaching the window's own
                // procedure.
                case User32.Msgs.WM_KEYDOWN:
                case User32.Msgs.WM_KEYUP:
                case User32.Msgs.WM_LBUTTONDOWN:
                    break;
                case User32.Msgs.WM_DRAWCLIPBOARD:
                    GetClipboardData();
                    // Each viewer passes WM_DRAWCLIPBOARD on so the rest of the chain also sees
                    // the change.
                    User32.SendMessage(_nextClipboardViewer, m.Msg, m.WParam, m.LParam);
                    break;
                case User32.Msgs.WM_CHANGECBCHAIN:
                    // WParam is the window leaving the chain and LParam its successor; if it is
                    // the next viewer this window links to the successor, otherwise the message
                    // travels on.
                    if (m.WParam == _nextClipboardViewer)
                    {
                        _nextClipboardViewer = m.LParam;
                    }
                    else
                    {
                        User32.SendMessage(_nextClipboardViewer, m.Msg, m.WParam, m.LParam);
                    }
                    break;
                default:
                    base.WndProc(ref m);
                    break;
            }

        }
    }
}
