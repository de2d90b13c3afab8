/*
 * Application configuration that adds four things to the checker and indexer settings: the current
 * data source, whether to remember it, the available databases and the client settings.
 */
using System.Collections.Generic;

namespace Calvimex.Terminology.Settings
{
    public interface IAppConfiguration : IConfiguration, ISettings
    {
        bool RememberDatabaseSetting { get; set; }
        IDataSourceSettings CurrentDataSourceSetting { get; set; }
        IEnumerable<IDataSourceSettings> AvailableDataBases { get; }
        IClientSettings ClientSettings { get; set; }
    }
}
