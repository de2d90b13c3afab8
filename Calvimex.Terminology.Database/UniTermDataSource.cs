/*
 * Reads terms from a terminology database file in two steps: UniTermConnector exports the file
 * into a local XML file, and the XmlFileDataSource base then reads that file with an XPath built
 * here. Settings supply the folder (ConnectionString), the file name (Key plus ".dwb"), the entry
 * restriction and the language; when subsources exist, only the first one's name and language are
 * used. Each text node found is typed by its language block's first NormativeAuthorization through
 * the name maps, then given alternatives and a definition comment. Create does nothing and both
 * Write overloads throw NotSupportedException.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Xml;
using System.IO;
using Calvimex.Terminology.DataTypes;
using Calvimex.Terminology.Settings;

namespace Calvimex.Terminology.Database
{
    public class UniTermDataSource : XmlFileDataSource
    {
        #region fields

        /// <summary>
        /// A settings name equal to this marker counts as no name, which leaves the entry
        /// restriction empty so the read path matches entries whose MAT text is blank.
        /// </summary>
        private const string DEFAULTDB = "[DEFAULTDB]";
        

        #region public properties
        
        /// <summary>
        /// NormativeAuthorization values in this list make GetWordType return StopWord.
        /// </summary>
        public string[] DontNameMap
        {
            get { return _dontNameMap; }
            set { _dontNameMap = value; }
        }
        
        /// <summary>
        /// Values here make a word a Term, and they also decide which term texts of the same entry
        /// become alternatives in AddExtendedInformation.
        /// </summary>
        public string[] TermNameMap
        {
            get { return _termNameMap; }
            set { _termNameMap = value; }
        }

        public string[] AbbreviationNameMap
        {
            get { return _abbreviationNameMap; }
            set { _abbreviationNameMap = value; }
        }

        /// <summary>
        /// A match in this list yields WordType.Alternative, not StopWord.
        /// </summary>
        public string[] StopWordNameMap
        {
            get { return _stopWordNameMap; }
            set { _stopWordNameMap = value; }
        }

        /// <summary>
        /// Language codes passed to the export; a language left out here doesn't appear in the XML
        /// and can't be read.
        /// </summary>
        public string[] SupportedLanguages
        {
            get { return _supportedLanguages; }
            set { _supportedLanguages = value; }
        }
        #endregion

        #region private data containers

        private string[] _dontNameMap = new[] { "Unwort", "deprecatedTerm" };
        private string[] _termNameMap = new[] { "admittedTerm", "legalTerm", "preferredTerm", "regulatedTerm", "standardizedTerm", "supersededTerm" };
        /// <summary>
        /// Both start empty, so unless they are set, no word is classified as Abbreviation or
        /// Alternative.
        /// </summary>
        private string[] _abbreviationNameMap = new string[0];
        private string[] _stopWordNameMap = new string[0];
        private string[] _supportedLanguages = new string[] { "DE", "EN" };
        #endregion
        #endregion //fields

        #region constructors
        /// <summary>
        /// This extension is appended to Settings.Key to form the database file name in ReadNodes
        /// and GetXMLFileName.
        /// </summary>
        public UniTermDataSource()
        {
            FileExtension = ".dwb";
        }
        #endregion

        #region inherited

        #region Reading

        /// <summary>
        /// Exports the database to a local xml file
        /// </summary>
        /// <returns>A sequence with the name of the exported xml file</returns>

        protected override IEnumerable<string> ReadNodes()
        {
            //UniTerm exporting
            UniTermConnector.ExportDataBase(Path.Combine(Settings.ConnectionString, Settings.Key + FileExtension), _supportedLanguages);

            //Setting XpathRead expression
            SetXpathExpression();

            // Because this is an iterator, the export and the XPath setup run only when
            // enumeration starts, and both finish before the file name is yielded, so the base
            // reads a fresh export with the matching XpathRead.
            yield return GetXMLFileName();
        }

        protected override string GetXMLBasicString()
        {
            return "<?xml version=\"1.0\"?>\n<total>\n<entry/>\n</total>\n";
        }

        protected override IEnumerable<IWord> AddExtendedInformation(IWord word)
        {
            // Data is expected to be the XmlText found by the read path, and every selection below
            // starts from it.
            var textNode = word.Data as XmlText;

            switch (word.Type)
            {
                case WordType.Term:
                case WordType.StopWord:
                    // Uses "DE" by default, the upper-cased settings language when there are no
                    // subsources, or the first subsource's language otherwise; this is the same
                    // rule as GetXpathReadRestrictionString, so alternatives come from the
                    // language being read.
                    string language = "DE";
                    if (Settings.SubDataSources.Count() == 0 && Settings.Language.Name != "")
                        language = Settings.Language.Name.ToUpper();

                    if (Settings.SubDataSources.Count() > 0 && Settings.SubDataSources.ElementAt(0).Value.Language.Name != "")
                        language = Settings.SubDataSources.ElementAt(0).Value.Language.Name.ToUpper();

                    // With _termNameMap {"a","b"} and language DE, this builds
                    // "ancestor::entry/LO[@lan='DE'][NormativeAuthorization[normalize-space(.)
                    // ='a' or normalize-space(.) ='b']]/ME/text()[normalize-space(.)!='']", which
                    // selects the non-blank texts of that entry's DE blocks whose authorization is
                    // a term value.
                    string selectstring = "ancestor::entry/LO[@lan='" + language + "'][NormativeAuthorization[";
                    for (int i = 0; i < _termNameMap.Length; i++)
                    {
                        selectstring += "normalize-space(.) ='";
                        selectstring += _termNameMap[i];
                        selectstring += "'";
                        if (i + 1 < _termNameMap.Length)
                        {
                            selectstring += " or ";
                        }
                    }
                    selectstring += "]]/ME/text()[normalize-space(.)!='']";

                    // The word's own text node is skipped, so only other terms of the same entry
                    // become alternatives.
                    foreach (XmlNode n in textNode.SelectNodes(selectstring, Nsmgr))
                        if (n.NodeType == XmlNodeType.Text && n != textNode)
                        {
                            word.AddAlternative(n.Value.Trim());
                        }
                    break;
            }

            // The first non-blank text anywhere under the Definition of the word's own language
            // block becomes the comment, for every word type.
            XmlNode definition = textNode.SelectSingleNode("ancestor::LO/Definition//text()[normalize-space(.)!='']",
                                                           Nsmgr);
            if (definition != null && definition.NodeType == XmlNodeType.Text)
                word.Comment = definition.Value.Trim();

            // Each call yields exactly one word, the one passed in.
            yield return word;
        }

        protected override WordType GetWordType(XmlText textNode)
        {
            WordType wordtype = WordType.Undefined;
            // Only the first NormativeAuthorization of the language block decides the type; with
            // none present the type is Undefined.
            string selectstring = "ancestor::LO/NormativeAuthorization[1]/text()";
            // Unlike the other queries here, this one is evaluated without Nsmgr.
            XmlNode t = textNode.SelectSingleNode(selectstring);
            if (t == null)
                return wordtype;

            wordtype = GetWordType(t.Value);
            return wordtype;
        }

        protected string GetXMLFileName()
        {
            return UniTermConnector.GetLocalXmlFileName(Path.Combine(Settings.ConnectionString, Settings.Key + FileExtension));
        }

        /// <summary>
        /// The lists are checked in this order, so a value found in more than one map takes the
        /// first matching type; matching is exact and case-sensitive.
        /// </summary>
        protected override WordType GetWordType(string name)
        {
            if (_dontNameMap.Contains(name))
                return WordType.StopWord;

            if (_termNameMap.Contains(name))
                return WordType.Term;

            if (_abbreviationNameMap.Contains(name))
                return WordType.Abbreviation;

            if (_stopWordNameMap.Contains(name))
                return WordType.Alternative;

            return WordType.Undefined;
        }

        private void SetXpathExpression()
        {
            string subEntryString = GetXpathReadRestrictionString();

            // The last predicate drops text equal to the same path in any earlier entry (a string
            // compared with a node set matches any of its nodes), so duplicate terms are read only
            // once, from the first entry that has them.
            XpathRead = "//entry"; //TERM 
            XpathRead += subEntryString;
            XpathRead += "[normalize-space(.)!='']";
            XpathRead +=
                "[not(normalize-space(.) = ancestor::entry/preceding-sibling::entry" +
                subEntryString + ")]";
        }

        /// <summary>
        /// Returns the path from an entry down to its term texts, restricted by the MAT value and
        /// the language code.
        /// </summary>
        private string GetXpathReadRestrictionString()
        {
            string subEntryString = string.Empty;
            // Without subsources, the settings name is used unless it is empty or the marker. With
            // subsources, only the first one's name counts and the settings name is ignored, so
            // the restriction stays empty when that first name is empty or the marker.
            if (Settings.SubDataSources.Count() == 0 && Settings.Name != string.Empty && Settings.Name != DEFAULTDB)
            {
                subEntryString = Settings.Name;
            }
            //should have the same number of subsources and we will take only the first one
            if (Settings.SubDataSources.Count() > 0 && Settings.SubDataSources.ElementAt(0).Value.Name != string.Empty)
                if (Settings.SubDataSources.ElementAt(0).Value.Name != DEFAULTDB)
                    subEntryString = Settings.SubDataSources.ElementAt(0).Value.Name;

            // Same language rule as in AddExtendedInformation; the two must agree for alternatives
            // to match what is read.
            string language = "DE";
            if (Settings.SubDataSources.Count() == 0 && Settings.Language.Name != "")
                language = Settings.Language.Name.ToUpper();

            if (Settings.SubDataSources.Count() > 0 && Settings.SubDataSources.ElementAt(0).Value.Language.Name != "")
                language = Settings.SubDataSources.ElementAt(0).Value.Language.Name.ToUpper();

            return "[MAT[normalize-space(.)='" + subEntryString + "']]/LO[@lan='" + language + "']/ME/text()";
        }

        #endregion //Reading

        #region writing

        /// <summary>
        /// The call does nothing, unlike Write, which throws.
        /// </summary>
        public override void Create()
        {
        }

        public override void Write()
        {
            throw new NotSupportedException("Write isn't supported for UniTerm");
        }

        public override void Write(IIndexEntry entry)
        {
            throw new NotSupportedException("Write isn't supported for UniTerm");
        }

        #endregion

        #endregion inherited
    }
}
