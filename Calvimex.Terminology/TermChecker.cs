namespace Calvimex.Terminology
{
    /// <summary>
    /// The name TermChecker is derived from two basic words : 'Terminology' and 'Checker'.
    /// </summary>
    public class TermChecker : CheckerBase
    {
        #region Public Constructors

        /// <summary>
        /// Adds nothing itself; CheckerBase's parameterless constructor runs first and does all
        /// setup.
        /// </summary>
        public TermChecker()
        {
        }

        #endregion
    }
}
