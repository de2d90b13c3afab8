/*
 * Event data for SplittingEventHandler. It holds the string about to be split and lets a handler
 * replace it or cancel the split. It also records whether the string was replaced.
 */
using System;

namespace Calvimex.Terminology
{
    public class SplittingEventArgs : EventArgs
    {
        #region Private Fields

        private bool _cancelEvent;
        private bool _stringToSplitChanged;
        /// <summary>
        /// The constructor overwrites this default, so passing null leaves StringToSplit null.
        /// </summary>
        private string _stringToSplit = string.Empty;

        #endregion
        #region Public Constructors

        /// <summary>
        /// Construction does not count as a change, so StringToSplitChanged starts false.
        /// </summary>
        public SplittingEventArgs(string stringToSplit)
        {
            _stringToSplit = stringToSplit;
        }

        #endregion
        #region Public Properties
        public string StringToSplit
        {
            get { return _stringToSplit; }
            set
            {
                // Compares by string value, so setting the same text again does not set the flag.
                // Once set, the flag is never cleared, even if the original text is restored.
                if (_stringToSplit != value)
                {
                    _stringToSplitChanged = true;
                }
                _stringToSplit = value;
            }
        }

        public bool StringToSplitChanged
        {
            get { return _stringToSplitChanged; }
        }

        public bool CancelEvent
        {
            get { return _cancelEvent; }
            set { _cancelEvent = value; }
        }

        #endregion
    }
}
