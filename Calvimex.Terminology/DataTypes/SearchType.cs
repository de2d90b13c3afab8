/*
 * Find-and-replace modes, and the result of a search: a match count with an error status.
 */
namespace Calvimex.Terminology.DataTypes {

    public enum SearchType {
        Find,
        Replace,
        ReplaceAll
    }

    /// <summary>
    /// As a MarshalByRefObject, it is passed by reference across application domains.
    /// </summary>
    public class FindReplaceResult : System.MarshalByRefObject {

        public int Matches { get; set; }

        public FindReplaceError Error { get; set; }
    }

    public enum FindReplaceError {
        Success,
        NoMatch,
        SelectionDontMatch,
        InternalError
    }
}
