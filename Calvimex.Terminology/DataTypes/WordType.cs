/*
 * Categories a word or index entry can have; Undefined, 0, is the default.
 */
namespace Calvimex.Terminology.DataTypes {
    public enum WordType {
        Undefined = 0,
        Term,
        StopWord,
        Dont,
        Abbreviation,
        Alternative,
        Source,
        ForeignComponentName,
        NoTranslationWord,
    }
}
