/*
 * Finds UniTerm terminology databases in the directory held by ConnectionString and describes each
 * one as data source settings with sub data sources and languages. GetAvailableDatabases first
 * runs CheckDatabaseConnection, which throws unless the directory holds exactly one file with the
 * database extension. For each such file it asks UniTermConnector for the file's languages and
 * builds its sub data sources through ReadSubDataBases. ReadSubDataBases has the file exported,
 * loads the resulting XML and groups entries by subject field, collecting the language codes used
 * under each field; if the XML cannot be loaded it falls back to GetDefaultDatabaseSettings.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Calvimex.Terminology.Settings;
using Calvimex.Terminology.Database.UniTermExtension;

namespace Calvimex.Terminology.Database
{
    /// <summary>
    /// Factory class for UniTerm datasources
    /// </summary>
    public class UniTermDataSourceFactory : DataSourceFactoryBase
    {
        #region Constructor(s)

        public UniTermDataSourceFactory()
        {
        }

        #endregion

        #region Private/Protected Fields

        private bool _readDBSettingsFromXmlFile = true;
        /// <summary>
        /// Kept with its leading dot because GetAvailableDatabases compares it with
        /// Path.GetExtension, which includes the dot; both comparisons are case-sensitive.
        /// </summary>
        private string _fileExtension = ".dwb";
        /// <summary>
        /// Default language codes, replaced in GetAvailableDatabases whenever the connector returns
        /// a non-empty list; a value such as "de;en;fr" becomes three codes.
        /// </summary>
        private string[] _supportedLanguages = { "DE","EN"};
        /// <summary>
        /// Name of the catch-all sub data source, used for entries with an empty subject field and
        /// for the fallback when the exported XML cannot be parsed.
        /// </summary>
        protected const string DEFAULTDB = "[DEFAULTDB]";

        #endregion

        #region Public Properties

        public string[] SupportedLanguages
        {
            get { return _supportedLanguages; }
            set { _supportedLanguages = value; }
        }
        
        public bool ReadDBSettingsFromXmlFile
        {
            get
            {
                return _readDBSettingsFromXmlFile;
            }

            set
            {
                _readDBSettingsFromXmlFile = value;
            }
        }

        #endregion
        /// <summary>
        /// Get the list of underlying data sources along with their details.
        /// </summary>
        /// <returns></returns>
        public override IEnumerable<IDataSourceSettings> GetAvailableDatabases()
        {
            // Keyed by file name without extension, so a name seen twice keeps its first settings
            // object, while its sub data sources are still reassigned for each file.
            IDictionary<string, IDataSourceSettings> dataSources = new Dictionary<string, IDataSourceSettings>();

            // The shown CheckDatabaseConnection throws on every failure and otherwise returns
            // true, so this throw is reached only if an override returns false.
            if (!this.CheckDatabaseConnection())
            {
                throw new UniTermConnectorExecption("Error in database configuration");
            }

            foreach (string file in Directory.GetFiles(ConnectionString))
            {
                if (Path.GetExtension(file) != _fileExtension)
                {
                    continue;
                }

                string db = Path.GetFileNameWithoutExtension(file);
                if (!dataSources.ContainsKey(db))
                {
                    dataSources.Add(db, new DataSourceSettings
                    {
                        Name = db,
                        ConnectionString = ConnectionString
                    });
                }

                // get all languages of this db-file
                try
                {
                    // Any exception from the connector is swallowed and the current list is kept.
                    // The list is not reset between files, so a file that reports no languages
                    // uses those of the previous file.
                    string langs = UniTermConnector.GetAvailableLanguages(file);

                    if (!string.IsNullOrEmpty(langs))
                    {
                        _supportedLanguages = langs.Split(';');
                    }
                }
                catch 
                {
                    // error occured, use default languages
                }
                
                // Replaces whatever SubDataSources held, so only the last file with this name
                // decides the subject fields.
                dataSources[db].SubDataSources = ReadSubDataBases(file, _supportedLanguages);
            }
            return dataSources.Values;
        }

        /// <summary>
        /// Test Database connection.
        /// </summary>
        /// <returns></returns>
        protected override bool CheckDatabaseConnection()
        {
            // ConnectionString is used as a directory path here, and every failed check throws
            // rather than returning false.
            if (string.IsNullOrEmpty(ConnectionString))
            {
                throw new UniTermConnectorExecption("Connection string is not set! Please check configuration file");
            }

            if (!Directory.Exists(ConnectionString))
            {
                throw new UniTermConnectorExecption(string.Format("Configured database directory '{0}' doesn't exist!" +
                         "Please check configuration file", ConnectionString));
            }

            var dbFiles = from file in Directory.GetFiles(ConnectionString)
                          where file.EndsWith(_fileExtension)
                          select file;
            // The query is deferred, so each Count() scans the directory again.
            if (dbFiles.Count() == 0)
            {
                throw new UniTermConnectorExecption("Directory doesn't contain a database! Please provide one UniTerm database");
            }

            // With the check above, GetAvailableDatabases goes on only when the directory holds
            // exactly one file ending in the extension.
            if (dbFiles.Count() > 1)
            {
                throw new UniTermConnectorExecption("Directory contains more than one database! Only one UniTerm Database supported");
            }

            return true;
        }

        /// <summary>
        /// Get a collection of sub datasources.
        /// </summary>
        /// <returns></returns>
        protected IDictionary<string, IDataSourceSettings> GetDefaultDatabaseSettings(string xmlFileName, string[] languages)
        {
            IDictionary<string, IDataSourceSettings> dataSources = new Dictionary<string, IDataSourceSettings>();
            // A missing export file gives an empty dictionary, the same result ReadSubDataBases
            // returns in that case.
            if (!File.Exists(xmlFileName))
            {
                return dataSources;
            }

            string db = DEFAULTDB;
            // The fallback has the single entry [DEFAULTDB], carrying the given languages
            // unchanged in case, e.g. DE and EN from the defaults.
            dataSources.Add(db, new DataSourceSettings { Name = db });

            foreach (string lang in languages)
            {
                dataSources[db].AddLanguage(lang);
            }

            return dataSources;
        }

        /// <summary>
        /// Get a collection of sub datasources.
        /// </summary>
        /// <returns></returns>
        protected virtual IDictionary<string, IDataSourceSettings> ReadSubDataBases(string dbFileName, string[] languages)
        {
            // The export has to run before the file name lookup and the load below, since the XML
            // read here is its output.
            UniTermConnector.ExportDataBase(dbFileName, languages);
            string xmlFileName = UniTermConnector.GetLocalXmlFileName(dbFileName);

            IDictionary<string, IDataSourceSettings> dataSources = new Dictionary<string, IDataSourceSettings>();
            // An empty dictionary, not null, tells the caller that no export file was found.
            if (!File.Exists(xmlFileName))
            {
                return dataSources;
            }

            // suprisingly it may happen due to a @#$% bug in the converter app 0x001A is
            // inserted in the xml file. This is a EOF character not allowed in xml files
            XDocument doc = null;
            try
            {
                doc = XDocument.Load(xmlFileName);
            }
            catch (Exception)
            {
                // Any load failure, such as a character not allowed in XML, yields the single
                // default entry instead of an exception.
                return GetDefaultDatabaseSettings(xmlFileName, languages);
            }

            // Each distinct SubjectField under entry/MAT becomes one sub data source;
            // XElementComparer decides which fields count as the same.
            foreach (XElement areaElem in
                from areas in doc.Root.Elements("entry").Elements("MAT").Elements("SubjectField").Distinct(new XElementComparer())
                select areas )
            {
                // Subject fields with empty text are gathered under DEFAULTDB.
                string areaName = DEFAULTDB;

                if (!string.IsNullOrEmpty(areaElem.Value))
                {
                    areaName = areaElem.Value;
                }

                if (!dataSources.ContainsKey(areaName))
                {
                    dataSources.Add(areaName, new DataSourceSettings
                    {
                        Name = areaName
                    });
                }

                // Picks entries that have a SubjectField whose text equals this area's text, then
                // the distinct lan attributes of their LO elements; for an empty area this matches
                // entries with an empty SubjectField.
                foreach (XAttribute langAttrib in
                    doc.Root.Elements("entry").Where(c => c.Elements("MAT").Elements("SubjectField").Where(d => d.Value == areaElem.Value).Count() > 0)
                                .Elements("LO").Attributes("lan")
                                .Distinct(new XAttributeComparer()))
                {
                    // Codes are lower-cased, so lan="EN" is added as "en", and an empty lan counts
                    // as "de".
                    string langName = "de";

                    if (!string.IsNullOrEmpty(langAttrib.Value))
                    {
                        langName = langAttrib.Value.ToLower();
                    }
                    dataSources[areaName].AddLanguage(langName);
                }
            }

            return dataSources;
        }
    }
}
