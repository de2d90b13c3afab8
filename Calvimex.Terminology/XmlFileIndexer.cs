/*
 * Indexes one XML file given by its path. The file is parsed into an XmlDocument, and its root
 * goes through the base class's XPath text splitting. Term candidates are added to a fresh index.
 */
using System;
using System.Linq;
using System.Xml;
using Calvimex.Terminology.DataTypes;

namespace Calvimex.Terminology
{
    public class XmlFileIndexer : XmlIndexerBase
    {
        public override IIndex Indicate(object fileName)
        {
            if (fileName.GetType() != typeof (string)) throw new NotSupportedException("Type of object <" + fileName.GetType().ToString() + "> not supported in " + typeof(XmlFileIndexer).ToString());
            var index = DefaultIndex;
            Split(fileName as string).Where(IsTermCandidate).Aggregate(index, AddWordToIndex);
            return index;
        }

        protected override System.Collections.Generic.IEnumerable<IWord> Split(string fileName)
        {
            // Inline DTDs are parsed, but with no resolver no external DTD or entity is fetched.
            var settings = new XmlReaderSettings() {DtdProcessing = DtdProcessing.Parse, XmlResolver = null};
            var doc = new XmlDocument();
            using (var reader = XmlReader.Create(fileName, settings))
                doc.Load(reader); // this will throw naturally enough

            // The file is read eagerly here, while the returned word sequence is produced lazily.
            return Split(doc.DocumentElement);
        }
    }
}
