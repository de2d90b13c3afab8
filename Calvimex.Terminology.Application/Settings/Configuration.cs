/*
 * Holds the application's settings objects (data source, client, checker, indexer) and writes part
 * of them to an XML string and reads it back. The constructor stores the data source factory and
 * calls ResetToDefault, which asks the factory for a "Default" data source setting and creates new
 * client settings. Checker and indexer settings start null and must be assigned before Serialize
 * or Deserialize, because both methods copy the client's case-sensitivity flag into them.
 * Serialize writes the data source only while RememberDatabaseSetting is true. Deserialize loads
 * the data source back into the existing setting object and turns that flag on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using Calvimex.Terminology;

namespace Calvimex.Terminology.Settings
{
    public class Configuration : IAppConfiguration
    {
        /// <summary>
        /// Used by ResetToDefault to build the default data source and by AvailableDataBases to
        /// list databases.
        /// </summary>
        IDataSourceFactory _dataSourceFactory;
        IDataSourceSettings _currentDataSourceSetting;
        ICheckerSettings _checkerSettings;
        IIndexerSettings _indexerSettings;
        IClientSettings _docSettings;
        bool _rememberDatabaseSetting;

        public Configuration(IDataSourceFactory dataSourceFactory)
        {
            this._dataSourceFactory = dataSourceFactory;
            // ResetToDefault calls the factory, so a null factory makes construction throw even
            // though AvailableDataBases checks for null.
            ResetToDefault();
        }

        public bool RememberDatabaseSetting
        {
            get
            {
                return _rememberDatabaseSetting;
            }
            set
            {
                _rememberDatabaseSetting = value;
            }
        }

        ///<summary>Returns a list of all databases provided by the data source factory.</summary>
        public IEnumerable<IDataSourceSettings> AvailableDataBases
        {
            get
            {
                // Returns null, not an empty sequence, when no factory is present.
                if (_dataSourceFactory == null)
                    return null;

                return _dataSourceFactory.GetAvailableDatabases();
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        /// <summary>
        /// Gets or sets the current database
        /// </summary>
        public IDataSourceSettings CurrentDataSourceSetting
        {
            get
            {
                return _currentDataSourceSetting;

            }
            set
            {
                _currentDataSourceSetting = value;
            }
        }

        /// <summary>
        /// Get or sets the Document settings
        /// </summary>
        public IClientSettings ClientSettings
        {
            get
            {
                return _docSettings;
            }
            set
            {
                _docSettings = value;
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public ICheckerSettings CheckerSettings
        {
            get
            {
                return _checkerSettings;
            }
            set
            {
                _checkerSettings = value;
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public IIndexerSettings IndexerSettings
        {
            get
            {
                return _indexerSettings;
            }
            set
            {
                _indexerSettings = value;
            }

        }

        /// <summary>
        /// Serializes this instance.
        /// </summary>
        /// <returns></returns>
        public string Serialize()
        {
            //search settings
            this.CheckerSettings.CaseSensitive = this.ClientSettings.CaseSensitive;
            // These copies run before the null checks below, so ClientSettings, CheckerSettings,
            // CurrentDataSourceSetting and IndexerSettings must all be non-null here.
            this.CurrentDataSourceSetting.CaseSensitive = this.ClientSettings.CaseSensitive;
            this.IndexerSettings.CaseSensitive = this.ClientSettings.CaseSensitive;

            // With the flag off and client settings present, the result is the declaration, then
            // the root element wrapping only the client XML.
            string ret = "<?xml version=\"1.0\"?>";
            ret += "<FNTermCheckConfiguration>";

            // The chosen database is written only when the user asked to remember it. Otherwise
            // the next load keeps the default data source.
            if (_rememberDatabaseSetting && CurrentDataSourceSetting != null)
            {
                ret += "<DataSource>";
                ret += CurrentDataSourceSetting.Serialize();
                ret += "</DataSource>";
            }
            if (this.ClientSettings != null)
            {
                ret += this.ClientSettings.Serialize();
            }
            ret += "</FNTermCheckConfiguration>";
            return ret;
        }

        /// <summary>
        /// Reads the database settings from the configuration file.
        /// </summary>
        /// <param name="data">The data.</param>
        public void Deserialize(string data)
        {
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(data);
                // Matches the DataSource wrapper that Serialize writes around the data source XML.
                XmlNode node = doc.SelectSingleNode("//DataSource/DataSourceSettings");
                if (node != null)
                {
                    // The XML is read into the existing setting object rather than a new one.
                    // Finding this node is what switches RememberDatabaseSetting on.
                    _currentDataSourceSetting.Deserialize(node.OuterXml);
                    RememberDatabaseSetting = true;
                }
                // The client settings receive the whole document, not a selected node.
                this.ClientSettings.Deserialize(data);

                this.CheckerSettings.CaseSensitive = this.ClientSettings.CaseSensitive;
                this.CurrentDataSourceSetting.CaseSensitive = this.ClientSettings.CaseSensitive;
                this.IndexerSettings.CaseSensitive = this.ClientSettings.CaseSensitive;
            }
            catch (System.Exception)
            {
                // Any failure sets the flag off. Changes already applied before the failure are
                // kept.
                RememberDatabaseSetting = false;
            }
        }

        /// <summary>
        /// Resets all settings to the default.
        /// </summary>
        public void ResetToDefault()
        {
            //set the current database to the internal default setting
            _currentDataSourceSetting = _dataSourceFactory.CreateNewDataSourceSettings("Default");
            // Checker and indexer settings are left as they are.
            _docSettings = new ClientSettings();
            this._rememberDatabaseSetting = false;
        }
    }
}
