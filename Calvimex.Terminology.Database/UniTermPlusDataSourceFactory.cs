/*
 * Builds the list of sub-databases for a ".dwb" file. It always adds a DEFAULTDB entry carrying
 * all the given languages. It then adds one entry for each key listed in the "vals" of the first
 * "param" element that UniTermConnector returns. Each added entry carries "name@@path" in
 * AdditionalInfo, which UniTermPlusDataSource later splits when it sends the selection back.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using Calvimex.Terminology.Settings;

namespace Calvimex.Terminology.Database
{
    public class UniTermPlusDataSourceFactory : UniTermDataSourceFactory
    {
        public override IEnumerable<IDataSourceSettings> GetAvailableDatabases()
        {
            return base.GetAvailableDatabases();
        }

        protected override IDictionary<string, IDataSourceSettings> ReadSubDataBases(string dbFileName, string[] languages)
        {
            IDictionary<string, IDataSourceSettings> dictNewSubDatabases = new Dictionary<string, IDataSourceSettings>();
            const string defaultDb = "[DEFAULTDB]";
            dictNewSubDatabases.Add(defaultDb, new DataSourceSettings() { Name = defaultDb });
            foreach (string lang in languages)
            {
                dictNewSubDatabases[defaultDb].AddLanguage(lang);
            }

            string result = UniTermConnector.GetCheckTermParameters(dbFileName);

            // With no stored parameters, only the default entry is returned.
            if (string.IsNullOrEmpty(result))
                return dictNewSubDatabases;

            var document = XElement.Parse(result);
            var paramElements = document.Elements("param");
            foreach (var param in paramElements)
            {
                // A missing child element is read as an empty string.
                var paramName = param.Element("name") == null ? string.Empty : param.Element("name").Value;
                var paramPath = param.Element("path") == null ? string.Empty : param.Element("path").Value;
                var paramVals = param.Element("vals") == null ? string.Empty : param.Element("vals").Value;

                // Values are separated by '|' and empty pieces are dropped, so "A||B" gives keys A
                // and B.
                foreach (string key in paramVals.Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    // A repeated key keeps its first entry.
                    if (!dictNewSubDatabases.ContainsKey(key))
                    {
                        dictNewSubDatabases.Add(key, 
                            new DataSourceSettings()
                            {
                                Name = key.Trim(),
                                AdditionalInfo = paramName + "@@" + paramPath
                            });
                        foreach (string lang in languages)
                        {
                            dictNewSubDatabases[key].AddLanguage(lang);
                        }
                    }
                }
            // We stop here, as the second param is unrelated weird nonsense to us.

            break;
            }


            return dictNewSubDatabases;
        }
    }
}
