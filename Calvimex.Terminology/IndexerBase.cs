using System;
using System.Collections.Generic;
using System.Linq;
using Calvimex.Terminology.DataTypes;
using System.Text.RegularExpressions;
using Calvimex.Terminology.Settings;


namespace Calvimex.Terminology
{
    /// <summary>
    /// Base indexer class implementing general parsing functionality
    /// </summary>
    public abstract class IndexerBase : IIndexer
    {
        /// <summary>
        /// Source text, meta data is send with the event arguments
        /// </summary>
        public event IndexerEventHandler PreAddIndex;
        /// <summary>
        /// Added text, meta data is send with the event arguments
        /// </summary>
        public event IndexerEventHandler PostAddIndex;
        /// <summary>
        /// Word that will be saved, meta data is send with the event arguments
        /// </summary>
        public event IndexerEventHandler PreSaveIndex;
        /// <summary>
        /// Word that was saved, meta data is send with the event arguments
        /// </summary>
        public event IndexerEventHandler PostSaveIndex;
        /// <summary>
        /// <see cref="IWord">Words</see> and its alternatives, meta data is send as the source string with the event arguments
        /// </summary>
        public event SplittingEventHandler SplittingString;

        private IIndexerSettings _settings = new IndexerSettings();


        public IndexerBase()
        {
        }

        /// <summary>
        /// OnPreAddIndex event fires the PreAddIndex event
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnPreAddIndex(IndexerEventArgs e)
        {
            if (PreAddIndex != null)
            {
                PreAddIndex(this, e);
            }
        }

        /// <summary>
        /// OnPostAddIndex event fires the PostAddInde event
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnPostAddIndex(IndexerEventArgs e)
        {
            if (PostAddIndex != null)
            {
                PostAddIndex(this, e);
            }
        }

        /// <summary>
        /// OnPreSaveIndex event fires the PreSaveIndex event
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnPreSaveIndex(IndexerEventArgs e)
        {
            if (PreSaveIndex != null)
            {
                PreSaveIndex(this, e);
            }
        }

        /// <summary>
        /// OnPostSaveIndex event fires the PostSaveIndex event
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnPostSaveIndex(IndexerEventArgs e)
        {
            if (PostSaveIndex != null)
            {
                PostSaveIndex(this, e);
            }
        }

        /// <summary>
        /// OnSplittingString event fires the SplittingString event
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnSplittingString(SplittingEventArgs e)
        {
            if (SplittingString != null)
            {
                SplittingString(this, e);
            }
        }
        /// <summary>
        /// <see cref="IIndexerSettings"></see> used when running the indexer
        /// </summary>
        public IIndexerSettings Settings
        {
            get
            {
                return _settings; 
            }
            set
            {
                if (value == null)
                {
                    // Assigning null resets to default settings, so Settings is never null and
                    // Split can read SplittingSettings without a null check.
                    _settings = new IndexerSettings();
                    return;
                }
                _settings = value;
            }
        }

        /// <summary>
        /// Empty <see cref="IIndex">Index</see>
        /// </summary>
        public IIndex DefaultIndex
        {
            get
            {
                // Each read returns a new, separate empty Index, so adding to it never affects a
                // later read.
                return new Index();
            }
        }

        /// <summary>
        /// Method called by all method to split the source string
        /// Generates words using the calculated expression.
        /// </summary>
        /// <param name="sourceText">Text to split apart into <see cref="IWord">words</see></param>
        /// <returns><see cref="IWord">words</see> created from the split</returns>
        protected virtual IEnumerable<IWord> Split(string sourceText)
        {
            // Control characters are removed before the SplittingString event, so handlers and the
            // regex never see them.
            sourceText = RemoveControlCharacters(sourceText); // Remove control characters from text

            SplittingEventArgs e = new SplittingEventArgs(sourceText);
            // Handlers may rewrite StringToSplit, for example to wrap known multi-word terms in
            // escapes, and the split then runs on that new text instead of the input.
            OnSplittingString(e);
            if (e.CancelEvent)
            {
                // Because the method is an iterator, a cancelled split yields an empty sequence
                // rather than null.
                yield break;
            }
            string text = e.StringToSplit;
            
            // The pattern is rebuilt from the current settings on every call, so changes to
            // separators or escapes take effect on the next split.
            MatchCollection matches = CalculateRegexExpression().Matches(text);
            foreach (Match match in matches)
            {
                // Group 0 covers the whole match, and for a quoted term it includes the escape
                // strings at both ends; they are trimmed so the stored text is the term itself.
                string value = match.Groups[0].Value.Trim().Trim(Settings.SplittingSettings.Escapes.ToCharArray()).Trim();
                // A match made only of whitespace trims down to empty and is skipped, so no empty
                // word is ever yielded.
                if (value != String.Empty)
                {
                    // This tests only the first character: any non-letter there (a digit, a
                    // symbol, punctuation) drops the word, not only a leading number.
                    if (Settings.SplittingSettings.IngnoreStartingWithNumbers)
                    {
                        if (Char.IsLetter(value[0]) == false)
                        {
                            continue;
                        }
                    }
                    yield return new Word { Text = value, Type = WordType.Undefined, Source = String.Empty };
                }
            }
        }

