/*
 * Checker options: word splitting rules, a minimum word length and case sensitivity.
 */
namespace Calvimex.Terminology.Settings
{
    public interface ICheckerSettings : ISettings
    {
        ISplittingSettings SplittingSettings { get; set; }
        int MinWordLength { get; set; }
        bool CaseSensitive { get; set; }
    }
}
