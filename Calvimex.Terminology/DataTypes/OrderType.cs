/*
 * Sort keys and directions as separate bits, combinable by OR.
 */
namespace Calvimex.Terminology.DataTypes {

    public enum OrderType {
        None        = 0,
        Alpha       = 1 << 0,
        Appearance  = 1 << 1,
        Length      = 1 << 4,

        /// <summary>
        /// For example, Alpha | Descendant is 9.
        /// </summary>
        Ascendant   = 1 << 2,
        Descendant  = 1 << 3,
    }
}
