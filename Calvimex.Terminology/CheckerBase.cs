using System;
using System.Collections.Generic;
using System.Linq;
using Calvimex.Terminology.DataTypes;
using System.Text.RegularExpressions;
using Calvimex.Terminology.Settings;


namespace Calvimex.Terminology
{
    /// <summary>
    /// Base class for all checkers, meant to be run before and after index.
    /// Checkers main purpose is to categorize the <see cref="IWord">word</see> to <see cref="IDataSource">database</see>
    /// </summary>
    public abstract class CheckerBase : IChecker
    {
        private IDataSourceFactory _dataSourceFactory;
        private ICheckerSettings _settings = new CheckerSettings();
        /// <summary>
        /// Data sources are cached by settings key, so calls with the same key reuse one instance.
        /// </summary>
        private Dictionary<string, IDataSource> _dataSources = new Dictionary<string, IDataSource>();

        protected Dictionary<string, IDataSource> DataSources
        {
            get
            {
                return _dataSources;
            }
        }
        /// <summary>
        /// Factory to produce the current datasource
        /// </summary>
        public IDataSourceFactory DataSourceFactory
        {
            get
            {
                return _dataSourceFactory;
            }
            set
            {
                _dataSourceFactory = value;
            }
        }

        public ICheckerSettings Settings
        {
            get
            {
                return _settings;
            }
            set { 
                if (value == null)
                {
                    _settings = new CheckerSettings();
                    return;
                }
                _settings = value; 
            }
        }
        
        /// <summary>
        /// Contains the loaded Words (named after the term, identifier E.g. the key in the dictionary) 
        /// </summary>
        public Dictionary<string, IWord> Data
        {
            get
            {
                if (CurrentDataSource == null)
                {
                    // With no current source this returns a new empty dictionary each time, so
                    // lookups find nothing and adding to it has no effect.
                    return new Dictionary<string, IWord>();
                }
                return CurrentDataSource.Data;
            }
        }

        /// <summary>
        /// The current datasource
        /// </summary>
        public IDataSource CurrentDataSource { get; set; }

        public virtual void CreateData(IDataSourceSettings setting)
        {
            // Resolve runs only the first time a key is seen. Later calls only replace that
            // source's settings.
            if (DataSources.ContainsKey(setting.Key) == false)
            {
                DataSources.Add( setting.Key, DataSourceFactory.Resolve(setting));
            }
            DataSources[setting.Key].Settings = setting;
            CurrentDataSource =  DataSources[setting.Key];
            // Create runs on every call, including for a source that is already cached.
            CurrentDataSource.Create();
        }
        public virtual void ClearData(IDataSourceSettings setting)
        {
            if (DataSources.ContainsKey(setting.Key))
            {
                DataSources.Remove(setting.Key);
            }
            // CurrentDataSource is cleared even when the key was not cached or belonged to a
            // different source.
            CurrentDataSource = null;
        }
        public virtual void ReadData(IDataSourceSettings setting)
        {
            if (DataSources.ContainsKey(setting.Key) == false)
            {
                DataSources.Add(setting.Key, DataSourceFactory.Resolve(setting));
            }

            DataSources[setting.Key].Settings = setting;
            CurrentDataSource = DataSources[setting.Key];
            CurrentDataSource.Read();
        }
        public virtual void WriteData(IDataSourceSettings setting)
        {
            if (DataSources.ContainsKey(setting.Key) == false)
            {
                DataSources.Add(setting.Key, DataSourceFactory.Resolve(setting));
            }

            DataSources[setting.Key].Settings = setting;
            CurrentDataSource = DataSources[setting.Key];
            CurrentDataSource.Write();
                
        }

        /// <summary>
        /// Return <see cref="IWord">word</see> based <see cref="Dictionary<string, IWord>">dictionary</see>
        /// </summary>
        /// <param name="word"></param>
        /// <returns></returns>
        public IWord GetByKey(string word)
        {
            // The lowercase key is used unless CaseSensitive is set. Stored keys must be lowercase
            // for case-insensitive lookups to match.
            string key = word.ToLower();
            if (_settings.CaseSensitive)
            {
                key = word;
            }
            if (Data.ContainsKey(key))
            {
                return Data[key];
            }
            return null;

        }

