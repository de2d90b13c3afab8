/*
 * Reads and writes terminology words kept in an Excel XML spreadsheet (SpreadsheetML), building on
 * XmlFileDataSource. The constructor sets the read query, the write target and a namespace manager
 * that binds the ss, x, o and html prefixes every query here uses. While reading, a word's
 * worksheet name decides its type, and the cells to the right of it supply a comment and, for some
 * types, alternatives. Write strips Excel's size attributes before the base class saves, and
 * WriteNode appends one single-cell row per entry.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Calvimex.Terminology.DataTypes;

namespace Calvimex.Terminology
{
	using Calvimex.Terminology.Properties;

	public class ExcelXmlFileDataSource : XmlFileDataSource
	{
		public ExcelXmlFileDataSource()
		{
			// Skips the first row as a header and takes the non-blank text of the first Cell
			// element in every later row.
			base.XpathRead = "/ss:Workbook/ss:Worksheet/ss:Table/ss:Row[1]/following-sibling::ss:Row/ss:Cell[1]/ss:Data//text()[normalize-space(.)!='']";
			// {0} is a format placeholder for a worksheet's ss:Name, so each write targets the
			// Table of one named sheet.
			base.XpathWrite = "/ss:Workbook/ss:Worksheet[@ss:Name='{0}']/ss:Table";
			base.Nsmgr = new ExcelNameSpaceManager(new XmlDocument().NameTable);
		}

		protected override IEnumerable<IWord> AddExtendedInformation(IWord word)
		{
			// Assumes word.Data holds the XmlText node the read query matched.
			var textNode = word.Data as XmlText;
			switch (word.Type)
			{
				case WordType.Source:
				case WordType.ForeignComponentName:
					// The first branch takes cells from the fourth Cell element on: counting the
					// word's cell as 1, Cell[2] is cell 3, and its siblings are cells 4 and
					// beyond. The second branch catches a sparse row such as A then ss:Index="4",
					// which has no cell 3. The union returns each node once.
					XmlNodeList cells = textNode.SelectNodes("ancestor::ss:Cell/following-sibling::ss:Cell[2]/following-sibling::ss:Cell//ss:Data//text()[normalize-space(.)!=''] | ancestor::ss:Cell/following-sibling::ss:Cell[@ss:Index='4']//ss:Data//text()[normalize-space(.)!='']", Nsmgr);
					foreach (XmlNode alternative in cells)
					{
						if (alternative.NodeType == XmlNodeType.Text)
						{
							word.AddAlternative(alternative.Value);
						}
					}
					break;
				default:
					break;
			}

			// Any word type gets a comment from the next Cell element; only its first non-blank
			// text node is used.
			XmlNode comment = textNode.SelectSingleNode("ancestor::ss:Cell/following-sibling::ss:Cell[1]//ss:Data//text()[normalize-space(.)!='']", Nsmgr);
			if (comment != null && comment.NodeType == XmlNodeType.Text)
			{
				word.Comment = comment.Value;
			}

			// Yields the single word, changed in place.
			yield return word;
		}

		protected override string GetXMLBasicString()
		{
			return Resources.ExcelXmlTemplate;
		}

		public override void Write()
		{

			//	Remove the Excel-generated table size attributes before writing.
			if (_doc != null)
			{
				// Appended rows would no longer match stale size counts, so every element carrying
				// any of these four attributes loses all of them.
				string xpathQuery = @"//*[@ss:ExpandedColumnCount] | //*[@ss:ExpandedRowCount] | //*[@x:FullColumns] | //*[@x:FullRows]";
				foreach (XmlNode node in _doc.SelectNodes(xpathQuery, Nsmgr))
				{
					if (node.NodeType == XmlNodeType.Element)
					{
						XmlElement e = node as XmlElement;
						if (e.HasAttribute("ExpandedColumnCount", Nsmgr.LookupNamespace("ss")))
						{
							e.Attributes.RemoveNamedItem("ExpandedColumnCount", Nsmgr.LookupNamespace("ss"));
						}
						if (e.HasAttribute("ExpandedRowCount", Nsmgr.LookupNamespace("ss")))
						{
							e.Attributes.RemoveNamedItem("ExpandedRowCount", Nsmgr.LookupNamespace("ss"));
						}
						if (e.HasAttribute("FullColumns", Nsmgr.LookupNamespace("x")))
						{
							e.Attributes.RemoveNamedItem("FullColumns", Nsmgr.LookupNamespace("x"));
						}
						if (e.HasAttribute("FullRows", Nsmgr.LookupNamespace("x")))
						{
							e.Attributes.RemoveNamedItem("FullRows", Nsmgr.LookupNamespace("x"));
						}
					}
				}
			}
			base.Write();
		}

		/// <summary>
		/// Builds Row &gt; Cell &gt; Data ss:Type="String" holding only entry.Key, so a later read
		/// gets no comment or alternatives from these rows.
		/// </summary>
		protected override void WriteNode(XmlNode rootNode, IIndexEntry entry)
		{
			XmlNode rowNode = rootNode.OwnerDocument.CreateElement("Row", Nsmgr.LookupNamespace("ss"));
			XmlNode cellNode = rootNode.OwnerDocument.CreateElement("Cell", Nsmgr.LookupNamespace("ss"));
			rowNode.AppendChild(cellNode);

			rootNode.AppendChild(rowNode);

			XmlElement dataNode = rootNode.OwnerDocument.CreateElement("Data", Nsmgr.LookupNamespace("ss"));
			cellNode.AppendChild(dataNode);

			XmlAttribute dataNodeType = rootNode.OwnerDocument.CreateAttribute("ss", "Type", Nsmgr.LookupNamespace("ss"));
			dataNodeType.Value = "String";
			dataNode.Attributes.Append(dataNodeType);
			XmlText textNode = rootNode.OwnerDocument.CreateTextNode(entry.Key);
			dataNode.AppendChild(textNode);

			// We don't write comments.
		}

		protected override WordType GetWordType(XmlText textNode)
		{
			// The sheet name decides the word type; text outside any worksheet gets WordType.Undefined.
			string xpathQuery = "ancestor::ss:Worksheet[1]/@ss:Name";
			XmlNode worksheetNode = textNode.SelectSingleNode(xpathQuery, Nsmgr);
			if (worksheetNode == null)
			{
				return WordType.Undefined;
			}
			// The base class maps the sheet name to a WordType.
			return base.GetWordType(worksheetNode.Value);
		}

	}
	/// <summary>
	/// The prefixes must match those in the XPath strings above.
	/// </summary>
	class ExcelNameSpaceManager : XmlNamespaceManager
	{
		public ExcelNameSpaceManager(XmlNameTable nameTable)
			: base(nameTable)
		{
			AddNamespace("o", "urn:schemas-microsoft-com:office:office");
			AddNamespace("x", "urn:schemas-microsoft-com:office:excel");
			AddNamespace("ss", "urn:schemas-microsoft-com:office:spreadsheet");
			AddNamespace("html", "http://www.w3.org/TR/REC-html40");
		}
	}
}
