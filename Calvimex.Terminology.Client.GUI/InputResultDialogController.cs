using System;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Calvimex.Terminology.Settings;

namespace Calvimex.Terminology.Client.GUI
{
    /// <summary>
    /// Live check while typing: gathers the word being typed from the keys it is given and lists
    /// the checker's words that start with it in an InputResultDialog near the client's window.
    /// </summary>
    public class InputResultDialogController
    {
        #region Private Members

        private IChecker _checker;
        private IIndexerSettings _settings;
        private StringBuilder _word = new StringBuilder();
        private InputResultDialog _dialog;

        #endregion

        public InputResultDialogController(IChecker checker, IIndexerSettings settings)
        {
            _checker = checker;
            _settings = settings;
        }

        /// <summary>
        /// A separator of the settings ends the word, backspace takes back its last character, any
        /// other character extends it. The dialog is hidden when no stored word starts with it.
        /// </summary>
        public void Check(char c, IntPtr clientWindow)
        {
            if (_settings.SplittingSettings.Separators.Contains(c))
                _word.Length = 0;
            else if (c == '\b')
                _word.Length = Math.Max(0, _word.Length - 1);
            else
                _word.Append(c);

            var words = _word.Length == 0 ? null : _checker.GetByWordStartWith(_word.ToString()).ToList();
            if (words == null || words.Count == 0)
            {
                if (_dialog != null)
                    _dialog.Hide();
                return;
            }

            if (_dialog == null)
                _dialog = new InputResultDialog();
            _dialog.ChangeDataSource(words, _word.ToString());
            _dialog.Location = GetPosition(clientWindow);
            if (!_dialog.Visible)
                _dialog.Show();
        }

        /// <summary>
        /// Below the client's window when it is a window of this process, else beside the cursor.
        /// </summary>
        private static Point GetPosition(IntPtr clientWindow)
        {
            Control client = clientWindow == IntPtr.Zero ? null : Control.FromHandle(clientWindow);
            if (client == null)
                return Cursor.Position + new Size(16, 16);
            return client.PointToScreen(new Point(0, client.Height));
        }
    }
}
