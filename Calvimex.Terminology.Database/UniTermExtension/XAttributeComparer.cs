/*
 * Treats two attributes as equal when their values match, whatever their names; the hash comes
 * from the value, so it agrees with Equals. A null argument throws.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace Calvimex.Terminology.Database.UniTermExtension
{
    public class XAttributeComparer : IEqualityComparer<XAttribute>
    {
        #region IEqualityComparer<XAttribute> Members

        public bool Equals(XAttribute x, XAttribute y)
        {
            return x.Value == y.Value;
        }

        public int GetHashCode(XAttribute obj)
        {
            return obj.Value.GetHashCode();
        }

        #endregion
    }
}
