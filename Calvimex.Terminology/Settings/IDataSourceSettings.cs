/*
 * Describes one data source through its connection string, name, language, case sensitivity and
 * extra information. It also holds nested sub-sources keyed by string, a read-only key and
 * wildcard, and a list of available languages that the AddLanguage overloads extend.
 */
using System.Collections.Generic;

namespace Calvimex.Terminology.Settings
{
    public interface IDataSourceSettings : ISettings
    {
        string ConnectionString { get; set; }
        string Name { get; set; }
        Language Language { get; set; }
        string Key { get; }
        string Wildcard { get; }
        bool CaseSensitive { get; set; }
        string AdditionalInfo { get; set; }
        IDictionary<string, IDataSourceSettings> SubDataSources { get; set; }
        IEnumerable<Language> AvailableLanguages { get; }
        void AddLanguage(Language language);
        void AddLanguage(string language);
        void AddLanguage(string language, string region);
    }
}
