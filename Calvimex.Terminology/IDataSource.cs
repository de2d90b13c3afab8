/*
 * Contract for a word store. Data holds words keyed by string, and Settings describes the source.
 * Create, Read and Write act on it, and Write can also take a whole index or a single entry.
 */
using System.Collections.Generic;
using Calvimex.Terminology.DataTypes;
using Calvimex.Terminology.Settings;

namespace Calvimex.Terminology
{
    public interface IDataSource
    {
        Dictionary<string, IWord> Data { get; set; }
        IDataSourceSettings Settings { get; set; }
        void Create();
        void Read();
        void Write();
        void Write(IIndex idx);
        void Write(IIndexEntry entry);

    }
}
