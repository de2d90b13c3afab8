/*
 * A find-or-replace request reaches a handler as a mode with search and replacement words, and it
 * returns a result.
 */
namespace Calvimex.Terminology.DataTypes {

    public delegate FindReplaceResult SearchEventHandler(object sender, SearchEventArgs e);

    public class SearchEventArgs : System.EventArgs {

        public SearchType SearchType { get; set; }

        public IWord SearchWord { get; set; }

        public IWord ReplaceWord { get; set; }
    }
}
