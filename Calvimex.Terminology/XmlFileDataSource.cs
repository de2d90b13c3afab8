/*
 * Stores term-checker word lists as XML files in one folder, named by database name and optionally
 * by language and region. Read walks the candidate files: the shared "Default" set comes first,
 * then the configured name. Each file is loaded into the shared _doc, and its non-blank value
 * texts are split into words tagged with the category they sit under; those words are folded into
 * Data. Write(entry) lazily loads or builds the language-and-region document and appends entries
 * in memory, and Write() then saves it and clears _doc. Create, Read and Write all reuse _doc, so
 * each replaces or drops whatever another left there.
 */
namespace Calvimex.Terminology
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Xml;
    using System.Xml.XPath;

    using Calvimex.Terminology.DataTypes;
    using Calvimex.Terminology.Settings;

    /// <summary>
    /// Chooses how much of the settings goes into a file name; GetXMLFileName turns each value into
    /// a path.
    /// </summary>
    public enum XmlFileNameType
    {
        OnlyName,
        NameLanguage,
        NameLanguageRegion
    }

    public class XmlFileDataSource : DataSourceBase
    {
        /// <summary>
        /// Matches non-blank text directly inside any value element at any depth below a category
        /// element under /Calvimex/TermChecker.
        /// </summary>
        private string _xpathRead = "/Calvimex/TermChecker/*//value/text()[normalize-space(.)!='']";
        /// <summary>
        /// The placeholder receives the category element name built from the entry type, for
        /// example "Terms".
        /// </summary>
        private string _xpathWrite = "/Calvimex/TermChecker/{0}";

        /// <summary>
        /// An empty manager is enough for the default paths, which use no prefixes; a replacement
        /// path with prefixes needs them registered here.
        /// </summary>
        private XmlNamespaceManager _nsmgr = new XmlNamespaceManager(new XmlDocument().NameTable);
        private string _fileExtension = ".xml";

        /// <summary>
        /// Holds either the file currently being read or the document collecting written entries;
        /// it is null between operations.
        /// </summary>
        protected XmlDocument _doc;

        public XmlFileDataSource()
        {
        }

        public string FileExtension
        {
            get { return this._fileExtension; }
            set { this._fileExtension = value; }
        }

        public XmlNamespaceManager Nsmgr
        {
            get { return this._nsmgr; }
            set { this._nsmgr = value; }
        }

        /// <summary>
        /// A replacement path must still select text nodes, because ReadNodes(XmlDocument) drops
        /// every other node kind.
        /// </summary>
        public string XpathRead
        {
            get { return this._xpathRead; }
            set { this._xpathRead = value; }
        }

        public string XpathWrite
        {
            get { return this._xpathWrite; }
            set { this._xpathWrite = value; }
        }

        internal virtual string GetXMLFileName(XmlFileNameType type)
        {
            return this.GetXMLFileName(this.Settings, type);
        }

        /// <summary>
        /// Example: with Name "Medical", language "de", region "AT" and ConnectionString
        /// "C:\terms", the three types give C:\terms\Medical.xml, Medical_de.xml and
        /// Medical_de_AT.xml. A language-and-region request whose name or region is empty or equals
        /// Wildcard gets the plain Medical.xml.
        /// </summary>
        internal virtual string GetXMLFileName(IDataSourceSettings setting, XmlFileNameType type)
        {
            var fileName = setting.Name;

            if (type == XmlFileNameType.NameLanguage && setting.Language != null && setting.Language.Name.Length > 0)
            {
                fileName += "_";
                fileName += setting.Language.Name;
            }

            if (type == XmlFileNameType.NameLanguageRegion
                && setting.Language != null && setting.Language.Name.Length > 0 && setting.Language.Name != setting.Wildcard
                && setting.Language.Region != null && setting.Language.Region.Length > 0 && setting.Language.Region != setting.Wildcard)
            {
                fileName += "_";
                fileName += setting.Language.Name;
                fileName += "_";
                fileName += setting.Language.Region;
            }

            return Path.Combine(setting.ConnectionString, fileName + this.FileExtension);
        }

        /// <summary>
        /// Writes the plain file, a language file for each available language, and a
        /// language-and-region file where a region is set; files that already exist are left as
        /// they are.
        /// </summary>
        public override void Create()
        {
            this.Create(this.GetXMLFileName(XmlFileNameType.OnlyName));
            foreach (var language in this.Settings.AvailableLanguages)
            {
                // The settings type needs a public parameterless constructor, and only connection
                // string, name and language are copied, so the path is built for this language
                // alone.
                var settingClone = (IDataSourceSettings)Activator.CreateInstance(this.Settings.GetType());
                settingClone.ConnectionString = this.Settings.ConnectionString;
                settingClone.Name = this.Settings.Name;
                settingClone.Language = new Language { Name = language.Name };

                this.Create(this.GetXMLFileName(settingClone, XmlFileNameType.NameLanguage));

                if (!string.IsNullOrEmpty(language.Region))
                {
                    settingClone.Language = new Language { Name = language.Name, Region = language.Region };
                    this.Create(this.GetXMLFileName(settingClone, XmlFileNameType.NameLanguageRegion));
                }
            }
        }

        /// <summary>
        /// Loading the skeleton overwrites whatever _doc held, which matters when
        /// ReadNodes(fileName) calls Create while reading.
        /// </summary>
        private void Create(string fileName)
        {
            if (File.Exists(fileName))
            {
                return;
            }

            if (this._doc == null)
            {
                this._doc = new XmlDocument();
            }

            this._doc.LoadXml(this.GetXMLBasicString());
            this._doc.Save(fileName);
        }

        /// <summary>
        /// Aggregate seeds with Data and hands each word to AddWord, whose return value is carried
        /// to the next word; the chain is lazy, so files are loaded one at a time as words are
        /// consumed.
        /// </summary>
        public override void Read()
        {
            this.ReadNodes()
                .SelectMany(this.ReadNodes)
                .SelectMany(this.Split)
                .SelectMany(this.AddExtendedInformation)
                .Aggregate(this.Data, this.AddWord);
            this._doc = null;

            this.ReadStopWordsSpecial();
        }

        /// <summary>
        /// Example: Name "Medical", language "de", region "AT" yields Default.xml, Default_de.xml,
        /// Default_de_AT.xml, Medical.xml, Medical_de.xml, Medical_de_AT.xml in that order.
        /// Settings.Language must not be null, because its Name is read directly.
        /// </summary>
        protected virtual IEnumerable<string> ReadNodes()
        {
            if (this.Settings.Name != "Default")
            {
                var settingClone = (IDataSourceSettings)Activator.CreateInstance(this.Settings.GetType());
                settingClone.ConnectionString = this.Settings.ConnectionString;
                settingClone.Name = "Default";
                settingClone.Language = this.Settings.Language;
                yield return this.GetXMLFileName(settingClone, XmlFileNameType.OnlyName);

                if (!string.IsNullOrEmpty(settingClone.Language.Name))
                {
                    yield return this.GetXMLFileName(settingClone, XmlFileNameType.NameLanguage);
                }

                if (!string.IsNullOrEmpty(settingClone.Language.Region))
                {
                    yield return this.GetXMLFileName(settingClone, XmlFileNameType.NameLanguageRegion);
                }
            }

            yield return this.GetXMLFileName(XmlFileNameType.OnlyName);

            if (!string.IsNullOrEmpty(this.Settings.Language.Name))
            {
                yield return this.GetXMLFileName(XmlFileNameType.NameLanguage);
            }

            if (!string.IsNullOrEmpty(this.Settings.Language.Region))
            {
                yield return this.GetXMLFileName(XmlFileNameType.NameLanguageRegion);
            }
        }


        /// <summary>
        /// Being an iterator, this loads the file only when enumeration reaches it. For a missing
        /// file, Create() writes the configured files, not necessarily this one, and leaves _doc
        /// either empty or holding the empty skeleton, so the missing file contributes no words.
        /// </summary>
        protected virtual IEnumerable<XmlText> ReadNodes(string fileName)
        {
            // Each file replaces the shared document; Read lets go of it when done (a load failure
            // at once), so Write starts from the file it saves to.
            this._doc = new XmlDocument();
            try{
                if (File.Exists(fileName))
                {
                    this._doc.LoadReadOnly(fileName);
                }
                else
                {
                    this.Create();
                }
            }
            catch(Exception){
                this._doc = null;
                throw;
            }

            foreach (XmlText item in this.ReadNodes(this._doc))
            {
                yield return item;
            }
        }

        protected virtual IEnumerable<XmlText> ReadNodes(XmlDocument doc)
        {
            foreach (XmlNode node in this._doc.SelectNodes(this.XpathRead, this.Nsmgr))
            {
                // XPath text() also matches CDATA sections; this check drops them, so the cast
                // below never yields null.
                if (node.NodeType == XmlNodeType.Text)
                {
                    yield return node as XmlText;
                }
            }
        }

        protected virtual IEnumerable<IWord> Split(XmlText textNode)
        {
            foreach (var word in base.Split(textNode.Value, this.GetWordType(textNode), string.Empty))
            {
                // Each word keeps the text node it came from, tying it back to its place in the
                // loaded document.
                word.Data = textNode;
                yield return word;
            }
        }

        /// <summary>
        /// Extension point: the default passes each word through unchanged, and an override may
        /// expand one word into several.
        /// </summary>
        protected virtual IEnumerable<IWord> AddExtendedInformation(IWord word)
        {
            yield return word;
        }

        /// <summary>
        /// Saves what Write(entry) added to the language-and-region file and then drops the
        /// document, so the next Write reloads from disk.
        /// </summary>
        public override void Write()
        {
            // Nothing is saved when no Write(entry) has run since _doc was last dropped.
            if (this._doc != null)
                this._doc.Save(this.GetXMLFileName(XmlFileNameType.NameLanguageRegion));
            this._doc = null;
        }

        public override void Write(IIndexEntry entry)
        {
            // The first entry after a drop loads the existing language-and-region file or the
            // skeleton; later entries accumulate in memory until Write().
            if (this._doc == null)
            {
                this._doc = new XmlDocument();
                if (!File.Exists(this.GetXMLFileName(XmlFileNameType.NameLanguageRegion)))
                {
                    this._doc.LoadXml(this.GetXMLBasicString());
                }
                else
                {
                    this._doc.Load(this.GetXMLFileName(XmlFileNameType.NameLanguageRegion));
                }
            }

            // Entry type "Term" selects /Calvimex/TermChecker/Terms; a type without a matching
            // element gives a null root node.
            var xpath = string.Format(this.XpathWrite, entry.Type + "s");
            var rootNode = this._doc.SelectSingleNode(xpath, this.Nsmgr);
            this.WriteNode(rootNode, entry);
        }

        protected virtual void WriteNode(XmlNode rootNode, IIndexEntry entry)
        {
            // Produces for example <Term><value>key</value></Term> under Terms, the shape the
            // default read path finds again; a null rootNode throws NullReferenceException here.
            var node = rootNode.OwnerDocument.CreateElement(entry.Type.ToString());
            var valueNode = rootNode.OwnerDocument.CreateElement("value");
            node.AppendChild(valueNode);
            rootNode.AppendChild(node);

            var text = rootNode.OwnerDocument.CreateTextNode(entry.Key);
            valueNode.AppendChild(text);
        }

        /// <summary>
        /// The five empty category elements are the targets Write(entry) selects by entry type plus
        /// "s".
        /// </summary>
        protected virtual string GetXMLBasicString()
        {
            return "<?xml version=\"1.0\"?>\n" +
                      "<Calvimex>\n" +
                      "<TermChecker>\n" + "<StopWords/>\n" + "<Abbreviations/>\n" + "<Terms/>\n" + "<Donts/>\n" +
                      "<Undefineds/>\n" + "</TermChecker>\n" + "</Calvimex>\n";
        }

        protected virtual WordType GetWordType(XmlText textNode)
        {
            // Selects the child of TermChecker that contains the text, such as Terms, whose name
            // decides the word type.
            var xpath = "ancestor::*[parent::TermChecker]";
            var category = textNode.SelectSingleNode(xpath);

            if (category == null)
            {
                // Text outside a category element gets WordType.Undefined.
                return WordType.Undefined;
            }

            return this.GetWordType(category.Name);
        }
    }
}
