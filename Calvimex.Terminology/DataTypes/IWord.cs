using System;
using System.Collections;

namespace Calvimex.Terminology.DataTypes {
    /// <summary>
    /// A word taken from a document, with Source referring back to it. Lemmas and Alternatives have
    /// no setters; add to them only through the AddLemma and AddAlternative overloads, which accept
    /// plain text or a full object.
    /// </summary>
    public interface IWord {

        /// <summary> The word </summary>
        string Text { get; set; }

        /// <summary> the reference to the document </summary>
        string Source { get; set; }

        /// <summary> Any comment </summary>
        string Comment { get; set; }

        /// <summary> The lemmas </summary>
        CollectionBase Lemmas { get; }

        /// <summary> The type of word (Term, Dont, StopWord, Abbreviation ..) </summary>
        WordType Type { get; set; }

        /// <summary> Optional data to attach to lemma</summary>
        object Data { get; set; }

        /// <summary> Add a lemma to the list of lemmas </summary>
        void AddLemma(string lemma);

        /// <summary> Add a lemma to the list of lemmas </summary>
        void AddLemma(ILemma lemma);

        /// <summary> Add an alternative spelling to the lemma </summary>
        void AddAlternative(string alternative);

        /// <summary> Add an alternative spelling to the lemma </summary>
        void AddAlternative(IWord alternative);

        /// <summary> Retrieve the list of alternative spellings </summary>
        CollectionBase Alternatives { get;}
    }
}
