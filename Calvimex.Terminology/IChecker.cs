/*
 * Declares the checker contract. It keeps a dictionary of words keyed by string and offers lookups
 * by key, word type or prefix. Its data lifecycle calls take data-source settings. Its handlers
 * have the same signatures as the indexer's IndexerEventHandler and SplittingEventHandler
 * delegates, so they can be attached to its events.
 */
using System.Collections.Generic;
using Calvimex.Terminology.DataTypes;
using Calvimex.Terminology.Settings;

namespace Calvimex.Terminology
{
    public interface IChecker
    {
        #region properties
        ICheckerSettings Settings { get; set; }
        Dictionary<string, IWord> Data { get; }
        IWord GetByKey(string word);
        IDataSource CurrentDataSource { get; set; }
        IEnumerable<IWord> GetByWordType(WordType type);
        IEnumerable<IWord> GetByWordStartWith(string wordPrefix);
        IEnumerable<IWord> GetByWordStartWith(IEnumerable<IIndexEntry> entries);
        IEnumerable<IWord> GetByWordStartWith(IIndexEntry entry);

        /// <summary>
        /// Its Resolve method is what turns an IDataSourceSettings into an IDataSource.
        /// </summary>
        IDataSourceFactory DataSourceFactory { get; set; } 
        #endregion
        #region methods
        void CreateData(IDataSourceSettings setting);
        void ClearData(IDataSourceSettings setting);
        void ReadData(IDataSourceSettings setting);
        void WriteData(IDataSourceSettings setting);
        #endregion
        #region events implementation
        /// <summary>
        /// The overloads that take an IWord receive the word directly instead of inside an
        /// IndexerEventArgs.
        /// </summary>
        bool CheckRead(object sender, IndexerEventArgs e);
        bool CheckRead(IWord word);
        bool PrepareSplitString(object sender, SplittingEventArgs e);
        bool CheckWrite(object sender, IndexerEventArgs e);
        bool CheckWrite(IWord word);
        #endregion
    }
}
