/*
 * Treats two elements as equal when their Value strings match, which is all descendant text
 * joined, so names and attributes are ignored; the hash comes from that value.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using Calvimex.Terminology.Settings;

namespace Calvimex.Terminology.Database.UniTermExtension
{
    public class XElementComparer : IEqualityComparer<XElement>    {
        #region IEqualityComparer<XElement> Members

        public bool Equals(XElement x, XElement y)
        {
            return x.Value == y.Value;
        }

        public int GetHashCode(XElement obj)
        {
            return obj.Value.GetHashCode();
        }
        #endregion
    }
}
