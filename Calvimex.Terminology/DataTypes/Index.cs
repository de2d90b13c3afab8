using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Calvimex.Terminology.DataTypes {
    /// <summary>
    /// Index entries by word text, in the order they were first found.
    /// </summary>
    public class Index : MarshalByRefObject, IIndex {

        private List<IIndexEntry> _entries = new List<IIndexEntry>();
        private Dictionary<string, IIndexEntry> _entriesByKey = new Dictionary<string, IIndexEntry>();

        /// <summary> Adds the word to the entry of its text, or to a new entry </summary>
        public void Add(IWord word) {
            IIndexEntry entry;
            if (!_entriesByKey.TryGetValue(word.Text, out entry)) {
                entry = new IndexEntry { Key = word.Text, Type = word.Type, Comment = word.Comment };
                _entriesByKey.Add(word.Text, entry);
                _entries.Add(entry);
            }
            entry.Words.Add(word);
        }

        public IEnumerable<IIndexEntry> Entries {
            get { return _entries; }
        }

        public IIndexEntry[] ToArray() {
            return _entries.ToArray();
        }

        /// <summary> The entries of the given type </summary>
        public CollectionBase Filter(WordType type) {
            DataCollection result = new DataCollection();
            foreach (IIndexEntry entry in _entries.Where(e => e.Type == type)) {
                result.Add(entry);
            }
            return result;
        }

        public int Appearance(string word) {
            IIndexEntry entry;
            return _entriesByKey.TryGetValue(word, out entry) ? entry.Appearance : 0;
        }
    }
}
