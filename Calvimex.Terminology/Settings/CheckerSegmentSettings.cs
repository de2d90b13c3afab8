/*
 * Resets checker settings for segment checking: sentence and line punctuation become the
 * separators, and segments starting with a digit are kept.
 */
#region usings
using System;

#endregion

namespace Calvimex.Terminology.Settings
{
	/// <summary>
	/// CheckerSegmentSettings class.
	/// </summary>
	[Serializable]
	public class CheckerSegmentSettings : CheckerSettings
	{
        public override void ResetToDefault()
        {
            // This must come first, because it replaces the splitting settings object.
            base.ResetToDefault();
            SplittingSettings.Separators = new[] { '.', ':', ';', '!', '?', '\r', '\n' }; 
            SplittingSettings.IngnoreStartingWithNumbers = false;
        }

    }
}
