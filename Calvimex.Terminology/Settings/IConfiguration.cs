/*
 * Groups the checker and indexer settings under one serializable settings object.
 */
namespace Calvimex.Terminology.Settings
{
    public interface IConfiguration : ISettings
    {
        ICheckerSettings CheckerSettings { get; set; }
        IIndexerSettings IndexerSettings { get; set; }
    }
}
