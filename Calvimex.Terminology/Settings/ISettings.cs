/*
 * Base for every settings type: a round trip to and from a string, and a reset to defaults.
 */
namespace Calvimex.Terminology.Settings
{
    public interface ISettings
    {
        string Serialize();
        void Deserialize(string data);
        void ResetToDefault();

    }
}
