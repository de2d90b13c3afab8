/*
 * Marking for one word type: whether marking is on, a character format, a color and a read-only
 * label.
 */
using System;
using Calvimex.Terminology.DataTypes;


namespace Calvimex.Terminology.Settings
{
    public interface IMarkingSettings : ISettings
    {
        WordType Type { get; set; }
        bool MarkType { get; set; }
        string CharacterFormat { get; set; }
        string Color { get; set; }
        string Label { get; }
    }
}
