#region usings
using System;
using System.Linq;
using System.Text;
using System.Xml.Linq;

#endregion

namespace Calvimex.Terminology.Settings
{
	/// <summary>
	/// SplittingSettings class: white space and punctuation split a text into its words; a term
	/// wrapped in the escape string stays one word.
	/// </summary>
	[Serializable]
	public class SplittingSettings : ISplittingSettings
	{
        #region Members

        private char[] _separators;
        private string _escapes;
        private bool _ingnoreStartingWithNumbers;
        private bool _removeControlCharacters;

        #endregion

        #region construction

        /// <summary>
		/// Standard constructor .
		/// </summary>
		public SplittingSettings()
		{
            ResetToDefault();
		}

        #endregion

        #region ISplittingSettings Members

        public char[] Separators
        {
            get { return _separators; }
            set { _separators = value; }
        }

        /// <summary>
        /// One character that is itself a separator, so a wrapped term starts a new word.
        /// </summary>
        public string Escapes
        {
            get { return _escapes; }
            set { _escapes = value; }
        }

        public bool IngnoreStartingWithNumbers
        {
            get { return _ingnoreStartingWithNumbers; }
            set { _ingnoreStartingWithNumbers = value; }
        }

        public bool RemoveControlCharacters
        {
            get { return _removeControlCharacters; }
            set { _removeControlCharacters = value; }
        }

        /// <summary>
        /// The separators escaped to stand inside a character class, e.g. "\u0020\u002E" for blank and full stop.
        /// </summary>
        public string GetSeparatorsForRegex(string characterFormat)
        {
            StringBuilder sb = new StringBuilder();
            foreach (char c in _separators)
            {
                sb.Append(@"\u").Append(((int)c).ToString("X4"));
            }
            return sb.ToString();
        }

        #endregion

        #region ISettings Members

        public void ResetToDefault()
        {
            _separators = new[] { ' ', '\t', '\r', '\n', '\v', '\f', '\u00A0', '.', ',', ';', ':', '!', '?', '"', '(', ')', '[', ']', '{', '}', '<', '>', '/', '\\', '|', '*', '+', '=', '&', '%', '$', '#', '@', '~', '^', '`', '\u2013', '\u2014', '\u201C', '\u201D', '\u201E', '\u00AB', '\u00BB' };
            _escapes = "\"";
            _ingnoreStartingWithNumbers = true;
            _removeControlCharacters = true;
        }

        /// <summary>
        /// Separators are written as their character codes, since control characters may not
        /// stand in XML.
        /// </summary>
        public string Serialize()
        {
            return new XElement("SplittingSettings",
                new XElement("Separators", string.Join(" ", _separators.Select(c => ((int)c).ToString()))),
                new XElement("Escapes", _escapes),
                new XElement("IngnoreStartingWithNumbers", _ingnoreStartingWithNumbers),
                new XElement("RemoveControlCharacters", _removeControlCharacters)).ToString();
        }

        public void Deserialize(string data)
        {
            XElement settings = XElement.Parse(data);
            _separators = ((string)settings.Element("Separators"))
                .Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(code => (char)int.Parse(code)).ToArray();
            _escapes = (string)settings.Element("Escapes");
            _ingnoreStartingWithNumbers = (bool)settings.Element("IngnoreStartingWithNumbers");
            _removeControlCharacters = (bool)settings.Element("RemoveControlCharacters");
        }

        #endregion
    }
}