        /// <summary>
        /// Return list of <see cref="IWord">word</see> if any exists with the <see cref="WordType">type</see>
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public IEnumerable<IWord> GetByWordType(WordType type)
        {
            // Evaluation is deferred, so it reads whatever source is current when the result is
            // enumerated.
            return from word in Data.Values where word.Type == type select word;
        }


 
        /// <summary>
        /// Gives any words stored the <see cref="Dictionary<string, IWord>">List of Words</see> that start with the key/identifier.
        /// Yields multiple words if needed. E.g. "CLR" for <br>CLR Wrapper</br> would give "CLR Wrapper Assembly", "CLR Wrapper Library".
        /// </summary>
        /// <param name="entries"></param>
        /// <returns><see cref="IWord">Words</see> or <see cref="IWord">words</see> maybe if that start with <see cref="IIndexEntry">entry</see></returns>
        public IEnumerable<IWord> GetByWordStartWith(IEnumerable<IIndexEntry> entries)
        {
            foreach (IIndexEntry entry in entries)
            {
                foreach (IWord word in GetByWordStartWith(entry.Key))
                {
                    yield return word;
                }
            }
        }

        /// <summary>
        /// Gives any words stored the <see cref="Dictionary<string, IWord>">List of Words</see> that start with the key/identifier.
        /// Yields multiple words if needed. E.g. "CLR" for <br>CLR Wrapper</br> would give "CLR Wrapper Assembly", "CLR Wrapper Library".
        /// A missing entry will call the GetByWordStartWith(string) with <see cref="String.Empty"></see>.
        /// </summary>
        /// <param name="entry"></param>
        /// <returns><see cref="IWord">Words</see> or <see cref="IWord">words</see> maybe if that start with entry</returns>
        public IEnumerable<IWord> GetByWordStartWith(IIndexEntry entry)
        {
            if (entry == null)
            {
                return GetByWordStartWith(string.Empty);
            }
            return GetByWordStartWith(entry.Key);
        }

        /// <summary>
        /// Gives any words stored the <see cref="Dictionary<string, IWord>">List of Words</see> that start with the key/identifier.
        /// Yields multiple words if needed. E.g. "CLR" for <br>CLR Wrapper</br> would give "CLR Wrapper Assembly", "CLR Wrapper Library".
        /// </summary>
        /// <param name="wordPrefix"><see cref="String">String</see> to identify term</param>
        /// <returns><see cref="IWord">Words</see> or <see cref="IWord">words</see> maybe if that start with <see cref="wordPrefix">prefix</see></returns>
        public IEnumerable<IWord> GetByWordStartWith(string wordPrefix)
        {
            // An empty prefix yields nothing, although every key would match it.
            if (wordPrefix != string.Empty)
            {
                string prefix = wordPrefix.ToLower();
                // This code is inside an iterator, so the flag is switched only once enumeration
                // starts. It is restored before any item is yielded, and the query itself never
                // reads it: the prefix is matched without case against keys of either case.
                bool oldCaseSensitive = _settings.CaseSensitive;
                _settings.CaseSensitive = false;

                IEnumerable<KeyValuePair<string, IWord>> entries = 
                    from entry in Data 
                    where entry.Key.ToLower().StartsWith(prefix) 
                    select entry;

                _settings.CaseSensitive = oldCaseSensitive;
                foreach (var entry in entries)
                {
                    // This sets Source on the shared stored word, so the last prefix that matched
                    // a word overwrites the earlier ones.
                    entry.Value.Source = wordPrefix;
                    yield return entry.Value;
                }
            }
        }


        /// <summary>
        /// Checks the <see cref="IWord">word</see> for inclusion in the index (during indexing).
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// <returns></returns>
        public virtual bool CheckRead(Object sender, IndexerEventArgs e)
        {
            // Words shorter than MinWordLength cancel the add, so AddWordToIndex indexes nothing
            // for them.
            if (e.Word.Text.Length < this.Settings.MinWordLength)
            {
                e.CancelEvent = true;
                return false;
            }
            // A word is added to Results whether or not it is found. keep only reports whether the
            // dictionary knew it.
            bool keep = CheckRead(e.Word);
            
            // Add word to results always, even if entry exists in the database.
            // Needed for words like Simple, which is a verb and a adjective
            e.Results.Add(e.Word);
            return keep;

        }

