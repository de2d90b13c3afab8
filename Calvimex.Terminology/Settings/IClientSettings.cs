/*
 * Client options: a collection of marking settings, a term mining switch and case sensitivity.
 */
namespace Calvimex.Terminology.Settings
{
    public interface IClientSettings : ISettings
    {
        IMarkingSettingsCollection MarkingSettings { get; set; }
        bool EnableTermMining { get; set; }
     
        bool CaseSensitive { get; set; }
        
    }
}
