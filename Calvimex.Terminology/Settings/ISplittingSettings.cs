/*
 * Rules for splitting text into words: separator characters, escape characters, and flags for
 * words that start with numbers and for control characters. It also builds a separator string for
 * use in a regex, which takes a character format.
 */
namespace Calvimex.Terminology.Settings
{
    public interface ISplittingSettings : ISettings
    {
        char[] Separators { get; set; }
        string Escapes { get; set; }

        bool IngnoreStartingWithNumbers { get; set; }
        bool RemoveControlCharacters { get; set; }

        string GetSeparatorsForRegex(string characterFormat);


    }
}
