using System.Collections.Generic;

namespace Calvimex.Terminology.DataTypes {
    /// <summary>
    /// A base form of a word, with its preferred spelling and synonyms. Synonyms has no setter, so
    /// callers fill the list the lemma already provides.
    /// </summary>
    public interface ILemma  {

        /// <summary> The word as it described in the original text</summary>
        string Text { get; set; }

        /// <summary> The type </summary>
        WordType WordType { get; set; }

        /// <summary> The preferred representation for the word </summary>
        string Prefered { get; set; }

        /// <summary> The kind of word that this lemma applies to. 
        /// Useful for connecting the lemmas to specific kind of word types (prefix's,
        /// numbers ect)
        /// </summary>
        string KindOfWord { get; set; }

        ///<summary>List of strings that are synonyms for this lemma</summary>
        IList<string> Synonyms { get; }        
    }
}
