/*
 * Looks up one word through UniTermConnector in a ".dwb" file named after the settings key inside
 * the connection-string folder, and turns the XML it returns into the Data dictionary. Read first
 * sends the sub-database selection with SetCheckParameters, then runs CheckTerms, parses each
 * "res" and "mres" result into a word with its lemmas, and finally lowers Undefined words found in
 * special stop-word files to StopWord. Data is replaced on every Read(IWord) call, so it holds
 * only the latest word's results. Writing throws NotSupportedException, while Create and the
 * parameterless Read do nothing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Calvimex.Terminology.DataTypes;
using Calvimex.Terminology.Settings;

namespace Calvimex.Terminology.Database
{
	public class UniTermPlusDataSource : DataSourceBase
	{
		private const string DEFAULTDB = "[DEFAULTDB]";

		private string FileExtension { get; set; }

		private string[] _dontNameMap = new[]{"Unwort", "deprecatedTerm"};
		private string[] _termNameMap = new[]{"admittedTerm", "legalTerm", "preferredTerm", "regulatedTerm", "standardizedTerm", "supersededTerm"};
		private string[] _abbreviationNameMap = new string[] { };
		private string[] _stopWordNameMap = new string[] { };
        private string[] _supportedLanguages = new string[] { "DE", "EN" };


		public UniTermPlusDataSource()
		{
			FileExtension = ".dwb";
		}

		public void Read(IWord word)
		{
			string language = Settings.Language.Name;
            // An empty language name falls back to the first sub data source's language, and
            // either way it is upper-cased, so "de" becomes "DE".
            if (language == string.Empty && Settings.SubDataSources.Count > 0)
                language = Settings.SubDataSources.FirstOrDefault().Value.Language.Name;
		    language = language.ToUpper();

			// Replaced before the lookup so that an empty result leaves Data empty rather than
			// holding the previous word's entries.
			Data = new Dictionary<string, IWord>();
			string fileName = Path.Combine(Settings.ConnectionString, Settings.Key + FileExtension);
            // Must run before CheckTerms, since it sends the sub-database selection used by that
            // call.
            SetCheckParameters(fileName);
			string result = UniTermConnector.CheckTerms(fileName, word.Text, language);
			if (string.IsNullOrEmpty(result))
				return;

			// Any exception from parsing or from the stop-word pass is swallowed, so Read returns
			// with whatever words were added before it.
			try
			{
				LoadData(result);
                ReadStopWordsSpecial();
			}
			catch {}
		}

        /// <summary>
        /// The first sub data source's key is sent as the selection, unless there are no sub data
        /// sources or that key is DEFAULTDB, in which case an empty string is sent instead.
        /// </summary>
        protected void SetCheckParameters(string dbFileName)
        {
            bool bUseLookup = true;
			string dbPart = Settings.Key;
			if (Settings.SubDataSources.Count > 0)
			{
			    var kvpFirstDataSource = Settings.SubDataSources.FirstOrDefault();
				dbPart = kvpFirstDataSource.Value.Key;
			}
			else
				bUseLookup = false;
			if (dbPart == DEFAULTDB)
				bUseLookup = false;

			if (bUseLookup)
			{
                // For example, key "Med" becomes the value "Med|<NONE/>".
                dbPart = dbPart + "|<NONE/>";
                // AdditionalInfo has the form "name@@path", as the factory writes it, so "N@@P"
                // gives name N and path P; a missing part stays empty.
                string[] additionalInfo = Settings.SubDataSources.FirstOrDefault().Value.AdditionalInfo.Split(new string[] { "@@" }, StringSplitOptions.RemoveEmptyEntries);
                string name = string.Empty;
                string path = string.Empty;
                if (additionalInfo.Length > 0)
                    name = additionalInfo[0];
                if (additionalInfo.Length > 1)
                    path = additionalInfo[1];

                // Same tcp/param/name/path/vals shape that the factory reads back from
                // GetCheckTermParameters.
                var paramInfo = string.Format("<tcp><param><name>{0}</name><path>{1}</path><vals>{2}</vals></param></tcp>", name, path, dbPart);
                try
                {
                    UniTermConnector.SetCheckTermParameters(dbFileName, paramInfo);
                }
                catch
                {
                }
			}
            else
                UniTermConnector.SetCheckTermParameters(dbFileName, string.Empty);
        }

        protected override void ReadStopWordsSpecial()
        {
            // Each stop word found in a special file downgrades a matching Undefined word in Data to
            // StopWord; other types keep theirs.
            GetSpecialStopWordFiles()
                .Where(CheckSpecialStopWordFileExists)
                .SelectMany(ReadSpecialStopWords)
                .Aggregate(Data, CheckForStopWord);
        }

		/// <summary>
		/// Returns the same dictionary it is given, so it can serve as the Aggregate accumulator;
		/// the key is the lower-cased text unless CaseSensitive is set.
		/// </summary>
		protected virtual Dictionary<string, IWord> CheckForStopWord(Dictionary<string, IWord> data, IWord word)
		{
			string key = word.Text.ToLower();
			if (Settings.CaseSensitive)
				key = word.Text;
			if (!data.ContainsKey(key))
				return data;
			if (data[key].Type == WordType.Undefined)
				data[key].Type = WordType.StopWord;
			return data;
		}

		public string[] DontNameMap
		{
			get
			{
				return _dontNameMap;
			}
			set
			{
				_dontNameMap = value;
			}
		}

		public string[] TermNameMap
		{
			get
			{
				return _termNameMap;
			}
			set
			{
				_termNameMap = value;
			}
		}

		public string[] AbbreviationNameMap
		{
			get
			{
				return _abbreviationNameMap;
			}
			set
			{
				_abbreviationNameMap = value;
			}
		}

		public string[] StopWordNameMap
		{
			get
			{
				return _stopWordNameMap;
			}
			set
			{
				_stopWordNameMap = value;
			}
		}

        public string[] SupportedLanguages
        {
            get
            {
                return _supportedLanguages;
            }
            set
            {
                _supportedLanguages = value;
            }
        }

		public override void Create()
		{
		}

		public override void Read()
		{
		}

		public override void Write()
		{
			throw new NotSupportedException("Write isn't supported for UniTerm");
		}

		public override void Write(IIndexEntry entry)
		{
			throw new NotSupportedException("Write isn't supported for UniTerm");
		}

		protected void LoadData(string data)
		{
			// Whitespace is kept, so spaces around an element's text stay part of the word or
			// lemma text.
			var document = XDocument.Parse(data, LoadOptions.PreserveWhitespace);
			LoadData(document);
		}

		protected void LoadData(XDocument data)
		{
			// "res" results load before "mres" results, so for equal text the "mres" word is the
			// later one.
			LoadData(data.Root.Elements("res"));
			LoadData(data.Root.Elements("mres"));
		}

		protected void LoadData(IEnumerable<XElement> results)
		{
			foreach (var result in results)
			{
				LoadData(result);
			}
		}

		protected void LoadData(XElement result)
		{
			IWord word = new Word();
			// The text comes from the "w" child, or else from the first "l" child; a result with
			// neither, or with empty text, is skipped.
			var wordElem = result.Element("w");
			if (wordElem == null)
				wordElem = result.Element("l");
			if (wordElem == null)
				return;
			word.Text = wordElem.Value;
			if (string.IsNullOrEmpty(word.Text))
				return;
			word.Type = WordType.Undefined;
			LoadData(result.Elements("l"), word);

			// Keyed by text as every data source is, so the stop word files and the checker find
			// the word; a later result with equal text replaces the earlier one.
			AddWord(Data, word);
		}

		protected void LoadData(IEnumerable<XElement> lemmaElems, IWord word)
		{
			ILemma lemma;
			foreach (XElement lemmaElem in lemmaElems)
			{
				// Fields start as empty strings so that later IsNullOrEmpty checks and the
				// KindOfWord formatting never see null.
				lemma = new Lemma(){WordType=WordType.Undefined, Text=string.Empty, KindOfWord=string.Empty, Prefered=string.Empty};
				LoadData(lemmaElem, lemma);
				word.AddLemma(lemma);
			}
			// Only the first lemma decides the word's type and supplies its preferred form and
			// synonyms as alternatives.
			var firstLemma = word.Lemmas.OfType<ILemma>().FirstOrDefault();
			if (firstLemma != null)
			{
				// The type is set to the lemma's, which starts as Undefined and is changed only by PoS
				// or state.
				word.Type = firstLemma.WordType;
				if (!string.IsNullOrEmpty(firstLemma.Prefered))
				{
					word.AddAlternative(firstLemma.Prefered);
				}
				foreach (string synonym in firstLemma.Synonyms)
				{
					word.AddAlternative(synonym);
				}
			}
		}

		protected void LoadData(XElement lemmaElem, ILemma lemma)
		{
			if (lemma == null)
				return;
			lemma.Text = lemmaElem.Value;

			// PoS -> KindOfWord
			var pos = lemmaElem.Attribute("PoS");
			if (pos != null)
			{
				// "FNC" marks a stop word, but a later state attribute can still override it.
				switch (pos.Value)        
				{            
				case "FNC":                
					lemma.WordType = WordType.StopWord;
					break;
				}
				if (!string.IsNullOrEmpty(pos.Value))
					lemma.KindOfWord = pos.Value[0]+pos.Value.Substring(1).ToLower();
			}
			// pref -> Prefered
			var pref = lemmaElem.Attribute("pref");
			if (pref != null && !string.IsNullOrEmpty(pref.Value))
			{
				lemma.Prefered = pref.Value;
			}
			// syn -> Synonyms
			var syn = lemmaElem.Attribute("syn");
			if (syn != null && !string.IsNullOrEmpty(syn.Value))
			{
				// Empty pieces are dropped, so "a;b;;c" yields a, b and c.
				foreach (string synStr in syn.Value.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
					lemma.Synonyms.Add(synStr);
			}
			// state
			var state = lemmaElem.Attribute("state");
			if (state == null)
				return;
			// Applied after PoS, so PoS "FNC" with state "prf" ends as Term; an unknown state
			// keeps the earlier type.
			switch (state.Value)
			{
				case "prf":
				case "allw":
					lemma.WordType = WordType.Term;
					break;
				case "deprc":
					lemma.WordType = WordType.Alternative;
					break;
				case "ign":
					lemma.WordType = WordType.StopWord;
					break;
			}
		}
	}
}
