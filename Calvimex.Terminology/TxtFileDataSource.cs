/*
 * Loads word lists from per-type text files and appends single entries back to them. The files sit
 * in the directory given by Settings.ConnectionString, each named Settings.Name plus a
 * type-specific extension. Read walks the five candidate files in a fixed order and skips any that
 * are missing. It reads each line as UTF-8, hands it to Split with the type inferred from the
 * extension, then folds the words into Data through AddWord before calling ReadStopWordsSpecial.
 * GetFileName and GetWordType map types to extensions and back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Calvimex.Terminology.DataTypes;

namespace Calvimex.Terminology
{
	public class TxtFileDataSource : DataSourceBase
	{
		public override void Read()
		{
			// The query is lazy, so files are checked and opened only when Aggregate enumerates
			// it.
			var allWords = from fileName in GetDataFiles()
			               where CheckFileExists(fileName)
			               from word in ReadWords(fileName)
			               select word;

			allWords.Aggregate(Data, AddWord);
			ReadStopWordsSpecial();
		}

		public override void Write()
		{

		}

		public override void Create()
		{

		}

		public override void Write(IIndexEntry entry)
		{
			string fileName = GetFileName(entry.Type);

			// GetFileName returns an empty string for types it has no extension for, so such
			// entries are silently not written.
			if (fileName == null || fileName == string.Empty)
				return;

			// Append mode creates the file if it is missing and never truncates existing lines.
			using (var outFile = new StreamWriter(fileName, true, Encoding.UTF8))
			{
				// Work-file lines keep the appearance after a semicolon; key "foo" with appearance
				// 3 is written as "foo;3".
				if (entry.Type == WordType.Undefined)
					outFile.WriteLine("{0};{1}", entry.Key, entry.Appearance);
				else
					outFile.WriteLine("{0}", entry.Key);
			}
		}

		private IEnumerable<string> GetDataFiles()
		{
			// This order decides which file's words reach AddWord first.
			yield return GetFileName(WordType.StopWord);
			yield return GetFileName(WordType.Abbreviation);
			yield return GetFileName(WordType.Term);
			yield return GetFileName(WordType.Dont);
			yield return GetFileName(WordType.Undefined);
		}

		private bool CheckFileExists(string fileName)
		{
			return File.Exists(fileName);
		}

		private IEnumerable<IWord> ReadWords(string fileName)
		{
			var allLines = File.ReadAllLines(fileName, Encoding.UTF8);
			foreach (var line in allLines)
				foreach (var word in Split(line, GetWordType(fileName), fileName))
					yield return word;
		}

		private string _stopFileExtension = ".stop";
		private string _termFileExtension = ".term";
		private string _abbrevFileExtension = ".abbr";
		private string _forbiddenFileExtension = ".donts";
		private string _workFileExtension = ".work";

		protected override WordType GetWordType(string fileName)
		{
			// The comparison is case-sensitive, so a file ending in ".ABBR" falls through to
			// Undefined.
			if (Path.GetExtension(fileName) == _abbrevFileExtension)
				return WordType.Abbreviation;
			if (Path.GetExtension(fileName) == _forbiddenFileExtension)
				return WordType.Dont;
			if (Path.GetExtension(fileName) == _stopFileExtension)
				return WordType.StopWord;
			if (Path.GetExtension(fileName) == _termFileExtension)
				return WordType.Term;
			if (Path.GetExtension(fileName) == _workFileExtension)
				return WordType.Undefined;

			return WordType.Undefined;
		}

		private string GetFileName(WordType type)
		{
			switch (type)
			{
			case WordType.Abbreviation:
				// For example, directory "dict" and Name "med" combine to "dict" plus "med.abbr".
				return Path.Combine(Settings.ConnectionString, Settings.Name + _abbrevFileExtension);

			case WordType.Dont:
				return Path.Combine(Settings.ConnectionString, Settings.Name + _forbiddenFileExtension);

			case WordType.StopWord:
				return Path.Combine(Settings.ConnectionString, Settings.Name + _stopFileExtension);

			case WordType.Term:
				return Path.Combine(Settings.ConnectionString, Settings.Name + _termFileExtension);

			case WordType.Undefined:
				return Path.Combine(Settings.ConnectionString, Settings.Name + _workFileExtension);

			default:
				return string.Empty;
			}
		}
	}
}
