/*
 * Builds a term index from LINQ to XML content. Indicate accepts only an exact XDocument or
 * XElement; for a document it starts from the root. It walks every text and CDATA node in that
 * subtree and splits each non-empty value into words with the base string splitter. The term
 * candidates are then folded into a fresh DefaultIndex. Unlike the XmlElement path, the Xpath
 * property plays no part here.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using Calvimex.Terminology.DataTypes;

namespace Calvimex.Terminology
{
    public class XDocumentIndexer : XmlIndexerBase
    {
        public override IIndex Indicate(object source)
        {
            // The type test is exact, so a subclass of XDocument or XElement falls through to the
            // exception.
            if (source.GetType() == typeof(XDocument))
                return Indicate(source as XDocument);
            if (source.GetType() == typeof(XElement))
                return Indicate(source as XElement);
            throw new NotSupportedException("Type of object <" + source.GetType().ToString() + "> not supported in " + typeof(XmlDocumentIndexer).ToString());
        }


        protected IIndex Indicate(XDocument source)
        {
            var index = DefaultIndex;
            Split(source.Root).Where(IsTermCandidate).Aggregate(index, AddWordToIndex);
            return index;
        }

        protected IIndex Indicate(XElement source)
        {
            var index = DefaultIndex;
            Split(source).Where(IsTermCandidate).Aggregate(index, AddWordToIndex);
            return index;
        }
        /// <summary>
        /// A null element, such as the root of an empty XDocument, yields a single null word rather
        /// than an empty sequence.
        /// </summary>
        protected virtual IEnumerable<IWord> Split(XElement element)
        {
            if (element == null)
            {
                yield return null;
            }
            else
            {
                // DescendantNodes covers the whole subtree; CDATA nodes report their own node type
                // and are text as well.
                foreach (XNode node in element.DescendantNodes().Where(c=>c.NodeType == XmlNodeType.Text || c.NodeType == XmlNodeType.CDATA))
                {
                   		XText text = node as XText;
						if (text != null) {
							// Only empty values are skipped; whitespace-only text still reaches
							// the string splitter.
							if (text.Value != string.Empty)
							{
								foreach (IWord word in base.Split(text.Value))
									yield return word;
							}
						}
					
                }
            }
        }
    }
}
