using System;
using System.Collections;

namespace Calvimex.Terminology.DataTypes {
    /// <summary>
    /// A word of a text or of a term database.
    /// </summary>
    public class Word : MarshalByRefObject, IWord {

        private DataCollection _lemmas = new DataCollection();
        private DataCollection _alternatives = new DataCollection();

        public string Text { get; set; }

        public string Source { get; set; }

        public string Comment { get; set; }

        public CollectionBase Lemmas {
            get { return _lemmas; }
        }

        public WordType Type { get; set; }

        public object Data { get; set; }

        /// <summary> A lemma of the given text and of this word's type </summary>
        public void AddLemma(string lemma) {
            AddLemma(new Lemma { Text = lemma, WordType = Type });
        }

        public void AddLemma(ILemma lemma) {
            _lemmas.Add(lemma);
        }

        /// <summary> An alternative of the given text and of type Alternative </summary>
        public void AddAlternative(string alternative) {
            AddAlternative(new Word { Text = alternative, Type = WordType.Alternative });
        }

        public void AddAlternative(IWord alternative) {
            _alternatives.Add(alternative);
        }

        public CollectionBase Alternatives {
            get { return _alternatives; }
        }
    }
}
