/*
 * Parses an XML string with LoadXml and indexes the term candidates found in its selected text
 * nodes; only exact string input is accepted.
 */
using System;
using System.Linq;
using System.Xml;
using Calvimex.Terminology.DataTypes;

namespace Calvimex.Terminology
{
    class XmlStringIndexer : XmlIndexerBase
    {
        public override IIndex Indicate(object source)
        {
            if (source.GetType() != typeof (string)) throw new NotSupportedException("Type of object <" + source.GetType().ToString() + "> not supported in " + typeof(XmlStringIndexer).ToString());
            var doc = new XmlDocument();
            // With a null resolver, external DTDs and entities are not fetched during LoadXml.
            doc.XmlResolver = null;
            doc.LoadXml(source as string);
            var index = DefaultIndex;
            Split(doc.DocumentElement).Where(IsTermCandidate).Aggregate(index, AddWordToIndex);
            return index;
        }
    }
}
