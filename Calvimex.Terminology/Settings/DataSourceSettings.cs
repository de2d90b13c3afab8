/*
 * Describes one data source: its location, name, language, case handling and extra info, plus
 * named child sources that form a tree. Serialize writes the tree as nested DataSourceSettings
 * elements, and Deserialize reads the same shape back, recursing into each child. Children are
 * keyed by their Name, which Key also returns. A new instance has an empty name and connection
 * string and a default Language. ResetToDefault sets the name to "Default" and both language
 * fields to the wildcard.
 */
#region usings
using System;
using System.Collections.Generic;
using System.Security;
using System.Xml.Linq;

#endregion

namespace Calvimex.Terminology.Settings
{
	/// <summary>
	/// DataSourceSetting class implementation.
	/// </summary>
	[Serializable]
	public class DataSourceSettings : IDataSourceSettings
	{
        #region Members

        private Language _language;
        private bool _caseSensitive;
        /// <summary>
        /// Read-only through Wildcard; ResetToDefault uses it for both the language name and the
        /// region.
        /// </summary>
        private string _wildCard = "*";
        private string _connectionString = string.Empty;
        private string _name = string.Empty;
        private string _addInfo = string.Empty;
        /// <summary>
        /// Grows only through AddLanguage, and nothing here removes entries or checks for
        /// duplicates.
        /// </summary>
        private IList<Language> _availableLanguages = new List<Language>();
        private IDictionary<string, IDataSourceSettings> _subDataSources = 
            new Dictionary<string, IDataSourceSettings>();

        #endregion

        #region construction

        /// <summary>
		/// Standard constructor .
		/// </summary>
        public DataSourceSettings()
		{
            _language = new Language();
		}

        #endregion


        #region IDataSourceSetting Members
        
        public IEnumerable<Language> AvailableLanguages
        {
            get { return _availableLanguages; }
        }
        public string Wildcard
        {
            get { return _wildCard; }
        }
        public string ConnectionString
        {
            set { _connectionString = value; }
            get { return _connectionString; }
        }
        public string Name
        {
            set { _name = value; }
            get { return _name; }
        }
        public string AdditionalInfo
        {
            set { _addInfo = value; }
            get 
            {
                // The setter accepts null, so this check makes the getter, and the serialized
                // element, report empty text instead.
                if (string.IsNullOrEmpty(_addInfo))
                {
                    return string.Empty;
                }
                
                return _addInfo;
            }
        }
        public Language Language
        {
            set { _language = value; }
            get { return _language; }
        }
        public bool CaseSensitive
        {
            set { _caseSensitive = value; }
            get { return _caseSensitive; }
        }
        public void AddLanguage(Language language)
        {
            _availableLanguages.Add(language);
        }
        /// <summary>
        /// Adds a language with an empty region.
        /// </summary>
        public void AddLanguage(string language)
        {
            AddLanguage(language, string.Empty);
        }
        public void AddLanguage(string language, string region)
        {
            AddLanguage(new Language() { Name = language, Region = region });
        }
        public string Key
        {
            get { return Name; }
        }
        public IDictionary<string, IDataSourceSettings> SubDataSources
        {
            set { _subDataSources = value; }
            get { return _subDataSources; }
        }
        #endregion

        #region ISettings Members

        public string Serialize()
        {
            // Values are escaped, so a value containing markup characters reads back as it was.
            string xml = "<DataSourceSettings>\n<ConnectionString>" + SecurityElement.Escape(ConnectionString) + "</ConnectionString>\n";
            // CaseSensitive is written as True or False, the form bool.Parse reads back.
            xml += "<Name>" + SecurityElement.Escape(Name) + "</Name>" +
                        "<AdditionalInfo>" + SecurityElement.Escape(AdditionalInfo) + "</AdditionalInfo>" +
                        "<Language>\n" +
                            "<Name>" + SecurityElement.Escape(Language.Name) + "</Name>" +
                            "<Region>" + SecurityElement.Escape(Language.Region) + "</Region>" +
                        "</Language>" +
                        "<CaseSensitive>" + CaseSensitive + "</CaseSensitive>";

            // Each child is written inside its parent's element, so nesting in the XML mirrors the
            // sub-source tree.
            foreach (IDataSourceSettings subDataSource in SubDataSources.Values)
            {
                xml += subDataSource.Serialize();
            }
            xml += "</DataSourceSettings>";

            return xml;
        }
        public void Deserialize(string xml)
        {
            // XDocument.Parse throws XmlException on malformed input.
            XDocument doc = XDocument.Parse(xml);
            Deserialize(doc.Root);
        }
        /// <summary>
        /// Updates this instance in place; existing sub-sources are kept, and the parsed ones are
        /// added alongside them.
        /// </summary>
        public void Deserialize(XElement dataSourceSettings)
        {
            // Name, ConnectionString, and Language with its Name and Region are required: a
            // missing element makes Element return null, and the Value access then throws.
            Name = dataSourceSettings.Element(@"Name").Value;

            // AdditionalInfo and CaseSensitive are optional, and when absent the current values
            // stay.
            if (dataSourceSettings.Element(@"AdditionalInfo") != null)
            {
                AdditionalInfo = dataSourceSettings.Element(@"AdditionalInfo").Value;
            }

            ConnectionString = dataSourceSettings.Element(@"ConnectionString").Value;
            // Writes into the existing Language object rather than replacing it.
            Language.Name = dataSourceSettings.Element(@"Language").Element(@"Name").Value;
            Language.Region = dataSourceSettings.Element(@"Language").Element(@"Region").Value;

            if (dataSourceSettings.Element(@"CaseSensitive") != null)
            {
                CaseSensitive = 
                    bool.Parse(dataSourceSettings.Element(@"CaseSensitive").Value);
            }

            // Only the direct children are added here; each reads its own sub-sources in turn.
            foreach (XElement subElement in dataSourceSettings.Elements("DataSourceSettings"))
            {
                DataSourceSettings subDataSource = new DataSourceSettings();
                subDataSource.Deserialize(subElement);
                // With the default dictionary, two children with the same Name throw
                // ArgumentException, and the children added before that remain.
                SubDataSources.Add(subDataSource.Name, subDataSource);
            }
        }
        /// <summary>
        /// CaseSensitive, AdditionalInfo and the available languages are left as they are.
        /// </summary>
        public void ResetToDefault()
        {
            _connectionString = string.Empty;
            _language = new Language() { Name = _wildCard, Region = _wildCard };
            _subDataSources = new Dictionary<string, IDataSourceSettings>();
            _name = "Default";
        }

        #endregion
    }
}
