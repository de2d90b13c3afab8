/*
 * Indexes System.Xml DOM content. Indicate dispatches on the exact runtime type, XmlDocument or
 * XmlElement. Both paths send the element through the base class's XPath text selection, filter
 * term candidates and fold them into a fresh DefaultIndex.
 */
using System;
using System.Linq;
using System.Xml;
using Calvimex.Terminology.DataTypes;

namespace Calvimex.Terminology
{
    class XmlDocumentIndexer : XmlIndexerBase
    {
        public override IIndex Indicate(object source)
        {
            if (source.GetType() == typeof(XmlDocument))
                return Indicate(source as XmlDocument);
            if (source.GetType() == typeof(XmlElement))
                return Indicate(source as XmlElement);
            throw new NotSupportedException("Type of object <" + source.GetType().ToString() + "> not supported in " + typeof(XmlDocumentIndexer).ToString());
        }

        protected IIndex Indicate(XmlDocument source)
        {
            var index = DefaultIndex;
            // A document with no root element has a null DocumentElement, which the base Split
            // turns into a single null word.
            Split(source.DocumentElement).Where(IsTermCandidate).Aggregate(index, AddWordToIndex);
            return index;
        }

        protected IIndex Indicate(XmlElement source)
        {
            var index = DefaultIndex;
            Split(source).Where(IsTermCandidate).Aggregate(index, AddWordToIndex);
            return index;
        }
    }
}
