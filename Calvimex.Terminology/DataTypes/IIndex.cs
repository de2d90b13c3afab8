using System.Collections;
using System.Collections.Generic;

namespace Calvimex.Terminology.DataTypes {
    /// <summary>
    /// Container of IIndexEntries.
    /// </summary>
    public interface IIndex {

        /// <summary> Adds a specified word to the index </summary>
        void Add(IWord word);

        /// <summary> Retrieve the collections of index entries </summary>
        IEnumerable<IIndexEntry> Entries { get; }

        /// <summary> Retrieve the collections of index entries </summary>
        IIndexEntry[] ToArray();

        /// <summary>
        /// Filter the container by looking for match with specified type
        /// </summary>
        CollectionBase Filter(WordType type);
        
        /// <summary>
        /// Appearance count looked up by word text rather than through an IIndexEntry, whose own
        /// Appearance property is read-only.
        /// </summary>
        int Appearance(string word);
    }
}
