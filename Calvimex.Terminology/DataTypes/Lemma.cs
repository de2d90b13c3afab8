/*
 * Holds one base form of a word: its text, word type, preferred form, kind and synonyms.
 */
using System;
using System.Collections.Generic;

namespace Calvimex.Terminology.DataTypes {
    /// <summary>
    /// A base form of a word.
    /// </summary>
    public class Lemma : MarshalByRefObject, ILemma {

        /// <summary>
        /// There is no setter, so callers add synonyms to this one list.
        /// </summary>
        private IList<string> _synonyms = new List<string>();

        public string Text { get; set; }

        public WordType WordType { get; set; }

        public string Prefered { get; set; }

        public string KindOfWord { get; set; }

        public IList<string> Synonyms {
            get { return _synonyms; }
        }
    }
}
