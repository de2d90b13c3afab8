/*
 * Bridges a Word instance and a term application that is resolved from a configuration file.
 * Callers get one shared adapter and must call Init with the Word application before the rest.
 * Init sets the term application's language from Word's language and subscribes to space, return
 * and punctuation key events. Each of those keys triggers a live check of the text just before the
 * cursor. Batch checking has the term application index a document or selection, then searches
 * Word for each entry of a marked type and applies that type's character format. Find, replace and
 * alternatives look-up share one rule for whole-word matching.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Remoting.Lifetime;
using System.Windows.Forms;
using Calvimex.FrameWork;
using Calvimex.FrameWork.Licensing;
using Calvimex.FrameWork.Utilities;
using Calvimex.Terminology.DataTypes;
using Calvimex.Terminology.Client.MSOffice.Word2010.Plugin.Properties;
using Calvimex.Terminology.Client.MSOffice.MSWord.Extensions;

namespace Calvimex.Terminology.Client.MSOffice.MSWord
{

    public class TermCheckerAdapter : MarshalByRefObject, IClientExtensions
    {
        #region static fields
        private static string _termAppTypeName = "TermApplication";
        private static string _configurationFileName = "Calvimex.Terminology.Application.dll.config";
        /// <summary>
        /// Built once, when the type is first used, from the current AppDomain's base directory.
        /// </summary>
        private static string _configurationFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, _configurationFileName);

        /// <summary>
        /// Shared across the process: Init sets _editor, and GetInstance and Free manage _instance.
        /// </summary>
        private static Microsoft.Office.Interop.Word.Application _editor = null;
        private static TermCheckerAdapter _instance = null;

        private static bool _liveCheckEnabled = false;

        public static bool LiveCheckEnabled
        {
            get { return _liveCheckEnabled; }
            // Also pushes the value to KeyboardHandler.Instance.IsActive, so the field and the
            // handler stay in step only when the value is changed through this property.
            set
            {
                _liveCheckEnabled = value;
                KeyboardHandler.Instance.IsActive = _liveCheckEnabled;
            }
        }
        #endregion

        #region fields
        /// <summary>
        /// _termapp stays null until Init. _isInit becomes true only at the very end of Init, so an
        /// exception during resolving or configuring leaves it false.
        /// </summary>
        IApplication _termapp = null;
        bool _isInit = false;
        #endregion

        #region contructors

        /// <summary>
        /// Default protected contructor (singleton)
        /// </summary>
        protected TermCheckerAdapter()
        {
        }

        #endregion

        #region public method
        /// <summary>
        /// Creates the adapter on the first call and returns the same object after that. Once Free
        /// has cleared it, the next call builds a new adapter that needs Init again.
        /// </summary>
        public static TermCheckerAdapter GetInstance()
        {
            if (_instance == null)
                _instance = new TermCheckerAdapter();
            return _instance;
        }

        /// <summary>
        /// Undoes the three subscriptions made by Init and drops the shared instance. _editor and
        /// LiveCheckEnabled keep their values.
        /// </summary>
        public void Free()
        {
            KeyboardHandler.Instance.ReturnPressed -= Instance_ReturnPressed;
            KeyboardHandler.Instance.SpacePressed -= Instance_SpacePressed;
            KeyboardHandler.Instance.PunctuationKeyPressed -= Instance_PunctuationKeyPressed;

            _instance = null;
        }

        /// <summary>
        /// Each call subscribes the keyboard handlers again, so calling Init twice makes every key
        /// event run the check twice.
        /// </summary>
        public void Init(Microsoft.Office.Interop.Word.Application app)
        {
            if (app == null)
                throw new ArgumentNullException("Word.Application");

            _editor = app;

            // The term application object is built by ObjectBuilder from the type name and the
            // configuration file. The result is then given this adapter through Init(this), so it
            // can call back into it.
            _termapp = ObjectBuilder.Resolve<IApplication>(_editor.Name, _termAppTypeName, _configurationFile, _editor.Name);
            _termapp.Init(this);

            // Any of the four listed German locales selects "de". Every other Word language, Swiss
            // German included, falls back to "en".
            if (_editor.Language == Microsoft.Office.Core.MsoLanguageID.msoLanguageIDGerman ||
                _editor.Language == Microsoft.Office.Core.MsoLanguageID.msoLanguageIDGermanAustria ||
                _editor.Language == Microsoft.Office.Core.MsoLanguageID.msoLanguageIDGermanLiechtenstein ||
                _editor.Language == Microsoft.Office.Core.MsoLanguageID.msoLanguageIDGermanLuxembourg)
                _termapp.Language = "de";
            else
                _termapp.Language = "en";

            KeyboardHandler.Instance.ReturnPressed += Instance_ReturnPressed;
            KeyboardHandler.Instance.SpacePressed += Instance_SpacePressed;
            KeyboardHandler.Instance.PunctuationKeyPressed += Instance_PunctuationKeyPressed;

            _isInit = true;
        }
        public bool IsInit { get { return _isInit; } }

        public bool EnableTermMining
        {
            // False before Init, and also false when the term application has no client settings.
            get
            { return IsInit && (_termapp.ClientSettings != null && _termapp.ClientSettings.EnableTermMining); }
        }

        public ILicenseModule LicenseInfo
        {
            get
            {
                // Before Init there is no term application, so null is returned. After it, the
                // Plus product gets the Plus Word module and every other product gets the standard
                // one.
                if (IsInit)
                {
                    if (_termapp.Product == ProductType.CalvimexTermCheckPlus)
                        return _termapp.LicenseValidator.GetModule("FNTermCheckPlusWord");
                    else
                        return _termapp.LicenseValidator.GetModule("FNTermCheckWord");
                }
                return null;
            }
        }

        /// <summary>
        /// Show the configuration form
        /// </summary>
        public bool ShowOptions()
        {
            // Requires Init, because _termapp is used directly here. The method always reports
            // true.
            _termapp.ChangeConfiguration();

            return true;
        }
        /// <summary>
        /// Show help file
        /// </summary>
        public bool ShowHelp()
        {
            _termapp.ShowHelp();

            return true;
        }

        /// <summary>
        /// Activate the addIn
        /// </summary>
        public void ActivateCalvimex()
        {
            _termapp.LicenseValidator.Activate();
        }

        /// <summary>
        /// Deactivate the addIn
        /// </summary>
        public void DeactivateCalvimex()
        {
            _termapp.LicenseValidator.Deactivate();
        }

        /// <summary>
        /// Do the term mining
        /// </summary>
        public bool TermMining()
        {
            return TermMining(false);
        }
        /// <summary>
        /// Mines either the selection or the whole active document and shows a success or error
        /// box. It returns false without any message before Init or when no document is open.
        /// </summary>
        public bool TermMining(bool currentSelection)
        {
            bool bResult = false;
            if (!IsInit) return bResult;

            if (_editor.Documents.Count <= 0) return bResult;

            if (currentSelection)
                bResult = _termapp.TermMining(_editor.Selection);
            else
                bResult = _termapp.TermMining(_editor.ActiveDocument);

            if (bResult)
                MessageBox.Show(Resources.TERMMINING_SUCCESS);
            else
                MessageBox.Show(Resources.TERMMINING_ERROR);

            return bResult;
        }

        /// <summary>
        /// Do the term checking
        /// </summary>
        public bool TermChecking()
        {
            return TermChecking(false);
        }
        /// <summary>
        /// Removes the earlier term-check bookmarks and re-adds the marking styles before marking,
        /// so a second run starts from an unmarked document. Once past the guards it returns true,
        /// even when an error box was shown.
        /// </summary>
        public bool TermChecking(bool currentSelection)
        {
            if (!IsInit) return false;

            if (_editor.Documents.Count <= 0) return false;
            // Initialize bookmark counter
            WordBookmarksExtension.BookmarkCounter = 0; //Reset counter
            // Marking settings are handed to WordRangeExtension through a static field. The same
            // field is also set in GetDefaultRange and GetMarkedRange before ranges are handled.
            WordRangeExtension.MarkingSettings = _termapp.ClientSettings.MarkingSettings;

            _editor.ActiveDocument.RemoveTermCheckBookmarks();
            _editor.ActiveDocument.AddTermCheckStyles(_termapp.ClientSettings.MarkingSettings);
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                // Declared as object because Indicate accepts either the Selection or the
                // Document.
                object range = null;
                if (currentSelection)
                    range = _editor.Selection;
                else
                    range = _editor.ActiveDocument;

                Cursor.Current = Cursors.WaitCursor;
                IIndex index = _termapp.Indicate(range);

                Cursor.Current = Cursors.WaitCursor;
                // Only marking settings with MarkType set take part, and each marks the index
                // entries of its own Type. For example, with settings {Type X, MarkType true} and
                // {Type Y, MarkType false}, only entries of type X are searched and formatted.
                foreach (var item in from c in _termapp.ClientSettings.MarkingSettings where c.MarkType select c)
                {
                    IIndexEntry[] indexEntries = index.ToArray();
                    foreach (IIndexEntry vocabularyEntry in from c in indexEntries where c.Type == item.Type select c)
                    {
                        TermChecking(vocabularyEntry.ToWord(), currentSelection, item.CharacterFormat);
                    }
                }
            }
            catch (WordBookmarkException exceptBook)
            {
                string sMessage = Resources.EXCEPTION_BOOKMARK + "\n";
                MessageBox.Show(sMessage + exceptBook.Message);
            }
            catch (Exception ex)
            {
                string sMessage = Resources.EXCEPTION_INDICATING + "\n";
                MessageBox.Show(sMessage + ex.Message);
            }

            Cursor.Current = Cursors.Default;

            return true;
        }

        /// <summary>
        /// Whole-word matching is used only when the search text contains none of the indexer's
        /// separators and no '-'. For example, with separators {' ', '/'}, "well-known" and "A/B"
        /// are searched as plain substrings, while "term" is searched as a whole word. Every other
        /// search method here uses the same rule.
        /// </summary>
        private void TermChecking(IWord searchWord, bool currentSelection, string charFmt)
        {
            bool wholeWordsOnly;

            if (_termapp.IndexerSettings.SplittingSettings.Separators.Union(new char[] { '-' }).Intersect(searchWord.Text.ToCharArray()).Count() > 0)
                wholeWordsOnly = false;
            else
                wholeWordsOnly = true;

            if (currentSelection)
                _editor.Selection.FindAll(searchWord.Text, charFmt, wholeWordsOnly, _termapp.ClientSettings.CaseSensitive);
            else
                _editor.ActiveDocument.FindAll(searchWord.Text, charFmt, wholeWordsOnly, _termapp.ClientSettings.CaseSensitive);
        }
        /// <summary>
        /// Range variant used by live checking. A null range is ignored.
        /// </summary>
        private void TermChecking(IWord searchWord, Microsoft.Office.Interop.Word.Range range, string charFmt)
        {
            if (range == null)
                return;

            bool wholeWordsOnly;

            if (_termapp.IndexerSettings.SplittingSettings.Separators.Union(new char[] { '-' }).Intersect(searchWord.Text.ToCharArray()).Count() > 0)
                wholeWordsOnly = false;
            else
                wholeWordsOnly = true;

            range.FindAll(searchWord.Text, charFmt, wholeWordsOnly, _termapp.ClientSettings.CaseSensitive);
        }

        /// <summary>
        /// Removes all formats
        /// </summary>
        public bool RemoveSpecFormats()
        {
            // Returns false before Init or when no document is open. Otherwise it removes the
            // term-check bookmarks first and then the styles named in the marking settings.
            if (!IsInit) return false;

            if (_editor.Documents.Count <= 0) return false;

            _editor.ActiveDocument.RemoveTermCheckBookmarks();
            _editor.ActiveDocument.RemoveTermCheckStyles(_termapp.ClientSettings.MarkingSettings);

            return true;
        }

        /// <summary>
        /// Find all matches for the given word
        /// </summary>
        /// <returns>number of matches</returns>
        public FindReplaceResult Find(IWord searchWord)
        {
            // Searches from the current selection and wraps around the document (wdFindContinue).
            return Find(searchWord, Microsoft.Office.Interop.Word.WdFindWrap.wdFindContinue);
        }

        /// <summary>
        ///  Replace the selected word with the given word
        /// </summary>
        /// <returns>number of matches</returns>
        public FindReplaceResult Replace(IWord searchWord, IWord replaceWord)
        {
            return Replace(searchWord, replaceWord, Microsoft.Office.Interop.Word.WdFindWrap.wdFindContinue);
        }

        public FindReplaceResult ReplaceAll(IWord searchWord, IWord replaceWord)
        {
            // Collapses the selection to the start of the document before replacing.
            _editor.Selection.SetRange(_editor.ActiveDocument.Content.Start, _editor.ActiveDocument.Content.Start);

            bool wholeWordsOnly;

            if (_termapp.IndexerSettings.SplittingSettings.Separators.Union(new char[] { '-' }).Intersect(searchWord.Text.ToCharArray()).Count() > 0)
                wholeWordsOnly = false;
            else
                wholeWordsOnly = true;

            FindReplaceResult result = new FindReplaceResult();

            // Replaces in the main text and in the shapes of the content range. Only the two match
            // counts are added into a new result.
            result.Matches += _editor.ActiveDocument.Content.ReplaceAll(searchWord, replaceWord, wholeWordsOnly, _termapp.ClientSettings.CaseSensitive).Matches;
            result.Matches += _editor.ActiveDocument.Content.ShapeRange.ReplaceAll(searchWord, replaceWord, wholeWordsOnly, _termapp.ClientSettings.CaseSensitive).Matches;
            return result;
        }
        #endregion
        #region private methods
        private FindReplaceResult Find(IWord searchWord, Microsoft.Office.Interop.Word.WdFindWrap wrapBehaviour)
        {
            bool wholeWordsOnly;

            if (_termapp.IndexerSettings.SplittingSettings.Separators.Union(new char[] { '-' }).Intersect(searchWord.Text.ToCharArray()).Count() > 0)
                wholeWordsOnly = false;
            else
                wholeWordsOnly = true;

            return _editor.Selection.Range.Find(searchWord, wrapBehaviour, wholeWordsOnly, _termapp.ClientSettings.CaseSensitive);
        }
        /// <summary>
        /// Same as the other Find, but also passes a revision type on to the range Find extension.
        /// </summary>
        private FindReplaceResult Find(IWord searchWord, Microsoft.Office.Interop.Word.WdRevisionType ignoreRevision, Microsoft.Office.Interop.Word.WdFindWrap wrapBehaviour)
        {
            bool wholeWordsOnly;

            if (_termapp.IndexerSettings.SplittingSettings.Separators.Union(new char[] { '-' }).Intersect(searchWord.Text.ToCharArray()).Count() > 0)
                wholeWordsOnly = false;
            else
                wholeWordsOnly = true;

            return _editor.Selection.Range.Find(searchWord, ignoreRevision, wrapBehaviour, wholeWordsOnly, _termapp.ClientSettings.CaseSensitive);
        }
        private FindReplaceResult Replace(IWord searchWord, IWord replaceWord, Microsoft.Office.Interop.Word.WdFindWrap wrapBehaviour)
        {
            bool wholeWordsOnly;

            if (_termapp.IndexerSettings.SplittingSettings.Separators.Union(new char[] { '-' }).Intersect(searchWord.Text.ToCharArray()).Count() > 0)
                wholeWordsOnly = false;
            else
                wholeWordsOnly = true;

            return _editor.Selection.Range.Replace(searchWord, replaceWord, wrapBehaviour, wholeWordsOnly, _termapp.ClientSettings.CaseSensitive);
        }

        #endregion

        #region keyboard handler
        /// <summary>
        /// All three key handlers re-check the text just before the cursor and return the result to
        /// KeyboardHandler.
        /// </summary>
        bool Instance_PunctuationKeyPressed(object sender, KeyPressedEventArgs args)
        {
            return CheckCurrentSelection();
        }
        bool Instance_SpacePressed(object sender, KeyPressedEventArgs args)
        {
            return CheckCurrentSelection();
        }
        bool Instance_ReturnPressed(object sender, KeyPressedEventArgs args)
        {
            return CheckCurrentSelection();
        }
        public bool CheckCurrentSelection()
        {
            // When the selection contains no paragraph there is nothing to check, and true is
            // returned.
            if (_editor.Selection.Paragraphs.Count == 0)
                return true;

            return CheckRange(_editor.Selection.Range);
        }
        /// <summary>
        /// Clears the term-check styling and bookmarks before checking again, so text that no
        /// longer matches loses its mark. It returns true in every path.
        /// </summary>
        public bool CheckRange(Microsoft.Office.Interop.Word.Range r)
        {
            Microsoft.Office.Interop.Word.Range range = GetDefaultRange(r);
            if (range == null)
                return true;

            // An error while clearing the style is swallowed, so bookmark removal and the re-check
            // still run.
            try
            {
                // Clear character styles
                if (range.HasTermCheckStyle())
                    range.Application.Selection.ClearCharacterStyle();
            }
            catch { } // Don't do anything 

            // Now remove bookmarks
            if (range.HasTermCheckBookmark())
                range.RemoveTermCheckBookmarks();

            return TermCheckingLiveCheck(range);
        }
        /// <summary>
        /// Works on a duplicate so the caller's range and selection are left unchanged. The start
        /// is moved back two characters, so with the cursor at 10 after "term " the range begins at
        /// 8, inside the word just typed. MoveToLeftSegment then adjusts it, and null means there
        /// is no text to check.
        /// </summary>
        Microsoft.Office.Interop.Word.Range GetDefaultRange(Microsoft.Office.Interop.Word.Range r)
        {
            Microsoft.Office.Interop.Word.Range result = r.Duplicate;
            object what = Microsoft.Office.Interop.Word.WdUnits.wdCharacter;
            object count = -2;
            result.MoveStart(ref what, ref count);

            if (result.Text == null) return null;

            result.MoveToLeftSegment();

            if (string.IsNullOrEmpty(result.Text)) return null;

            WordRangeExtension.MarkingSettings = _termapp.ClientSettings.MarkingSettings;

            return result;
        }
        /// <summary>
        /// Like GetDefaultRange, but it returns null unless the range already carries a term-check
        /// style, and it widens with SelectMarkedRange. It serves CheckAlternatives and
        /// ReplaceTerm.
        /// </summary>
        Microsoft.Office.Interop.Word.Range GetMarkedRange(Microsoft.Office.Interop.Word.Range r)
        {
            if (!r.HasTermCheckStyle()) return null;

            // Set Range
            Microsoft.Office.Interop.Word.Range result = r.Duplicate;
            object what = Microsoft.Office.Interop.Word.WdUnits.wdCharacter;
            object count = -2;
            result.MoveStart(ref what, ref count);

            if (result.Text == null) return null;

            result.SelectMarkedRange();

            if (string.IsNullOrEmpty(result.Text)) return null;

            WordRangeExtension.MarkingSettings = _termapp.ClientSettings.MarkingSettings;

            return result;
        }
        /// <summary>
        /// Makes sure the marking styles exist in the active document, and has the term application
        /// check a copy of the range. It then marks entries the same way batch checking does, but
        /// only inside the range. Errors are shown and swallowed, and it always returns true.
        /// </summary>
        bool TermCheckingLiveCheck(Microsoft.Office.Interop.Word.Range range)
        {
            _editor.ActiveDocument.AddTermCheckStyles(_termapp.ClientSettings.MarkingSettings);
            try
            {
                if (range == null)
                    return true;

                var index = _termapp.Check(range.Duplicate);

                foreach (var item in from c in _termapp.ClientSettings.MarkingSettings where c.MarkType select c)
                {
                    IIndexEntry[] indexEntries = index.ToArray();
                    foreach (IIndexEntry vocabularyEntry in from c in indexEntries where c.Type == item.Type select c)
                    {
                        // Each entry is searched in its own copy of the segment, so a search that
                        // redefines the range it is given, as Word's Find does on a hit, cannot
                        // shrink the range used for the next entry.
                        Microsoft.Office.Interop.Word.Range rangeDuplicated = range.Duplicate;
                        TermChecking(vocabularyEntry.ToWord(), rangeDuplicated, item.CharacterFormat);
                    }
                }
            }
            catch (WordBookmarkException exceptBook)
            {
                string sMessage = Resources.EXCEPTION_BOOKMARK + "\n";
                MessageBox.Show(sMessage + exceptBook.Message);
            }
            catch (Exception ex)
            {
                string sMessage = Resources.EXCEPTION_INDICATING + "\n";
                MessageBox.Show(sMessage + ex.Message);
            }

            return true;
        }

        /// <summary>
        /// Look up the alternatives for the selected word
        /// </summary>
        public IEnumerable<string> CheckAlternatives()
        {
            Microsoft.Office.Interop.Word.Range range = GetMarkedRange(_editor.Selection.Range);
            if (range != null && range.HasTermCheckStyle())
            {
                IIndex index = _termapp.Check(range.Duplicate);
                foreach (var item in from c in _termapp.ClientSettings.MarkingSettings where c.MarkType select c)
                {
                    IIndexEntry[] indexEntries = index.ToArray();
                    foreach (IIndexEntry indexEntry in from c in indexEntries where c.Type == item.Type select c)
                    {
                        foreach (object alternative in indexEntry.Alternatives)
                        {
                            IWord word = alternative as IWord;

                            if (word == null) continue;

                            if (!string.IsNullOrEmpty(word.Text))
                                yield return word.Text;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Replace the selected with the given text
        /// </summary>
        /// <param name="text">text to replace selected text</param>
        public void ReplaceTerm(string text)
        {
            // Does nothing unless the selection lies in a marked range. The term-check style and
            // bookmarks are removed before the text is overwritten.
            Microsoft.Office.Interop.Word.Range range = GetMarkedRange(_editor.Selection.Range);
            if (range != null && range.HasTermCheckStyle())
            {
                range.ClearTermCheckCharacterStyle();
                if (range.HasTermCheckBookmark())
                    range.RemoveTermCheckBookmarks();
                range.Text = text;
            }
        }
        #endregion
        /// <summary>
        /// Only a lease still in the Initial state can be configured. The 365-day settings keep the
        /// remoted adapter alive for a year after it is created and again after each call.
        /// </summary>
        public override object InitializeLifetimeService()
        {
            var l = (ILease)base.InitializeLifetimeService();
            if (l.CurrentState == LeaseState.Initial)
            {
                l.InitialLeaseTime = TimeSpan.FromDays(365);
                l.SponsorshipTimeout = TimeSpan.FromDays(365);
                l.RenewOnCallTime = TimeSpan.FromDays(365);
            }
            return l;
        }
    }
}
