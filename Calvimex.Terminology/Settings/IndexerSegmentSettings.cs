/*
 * Indexer settings that split text into sentences rather than words.
 */
#region usings
using System;

#endregion

namespace Calvimex.Terminology.Settings
{
	/// <summary>
	/// IndexerSegmentSettings class: indexes whole sentences like CheckerSegmentSettings.
	/// </summary>
	[Serializable]
	public class IndexerSegmentSettings : IndexerSettings
	{
        public override void ResetToDefault()
        {
            base.ResetToDefault();
            // Only sentence-ending punctuation and line breaks separate, so blanks and commas stay
            // inside a segment.
            SplittingSettings.Separators = new[] { '.', ':', ';', '!', '?', '\r', '\n' };
            // Segments starting with a digit are kept, unlike under the SplittingSettings default.
            SplittingSettings.IngnoreStartingWithNumbers = false;
        }
    }
}
