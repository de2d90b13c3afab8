/*
 * Event data for IndexerEventHandler. It carries the word being processed, a settable cancel flag
 * and a result list that handlers can add to.
 */
using System;
using System.Collections.Generic;
using Calvimex.Terminology.DataTypes;

namespace Calvimex.Terminology
{
    public class IndexerEventArgs : EventArgs
    {
        private IWord _word;
        private bool _cancelEvent;
        /// <summary>
        /// Created with the instance and never replaced, so Results never returns null and every
        /// handler sees the same list.
        /// </summary>
        private IList<IWord> _resultWords = new List<IWord>();
        #region public

        public bool CancelEvent
        {
            get { return _cancelEvent; }
            set { _cancelEvent = value; }
        }

        public IWord Word
        {
            get { return _word; }
            set { _word = value; }
        }

        public IList<IWord> Results
        {
            get { return _resultWords; }
        } 

        /// <summary>
        /// CancelEvent starts false, and the word can still be replaced later through Word.
        /// </summary>
        public IndexerEventArgs(IWord entry)
        {
            _word = entry;
        }
        #endregion
    }
}
