// Stand-in for the Office core types (office.dll, Microsoft.Office.Core) the add-in and indexers use.
namespace Microsoft.Office.Core
{
    public enum MsoLanguageID
    {
        msoLanguageIDGerman = 1031,
        msoLanguageIDEnglishUS = 1033,
        msoLanguageIDGermanAustria = 3079,
        msoLanguageIDGermanLuxembourg = 4103,
        msoLanguageIDGermanLiechtenstein = 5127
    }

    public enum MsoTriState
    {
        msoTrue = -1,
        msoFalse = 0
    }
}
