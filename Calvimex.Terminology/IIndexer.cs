/*
 * Contract for the indexer. Indicate builds an IIndex from a source object, and Save writes an
 * index to a data source in a given order. Five events expose the add, save and splitting steps to
 * handlers that return bool.
 */
using Calvimex.Terminology.DataTypes;
using Calvimex.Terminology.Settings;

namespace Calvimex.Terminology
{
    public interface IIndexer
    {
        IIndexerSettings Settings { get; set; }
        IIndex Indicate(object source);
        void Save(IDataSource database, IIndex index, OrderType sort);
        event IndexerEventHandler PreAddIndex;
        event IndexerEventHandler PostAddIndex;
        event IndexerEventHandler PreSaveIndex;
        event IndexerEventHandler PostSaveIndex;
        event SplittingEventHandler SplittingString;
    }

    public delegate bool IndexerEventHandler(object sender, IndexerEventArgs e);
    public delegate bool SplittingEventHandler(object sender, SplittingEventArgs e);
}