        /// <summary>
        /// Remote all control characters if <see cref="Settings">Settings.SplittingSettings.RemoveControlCharacters</see> is <value>true</value>
        /// </summary>
        /// <param name="sourceText"></param>
        /// <returns></returns>
        private string RemoveControlCharacters(string sourceText)
        {
            if (Settings.SplittingSettings.RemoveControlCharacters == true)
            {
                // All characters 0 - 31 excluding 9, 10, 13
                for (int indx = 1; indx < 32; indx++)
                {
                    // Tab (9), line feed (10) and carriage return (13) are kept. Character 0 is
                    // never removed because the loop starts at 1.
                    if (indx != 9 && indx != 10 && indx != 13)
                    {
                        // Each Replace makes a new string, so the input is scanned once for each
                        // of the 28 removed codes.
                        sourceText = sourceText.Replace(((char)indx).ToString(), "");
                    }
                }
            }
            return sourceText;
        }


        /// <summary>
        /// All word are by default a term candidate, I.e. the output index. The indexer should decide what is a term candidate.
        /// </summary>
        /// <param name="word"><see cref="IWord">Word</see> to check</param>
        /// <returns>Returns true if term candidate</returns>
        protected virtual bool IsTermCandidate(IWord word)
        {
            return true;
        }

        /// <summary>
        /// Adds a word to the index
        /// </summary>
        /// <param name="index">Index to add the word to</param>
        /// <param name="word">Word to add to index</param>
        /// <returns>The original <see cref="IIndex">index</see> with the added word(s</returns>
        protected virtual IIndex AddWordToIndex(IIndex index, IWord word)
        {
            // Add handlers fill Results. Only those words are indexed, not the word passed in, so
            // if no handler adds anything, nothing is indexed.
            IndexerEventArgs preAddEventArgs = new IndexerEventArgs(word);
            OnPreAddIndex(preAddEventArgs);
            if (preAddEventArgs.CancelEvent)
            {
                return index;
            }

            foreach (IWord item in preAddEventArgs.Results)
            {
                if (Settings.CaseSensitive == false)
                {
                    // Lowercasing changes the shared word objects in place, so callers holding
                    // them see the new text after the add.
                    item.Text = item.Text.ToLower();
                }
                index.Add(item);
            }

            // The post-add event gets the same args, Results included, as the pre-add event.
            OnPostAddIndex(preAddEventArgs);

            return index;
        }

        /// <summary>
        /// Calculate the Regex expression for the split method
        /// </summary>
        /// <returns>Expression as a string</returns>
        protected virtual Regex CalculateRegexExpression()
        {
            // If the escape string comes first, everything up to the next escape string is taken
            // lazily as one quoted term. Otherwise a run of non-separator characters is taken.
            // Example: escape '"' and separator ' ' turn a "b c" d into a, "b c", d.
            string expression = @"(?<quoted>{0})?(?(quoted).+?{0}|([^{1}]+))";

            // Escapes is regex-escaped here. The separators go inside a character class, so
            // GetSeparatorsForRegex must return class-ready text.
            string pattern = string.Format(expression, Regex.Escape(Settings.SplittingSettings.Escapes), Settings.SplittingSettings.GetSeparatorsForRegex(string.Empty));

            return new Regex(pattern);
        }

        public abstract IIndex Indicate(object source);

        /// <summary>
        /// Orders the <see cref="IIndex">index</see> before writing the to DataBase.
        /// </summary>
        /// <param name="database">Database to write index entry to</param>
        /// <param name="index">Index to write</param>
        /// <param name="sort">How to sort, default is by length in descending order</param>
        public virtual void Save(IDataSource database, IIndex index, OrderType sort = OrderType.Length | OrderType.Descendant )
        {
            // OrderBy is a stable sort, so entries the comparer treats as equal keep their Entries
            // order when written.
            var results = index.Entries.OrderBy(c => c, new IndexEntryComparer { Sort = sort });
            foreach (IIndexEntry entry in results)
            {
                WriteIndexEntry(database, entry);
            }
        }

        /// <summary>
        /// Writes an index entry to the database unless the PreSaveIndex event is cancelled.
        /// </summary>
        /// <param name="database">DataBase to write to</param>
        /// <param name="entry">Entry to write to Database</param>
        private void WriteIndexEntry(IDataSource database, IIndexEntry entry)
        {
            // Handlers get a new Word built from the entry key and type, not the indexed word, so
            // changes they make to it never reach the database.
            IndexerEventArgs preSaveEventArgs = new IndexerEventArgs(new Word { Text = entry.Key, Type = entry.Type });
            OnPreSaveIndex(preSaveEventArgs);
            if (preSaveEventArgs.CancelEvent)
            {
                return;
            }

            // Post-save fires only after a write that did not throw.
            database.Write(entry);
            OnPostSaveIndex(preSaveEventArgs);
        }
    }
}
