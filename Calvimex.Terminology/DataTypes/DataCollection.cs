using System;
using System.Collections;

namespace Calvimex.Terminology.DataTypes {
    /// <summary>
    /// The CollectionBase that words, lemmas and index entries hand out.
    /// </summary>
    [Serializable]
    public class DataCollection : CollectionBase {

        /// <summary> Adds an item and returns its position </summary>
        public int Add(object item) {
            return List.Add(item);
        }
    }
}