        /// <summary>
        /// Checks the <see cref="IWord">word</see> for inclusion in the index (during indexing).
        /// </summary>
        /// <param name="word"><see cref="IWord">word</see> to add to <see cref="Dictionary<string, IWord>">database</see></param>
        /// <returns></returns>
        public virtual bool CheckRead(IWord word)
        {
            if (word.Text.Length < this.Settings.MinWordLength)
            {
                return false;
            }
            string text = word.Text.ToLower();
            if (_settings.CaseSensitive)
            {
                text = word.Text;
            }
            // Unknown words are left unchanged.
            if (Data.ContainsKey(text) == false)
            {
                return false;
            }

            word.Type = Data[text].Type;
            word.Comment = Data[text].Comment;
            foreach (IWord wordAlternative in Data[text].Alternatives)
            {
                // Alternatives are added to the word's own list, so checking the same word twice
                // adds them twice.
                word.AddAlternative(wordAlternative);
            }
            return true;
        }

        /// <summary>
        /// Escapes all known <see cref="IWord">words</see> containing a separator in the string to split
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// <returns></returns>
        public bool PrepareSplitString(Object sender, SplittingEventArgs e)
        {
            string definedWords = string.Empty;
            // Only dictionary words that contain a separator are wrapped, because those are the
            // ones the split would otherwise break apart. This throws if CurrentDataSource is
            // null.
            foreach (IWord word in from item in CurrentDataSource.Data.Values where ContainsDelimiter(item) select item)
            {
                // Regex.Escape does not escape ']', so it is escaped here as well. The words are
                // joined into one alternation.
                definedWords += Regex.Escape(word.Text).Replace("]", @"\]");
                definedWords += @"|";
            }
            if (definedWords.EndsWith(@"|"))
            {
                definedWords = definedWords.Substring(0, definedWords.Length - 1);
            }
            // With no multi-word terms there is nothing to replace, and the text passes through
            // unchanged.
            if (definedWords == String.Empty)
            {
                return true;
            }

            e.StringToSplit = EscapeDefinedWords(e.StringToSplit, definedWords);

            return true;
        }

        /// <summary>
        /// Escape words found in <see cref="IndexerBase">source</see> string that corresponds to <see cref="IWord">words</see> found
        /// in this <see cref="CheckerBase">checker</see>. Used first for outputing the <see cref="CheckerBase">checkers</see> own term candidates. 
        /// </summary>
        /// <param name="text">Text to search</param>
        /// <param name="definedWords">Words that needs to be escaped in the <see cref="IIndex">Index</see></param>
        /// <returns><see cref="IWord">Words</see> that has been escapted <see cref="LanguageSettings">char</see></returns>
        private string EscapeDefinedWords(string text, string definedWords)
        {
            // Expression to match beginning, end and words defined
            string format = @"(";
            // The four branches cover a word between separators, at the start or right after the
            // last match (\G), at the end, and as the whole text. Only the surrounding separators
            // are captured and put back.
            format += @"(?<first>[{0}])(?<word>({1}))(?<last>[{0}])";
            format += @"|";
            format += @"\G(?<word>({1}))(?<last>[{0}])";
            format += @"|";
            format += @"(?<first>[{0}])(?<word>({1}))$";
            format += @"|";
            format += @"^(?<word>({1}))$";
            format += @")";
            string expression = string
                .Format(format, Settings.SplittingSettings.GetSeparatorsForRegex(string.Empty), definedWords);

            string replacement = @"${first}";
            // In a replacement string only '$' is special, so it alone is doubled.
            replacement += Settings.SplittingSettings.Escapes.Replace("$", "$$");
            replacement += @"${word}";
            replacement += Settings.SplittingSettings.Escapes.Replace("$", "$$");
            replacement += @"${last}";

            return Regex.Replace(text, expression, replacement);
        }

        private bool ContainsDelimiter(IWord word)
        {
            foreach (char c in word.Text)
            {
                // Separators are compared one character at a time.
                if (Settings.SplittingSettings.Separators.Contains(c))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Cancels the event when the word exists in the current data
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// <returns></returns>
        public bool CheckWrite(Object sender, IndexerEventArgs e)
        {
            // A word already in the dictionary cancels the save, so only new words are written.
            e.CancelEvent = CheckWrite(e.Word);
            return !e.CancelEvent;
        }

        /// <summary>
        /// Returns true if the word exists in the current data
        /// </summary>
        /// <param name="word"></param>
        /// <returns></returns>
        public bool CheckWrite(IWord word)
        {
            string text = word.Text.ToLower();
            if (_settings.CaseSensitive)
            {
                text = word.Text;
            }
            if (Data.ContainsKey(text) == false)
            {
                return false;
            }


            return true;
        }
    }
}
