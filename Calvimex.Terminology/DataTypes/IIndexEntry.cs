using System;
using System.Collections;
using System.Collections.Generic;

namespace Calvimex.Terminology.DataTypes {

    /// <summary>
    /// Representation of each the index entries.
    /// </summary>
    public interface IIndexEntry  {

        /// <summary> The key </summary>
        string Key { get; set; }

        /// <summary> The type (Term, StopWord, Dont, Abbreviation) </summary>
        WordType Type { get; set; }

        /// <summary> A comment </summary>
        string Comment { get; set; }

        /// <summary> List of lemmas </summary>
        CollectionBase Lemmas { get; }

        /// <summary> List of words </summary>
        IList<IWord> Words { get; set; }

        /// <summary> List of Alternatives </summary>
        CollectionBase Alternatives { get; }
        
        /// <summary> Number of apprearances for the term </summary>
        int Appearance { get; }

        /// <summary>Convert an entry to a word (uses for Alternatives and such</summary>
        IWord ToWord();
    }
}
