using System;
using System.Collections;
using System.Collections.Generic;

namespace Calvimex.Terminology.DataTypes {
    /// <summary>
    /// The occurrences of one word in an index; its type, comment, lemmas and alternatives are
    /// those of the first occurrence.
    /// </summary>
    public class IndexEntry : MarshalByRefObject, IIndexEntry {

        private IList<IWord> _words = new List<IWord>();

        public string Key { get; set; }

        public WordType Type { get; set; }

        public string Comment { get; set; }

        public CollectionBase Lemmas {
            get { return FirstWord.Lemmas; }
        }

        public IList<IWord> Words {
            get { return _words; }
            set { _words = value; }
        }

        public CollectionBase Alternatives {
            get { return FirstWord.Alternatives; }
        }

        /// <summary> One for each occurrence </summary>
        public int Appearance {
            get { return _words.Count; }
        }

        /// <summary> A word of the entry's key, type and comment, with its alternatives </summary>
        public IWord ToWord() {
            Word word = new Word { Text = Key, Type = Type, Comment = Comment, Source = FirstWord.Source, Data = FirstWord.Data };
            foreach (IWord alternative in Alternatives) {
                word.AddAlternative(alternative);
            }
            return word;
        }

        private IWord FirstWord {
            get { return _words[0]; }
        }
    }
}
