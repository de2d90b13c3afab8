using System;
using System.Collections.Generic;

namespace Calvimex.Terminology.DataTypes {
    /// <summary>
    /// Orders index entries by the key of Sort (Alpha or Length), descending when
    /// Sort holds Descendant.
    /// </summary>
    public class IndexEntryComparer : IComparer<IIndexEntry> {

        public OrderType Sort { get; set; }

        public int Compare(IIndexEntry x, IIndexEntry y) {
            int result = 0;
            if ((Sort & OrderType.Alpha) != 0) {
                result = string.Compare(x.Key, y.Key, StringComparison.CurrentCulture);
            }
            else if ((Sort & OrderType.Length) != 0) {
                result = x.Key.Length.CompareTo(y.Key.Length);
            }
            return (Sort & OrderType.Descendant) != 0 ? -result : result;
        }
    }
}
