/*
 * Holds checker options: splitting settings, a minimum word length that defaults to 2, and case
 * sensitivity. The constructor calls the virtual ResetToDefault, so a subclass override runs
 * before that subclass's own constructor body.
 */
#region usings
using System;

#endregion

namespace Calvimex.Terminology.Settings
{
	/// <summary>
	/// CheckerSettings class.
	/// </summary>
	[Serializable]
	public partial class CheckerSettings : ICheckerSettings
	{
        #region Members

        private ISplittingSettings _splittingSettings;
        private bool _caseSensitive;
        private int _minWordLength = 2;

        #endregion

        #region construction

        /// <summary>
		/// Standard constructor .
		/// </summary>
		public CheckerSettings()
		{
            ResetToDefault();
		}
        
        #endregion

        #region ICheckerSettings Members

        public ISplittingSettings SplittingSettings
        {
            get { return _splittingSettings; }
            set { _splittingSettings = value; }
        }

        public int MinWordLength
        {
            get { return _minWordLength; }
            set { _minWordLength = value; }
        }

        public bool CaseSensitive
        {
            set { _caseSensitive = value; }
            get { return _caseSensitive; }
        }
        #endregion

        #region ISettings Members

        /// <summary>
        /// Only the splitting settings are replaced with a fresh object; CaseSensitive and
        /// MinWordLength keep their current values.
        /// </summary>
        public virtual void ResetToDefault()
        {
            _splittingSettings = new SplittingSettings();
        }
        /// <summary>
        /// Only the splitting settings are written; case sensitivity and minimum word length are
        /// not part of the output.
        /// </summary>
        public string Serialize()
        {
            return SplittingSettings.Serialize();
        }
        #endregion
    }
}
