using Calvimex.Terminology.DataTypes;

namespace Calvimex.Terminology.Client
{
    /// <summary>
    /// What a client (an editor) does for the term application on its own text.
    /// </summary>
    public interface IClientExtensions
    {
        /// <summary> Selects the next occurrence of the word </summary>
        FindReplaceResult Find(IWord word);

        /// <summary> Replaces the selected occurrence and finds the next one </summary>
        FindReplaceResult Replace(IWord word, IWord replaceWord);

        /// <summary> Replaces every occurrence; Matches counts them </summary>
        FindReplaceResult ReplaceAll(IWord word, IWord replaceWord);
    }
}
