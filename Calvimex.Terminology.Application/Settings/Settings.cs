/*
 * Holds the client's display settings: one mark entry per word type, plus term-mining and
 * case-sensitivity flags, all written to and read from one XML text. ClientSettings.Serialize
 * joins each marking entry's element, written without an XML declaration or a shared root, with
 * two flag elements. Its Deserialize gets the flags by plain string search and hands the whole
 * text to the collection, which picks out the MarkingSettings elements. Each constructor fills in
 * defaults, so a new ClientSettings holds five marking entries, one for each word type listed in
 * ResetToDefault.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;

using Calvimex.Terminology.DataTypes;


namespace Calvimex.Terminology.Settings
{
    /// <summary>
    /// The list is exposed through the interface's collection members, so callers can add or remove
    /// entries freely.
    /// </summary>
    public class MarkingSettingsCollection : MarshalByRefObject, IMarkingSettingsCollection
    {
        private IList<IMarkingSettings> _list = new List<IMarkingSettings>();
        public MarkingSettingsCollection()
        {
            // A new collection is never empty: it starts with five default entries, and
            // Deserialize adds to them unless Clear is called first.
            ResetToDefault();
        }
        #region ICollection<IMarkingSettings> Members

        public IEnumerator<IMarkingSettings> GetEnumerator()
        {
            return _list.GetEnumerator();
        }
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return _list.GetEnumerator();
        }


        public void Add(IMarkingSettings item)
        {
            _list.Add(item);
        }

        public void Clear()
        {
            _list.Clear();
        }

        public bool Contains(IMarkingSettings item)
        {
            return _list.Contains(item);
        }

        public void CopyTo(IMarkingSettings[] array, int arrayIndex)
        {
            _list.CopyTo(array, arrayIndex);
        }

        public int Count
        {
            get { return _list.Count; }
        }

        public bool IsReadOnly
        {
            get { return _list.IsReadOnly; }
        }

        public bool Remove(IMarkingSettings item)
        {
            return _list.Remove(item);
        }
        #endregion

        public string Serialize()
        {
            string res = string.Empty;

            foreach (IMarkingSettings markingSetting in _list)
            {
                // Each entry writes one MarkingSettings element, so the result has no single root
                // element and is an XML fragment.
                res += markingSetting.Serialize();
            }
            return res;
        }

        /// <summary>
        /// Appends every MarkingSettings element found at any depth and keeps the existing entries.
        /// The text is read as a fragment, so the root-less fragments of Serialize load as well as
        /// a whole settings document. The resolver is nulled so loading never fetches external
        /// DTDs or entities.
        /// </summary>
        public void Deserialize(string xml)
        {
            XmlReader fragmentReader = XmlReader.Create(new StringReader(xml), new XmlReaderSettings { ConformanceLevel = ConformanceLevel.Fragment, XmlResolver = null });

            XmlSerializer serializer;
            XmlReader reader;
            while (!fragmentReader.EOF)
            {
                // Nodes other than MarkingSettings elements, including the flag elements of
                // ClientSettings, are stepped over one at a time.
                if (fragmentReader.NodeType != XmlNodeType.Element || fragmentReader.Name != "MarkingSettings")
                {
                    fragmentReader.Read();
                    continue;
                }
                // A fresh serializer is built for each node. Each element is read on its own from
                // its OuterXml, which moves the reader past it.
                serializer = new XmlSerializer(typeof(MarkingSettings));

                // ReadOuterXml returns the element's text and moves the reader past it, so the
                // loop does not find the same element again.
                reader = XmlReader.Create(new StringReader(fragmentReader.ReadOuterXml()));
                Add((IMarkingSettings)serializer.Deserialize(reader));
            }
        }

        /// <summary>
        /// ResetToDefault adds entries without clearing first; calling it on a filled collection
        /// adds five more.
        /// </summary>
        public void ResetToDefault()
        {
            Add(new MarkingSettings(WordType.Dont));
            Add(new MarkingSettings(WordType.Term));
            Add(new MarkingSettings(WordType.Abbreviation));
            Add(new MarkingSettings(WordType.StopWord));
            Add(new MarkingSettings(WordType.Undefined));
        }
    }

    public class ClientSettings : MarshalByRefObject, IClientSettings
    {
        private IMarkingSettingsCollection _markingSettings;
        private bool _enableTermMining;
        private bool _caseSensitive;

        /// <summary>
        /// The flags start false and MarkingSettings starts with five defaults.
        /// </summary>
        public ClientSettings()
        {
            ResetToDefault();
        }

        public IMarkingSettingsCollection MarkingSettings
        {
            get { return _markingSettings; }
            set { _markingSettings = value; }
        }
        public bool EnableTermMining
        {
            set { _enableTermMining = value; }
            get { return _enableTermMining; }
        }

        public bool CaseSensitive
        {
            set { _caseSensitive = value; }
            get { return _caseSensitive; }
        }

        #region ISettings Members

        public string Serialize()
        {
            // The marking elements come first, followed by the two flag elements.
            string xml = MarkingSettings.Serialize();

            xml += "<EnableTermMining>";
            xml += _enableTermMining.ToString();
            xml += "</EnableTermMining>";

            xml += "<CaseSensitive>";
            xml += _caseSensitive.ToString();
            xml += "</CaseSensitive>";

            return xml;
        }

        public void Deserialize(string data)
        {
            // The substring runs from the opening tag to the closing tag, so it keeps the opening
            // tag; for CaseSensitive True it is "<CaseSensitive>True", which the TRUE test below
            // still matches.
            int start = data.IndexOf("<EnableTermMining>");
            int end = data.IndexOf("</EnableTermMining>");
            // A missing or misplaced tag leaves the text "FALSE", which sets the flag to false.
            string enableTermMining = "FALSE";
            if (start >= 0 && end > 0 && end > start)
            {
                enableTermMining = data.Substring(start, end - start);
            }

            start = data.IndexOf("<CaseSensitive>");
            end = data.IndexOf("</CaseSensitive>");
            string caseSensitive = "FALSE";
            if (start >= 0 && end > 0 && end > start)
            {
                caseSensitive = data.Substring(start, end - start);
            }

            // The five constructor defaults are cleared first, so only the entries found in the
            // text remain; text with no MarkingSettings element leaves the collection empty.
            MarkingSettings.Clear();
            MarkingSettings.Deserialize(data);

            // The test ignores case, so both "True" and "TRUE" set the flag.
            if (enableTermMining.ToUpper().Contains("TRUE"))
            {
                _enableTermMining = true;
            }
            else
            {
                _enableTermMining = false;
            }

            if (caseSensitive.ToUpper().Contains("TRUE"))
            {
                _caseSensitive = true;
            }
            else
            {
                _caseSensitive = false;
            }
        }


        #endregion



        public void ResetToDefault()
        {
            // A new collection replaces the old one, and this brings back the five defaults;
            // CaseSensitive is not changed here.
            _markingSettings = new MarkingSettingsCollection();
            _enableTermMining = false;
        }
    }



    /// <summary>
    /// XmlSerializer builds instances through the parameterless constructor and then sets the
    /// public read-write properties; Label has only a getter, so it is not written.
    /// </summary>
    public class MarkingSettings : MarshalByRefObject, IMarkingSettings
    {
        WordType _wordType;
        bool _markType;
        string _characterFormat = string.Empty;
        string _color = string.Empty;

        /// <summary>
        /// The parameterless constructor gives the defaults of the Undefined type until
        /// deserialized values replace them.
        /// </summary>
        public MarkingSettings()
        {
            _wordType = WordType.Undefined;
            ResetToDefault();
        }
        public MarkingSettings(WordType type)
        {
            _wordType = type;
            ResetToDefault();
        }

        public WordType Type
        {
            get { return _wordType; }
            set { _wordType = value; }
        }

        /// <summary>
        /// The label comes from the resources according to the word type; a type not listed falls
        /// back to the Undefined label.
        /// </summary>
        public string Label
        {
            get
            {
                switch (_wordType)
                {
                    case WordType.Abbreviation:
                        return Properties.Resources._STR_TERMTYPE_ABBREVIATIONS;
                    case WordType.StopWord:
                        return Properties.Resources._STR_TERMTYPE_STOPWORDS;
                    case WordType.Dont:
                        return Properties.Resources._STR_TERMTYPE_DONTS;
                    case WordType.Term:
                        return Properties.Resources._STR_TERMTYPE_TERMS;
                    default:
                        return Properties.Resources._STR_TERMTYPE_UNDEFINEDS;
                }
            }
        }

        public bool MarkType
        {
            get { return _markType; }
            set { _markType = value; }
        }

        public string CharacterFormat
        {
            get { return _characterFormat; }
            set { _characterFormat = value; }
        }

        public string Color
        {
            get { return _color; }
            set { _color = value; }
        }

        #region ISettings Members

        public string Serialize()
        {
            // The serializer uses the runtime type, so a derived type is written with its own
            // element name.
            XmlSerializer serializer = new XmlSerializer(GetType());
            StringBuilder sb = new StringBuilder();

            XmlWriterSettings settings = new XmlWriterSettings();
            // Without a declaration, several elements can be joined into one string by the
            // collection.
            settings.OmitXmlDeclaration = true;

            XmlWriter writer = XmlWriter.Create(sb, settings);
            try
            {
                serializer.Serialize(writer, this);
            }
            finally
            {
                writer.Close();
            }
            return sb.ToString();
        }

        public void Deserialize(string data)
        {
            // Loading runs through MarkingSettingsCollection.Deserialize, not through this method.
            throw new NotSupportedException();
        }
        #endregion



        /// <summary>
        /// Sets the defaults for the current word type. Only Dont sets MarkType to true. A type
        /// not listed in the switch keeps the values it already has.
        /// </summary>
        public void ResetToDefault()
        {
            switch (_wordType)
            {
                case WordType.Abbreviation:
                    CharacterFormat = "_FNTerm_Abbrev";
                    Color = "Green";
                    MarkType = false;
                    break;
                case WordType.Dont:
                    CharacterFormat = "_FNTerm_Dont";
                    Color = "Red";
                    MarkType = true;
                    break;
                case WordType.StopWord:
                    CharacterFormat = "_FNTerm_Stop";
                    Color = "Magenta";
                    MarkType = false;
                    break;
                case WordType.Term:
                    CharacterFormat = "_FNTerm_Term";
                    Color = "Green";
                    MarkType = false;
                    break;
                case WordType.Undefined:
                    CharacterFormat = "_FNTerm_Undefined";
                    Color = "Blue";
                    MarkType = false;
                    break;
            }
        }
    }
}
