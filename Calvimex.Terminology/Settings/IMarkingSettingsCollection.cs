using System.Collections.Generic;

namespace Calvimex.Terminology.Settings
{
    /// <summary>
    /// The marking settings of all word types.
    /// </summary>
    public interface IMarkingSettingsCollection : ICollection<IMarkingSettings>, ISettings
    {
    }
}
