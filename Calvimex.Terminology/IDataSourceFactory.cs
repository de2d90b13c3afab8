/*
 * Contract for building data sources. Resolve turns an IDataSourceSettings into an IDataSource,
 * and GetAvailableDatabases lists known settings. The CreateNewDataSourceSettings overloads start
 * from a name and optionally add a language and then a region.
 */
using Calvimex.Terminology.Settings;
using System.Collections.Generic;

namespace Calvimex.Terminology
{
    public interface IDataSourceFactory
    {
     
        string ConnectionString { get; set; }
        string ContainerKey { get; set; }
        string TypeKey { get; set; }

        IDataSource Resolve(IDataSourceSettings settings);
        IEnumerable<IDataSourceSettings> GetAvailableDatabases();
        IDataSourceSettings CreateNewDataSourceSettings(string name);
        IDataSourceSettings CreateNewDataSourceSettings(string name, string language);
        IDataSourceSettings CreateNewDataSourceSettings(string name, string language, string region);


    }
}
