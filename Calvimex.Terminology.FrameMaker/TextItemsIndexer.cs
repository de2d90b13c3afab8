/*
 * Builds an index from a collection of text items. Indicate runs each item through Split, which
 * replaces delimited spans with their inner content after removing angle-bracket tags from it. It
 * then keeps only String and Unicode items, joins their Data into one buffer, and folds the pieces
 * of that buffer into DefaultIndex through AddWordToIndex. Split yields lazily, so its regex work
 * runs while the first Aggregate enumerates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Calvimex.Terminology.DataTypes;
using Calvimex.FrameWork.FrameMaker;
using System.Text.RegularExpressions;

namespace Calvimex.Terminology.FrameMaker
{
    internal class TextItemsIndexer:IndexerBase
    {
        public override IIndex Indicate(object source)
        {
            // Only ITextItemCollection sources are accepted; any other type raises
            // NotSupportedException.
            if (!(source is ITextItemCollection))
            {
                throw new NotSupportedException(string.Concat("Type of object <", source.GetType(), "> not supported in ", typeof(ITextItemCollection)));
            }
            StringBuilder sb = new StringBuilder();
            // Items are appended with no separator, so the end of one item runs straight into the
            // start of the next in the combined text.
            Split(source as ITextItemCollection)
                .Where(IsStringItem)
                .SelectMany(Split)
                .Aggregate(sb, CombineTextItems);
            IIndex index = DefaultIndex;
            Split(sb.ToString())
                .Aggregate(index, AddWordToIndex);
            return index;
        }
        protected IEnumerable<ITextItem> Split(ITextItemCollection textItems)
        {
            foreach(ITextItem item in textItems.Items)
            {
                ITextItem newItem = item;
                // Example with Escapes set to a double quote: Data a "b<xy>c" d matches "b<xy>c",
                // the tag is removed from the content b<xy>c, and Data becomes a bc d. Because .+
                // is greedy, one match spans from the first to the last delimiter on a line.
                string newItemPattern = string.Concat("(?<quoted>", Regex.Escape(Settings.SplittingSettings.Escapes), ")", 
                                                      "(?<content>.+)?", 
                                                      "(quoted)?", 
                                                      "(content)?",
                                                      "(", Regex.Escape(Settings.SplittingSettings.Escapes), ")");
                // Any exception here is swallowed, and the item is still yielded with whatever
                // replacements were made before it.
                try
                {
                    foreach (Match match in new Regex(newItemPattern).Matches(newItem.Data))
                    {
                        string newItemValue = match.Groups["content"].Value;
                        foreach (Match markup in new Regex(@"(<(.[^\(<|>)])+>)").Matches(newItemValue))
                        {
                            newItemValue = newItemValue.Replace(markup.Value, "");
                        }
                        // Replace substitutes every occurrence of the matched text in Data, not
                        // only the one at this match's position.
                        newItem.Data = newItem.Data.Replace(match.Value, newItemValue);
                    }
                }
                catch { }
                yield return newItem;
            }
        }
        protected IEnumerable<string> Split(ITextItem textItem)
        {
            // Each item contributes exactly one string, its whole Data.
            yield return textItem.Data;
        }
        protected bool IsStringItem(ITextItem textItem)
        {
            return textItem.DataType == eFMTextItemType.String
                   || textItem.DataType == eFMTextItemType.Unicode
                   ;
        }
        protected StringBuilder CombineTextItems(StringBuilder sb, string text)
        {
            // Returning the same builder lets Aggregate keep appending to the single sb that
            // Indicate created.
            sb.Append(text);
            return sb;
        }
    }
}
