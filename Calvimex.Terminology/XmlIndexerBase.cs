using System.Collections.Generic;
using System.Xml;
using Calvimex.Terminology.DataTypes;

namespace Calvimex.Terminology
{
    /// <summary>
    /// Base for the XML indexers: turns the text nodes of an element into words via the inherited
    /// string splitter.
    /// </summary>
    public abstract class XmlIndexerBase : IndexerBase
    {
        private string _xpath = ".//text()[normalize-space(.)!='']"; // select only text nodes with non-space text, below the element

        public string Xpath { get { return _xpath; } set { _xpath = value; } }

        protected virtual IEnumerable<IWord> Split(XmlElement element)
        {
            if (element == null)
            {
                yield return null;
                yield break;
            }
            foreach (XmlNode node in element.SelectNodes(Xpath))
            {
                // The XPath is settable, so non-text nodes it selects must be skipped here; CDATA
                // sections are text too.
                if (node.NodeType == XmlNodeType.Text || node.NodeType == XmlNodeType.CDATA)
                {
                    var textNode = node as XmlCharacterData;
                    foreach (var word in base.Split(textNode.Value))
                        yield return word;
                }
            }
        }
    }
}
