/*
 * Holds indexer options: case sensitivity and the splitting settings, which are the only part
 * Serialize writes out.
 */
#region usings
using System;

#endregion

namespace Calvimex.Terminology.Settings
{
	/// <summary>
	/// IndexerSettings class.
	/// </summary>
	[Serializable]
	public partial class IndexerSettings : IIndexerSettings 
	{
        #region Members

        private bool _caseSensitive;
        /// <summary>
        /// Created in the initializer so that the constructor's ResetToDefault has an object to
        /// reset.
        /// </summary>
        private ISplittingSettings _splittingSettings = new SplittingSettings();

        #endregion


        #region Construction

        /// <summary>
        /// Standard constructor.
        /// </summary>
        public IndexerSettings()
		{
            ResetToDefault();
		}

        #endregion

        #region IIndexerSettings Members

        public ISplittingSettings SplittingSettings
        {
            get { return _splittingSettings; }
            set { _splittingSettings = value; }
        }

        public bool CaseSensitive
        {
            set { _caseSensitive = value; }
            get { return _caseSensitive; }
        }

        #endregion

        #region ISettings Members

        public virtual void ResetToDefault()
        {
            // Resets the existing splitting object in place rather than creating a new one, so a
            // SplittingSettings instance assigned from outside is reset as well.
            _splittingSettings.ResetToDefault();
        }

        public string Serialize()
        {
            return SplittingSettings.Serialize();
        }

		#endregion
    }
}
