/*
 * Provides the shared base for word data sources: a dictionary of words keyed by text, which
 * derived classes fill through Split and AddWord. Split turns a semicolon-separated line into
 * typed words. AddWord merges each word into the dictionary, folding case unless the settings say
 * otherwise, and keeps the stored type when the incoming word has none. The stop-word helpers read
 * up to two text files from the folder named by the settings' connection string and feed them
 * through the same path. Settings must be assigned before any word is added, because building the
 * key reads it.
 */
#region usings
using System.Collections.Generic;
using System.Linq;
using System;
using Calvimex.Terminology.DataTypes;
using Calvimex.Terminology.Settings;
using System.IO;
#endregion

namespace Calvimex.Terminology
{
	/// <summary>
	/// DataSourceBase class.
	/// </summary>
	public abstract class DataSourceBase : IDataSource
	{
        #region Members

        /// <summary>
        /// Maps each word's key (lower-cased text, or the exact text when case sensitive) to the
        /// last word stored under it.
        /// </summary>
        private Dictionary<String, IWord> _data = new Dictionary<string, IWord>();

        #endregion Members

        #region construction

        /// <summary>
		/// Standard constructor .
		/// </summary>
		protected DataSourceBase()
		{
        }

        #endregion

        #region IDataSource Members

        public abstract void Create();

		public abstract void Read();

		public abstract void Write();

		public abstract void Write(IIndexEntry entry);

		/// <summary>
		/// The setter swaps in a whole dictionary, and later AddWord calls from
		/// ReadStopWordsSpecial fill whichever instance is current.
		/// </summary>
		public Dictionary<string, IWord> Data
		{
			get
			{
				return _data;
			}
			set
			{
				_data = value;
			}
		}
        public IDataSourceSettings Settings
        {
            get;
            set;
        }

		/// <summary>
		/// Entries are not trimmed and empty ones are dropped, so "Foo;bar;;3x; baz" yields Foo and
		/// bar, while 3x and " baz" are skipped because their first character is not a letter.
		/// </summary>
		protected virtual IEnumerable<IWord> Split(string text, WordType type, string source)
		{
			string[] names = text.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
			foreach (string name in names)
			{
				// RemoveEmptyEntries guarantees that name has at least one character here.
				if (char.IsLetter(name[0]))
				{
					yield return new Word { Text = name, Type = type, Source = source };
				}
			}
		}

        /// <summary>
        /// Returns the same dictionary it was given, which lets it serve as the Aggregate step in
        /// ReadStopWordsSpecial. For example, with case folding, adding "ABC" typed Undefined over
        /// a stored "abc" typed Term changes the incoming word to Term and stores it under key
        /// "abc".
        /// </summary>
        protected virtual Dictionary<String, IWord> AddWord(Dictionary<String, IWord> data, IWord word)
		{
			String key = word.Text.ToLower();
			if (Settings.CaseSensitive)
			{
				key = word.Text;
			}

			if (!data.ContainsKey(key))
			{
				data.Add(key, word);
				return data;
			}

			if (word.Type == WordType.Undefined)
			{
				word.Type = data[key].Type;
			}
			data[key] = word;
			return data;
		}

        /// <summary>
        /// Writes entries one at a time through the abstract per-entry overload, in the index's
        /// enumeration order.
        /// </summary>
        public virtual void Write(IIndex idx)
		{
			foreach (IIndexEntry entry in idx.Entries)
			{
				Write(entry);
			}
		}

		# endregion

		#region helper

        protected virtual WordType GetWordType(string name)
        {            

            // Matches the plural of an enum name, for example "Terms" for Term. Any unknown name
            // falls back to Undefined.
            if (name == WordType.Dont + "s")
            {
                return WordType.Dont;
            }
            if (name == WordType.Term + "s")
            {
                return WordType.Term;
            }
            if (name == WordType.StopWord + "s")
            {
                return WordType.StopWord;
            }
            if (name == WordType.Abbreviation + "s")
            {
                return WordType.Abbreviation;
            }
            if (name == WordType.Source + "s")
            {
                return WordType.Source;
            }
            if (name == WordType.ForeignComponentName + "s")
            {
                return WordType.ForeignComponentName;
            }
            if (name == WordType.NoTranslationWord + "s")
            {
                return WordType.NoTranslationWord;
            }
            if (name == WordType.Undefined + "s")
            {
                return WordType.Undefined;
            }

            return WordType.Undefined;
        }

        #endregion

        #region StopWords
        /// <summary>
        /// The pipeline is lazy, so Aggregate drives the file reading. Its result is discarded
        /// because Data is filled in place.
        /// </summary>
        protected virtual void ReadStopWordsSpecial()
        {
            GetSpecialStopWordFiles()
                .Where(CheckSpecialStopWordFileExists)
                    .SelectMany(ReadSpecialStopWords)
                        .Aggregate(Data, AddWord);            
        }

        /// <summary>
        /// The basic list comes first, so an entry repeated in the file named after Settings.Name
        /// replaces it and carries that file as its Source.
        /// </summary>
        protected virtual IEnumerable<string> GetSpecialStopWordFiles()
        {
            yield return GetBasicStopWordsFileName(); 
            yield return GetDBSpecificStopWordsFileName(); 
        }

        protected bool CheckSpecialStopWordFileExists(string fileName)
        {
            return File.Exists(fileName);
        }

        protected virtual IEnumerable<IWord> ReadSpecialStopWords(string fileName)
        {
            // The whole file is read before the first word is yielded, and each line is split on
            // semicolons by Split.
            foreach(var line in File.ReadAllLines(fileName, System.Text.Encoding.Default))
                foreach(var word in Split(line, WordType.StopWord, fileName))
                    yield return word;            
        }

        private string GetBasicStopWordsFileName()
        {
            return Path.Combine(Settings.ConnectionString, "StopWords.txt");
        }

        private string GetDBSpecificStopWordsFileName()
        {
            // For Name "Main" this is "MainStopWords.txt", in the same folder as the basic file.
            return Path.Combine(Settings.ConnectionString,
                Settings.Name + "StopWords.txt");
        }

        #endregion

	}
}
