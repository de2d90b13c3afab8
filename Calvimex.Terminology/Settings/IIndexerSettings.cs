/*
 * Indexer options: word splitting rules and case sensitivity.
 */
namespace Calvimex.Terminology.Settings
{
    public interface IIndexerSettings : ISettings
    {

        ISplittingSettings SplittingSettings { get; set; }
        bool CaseSensitive { get; set; }
    }
}
