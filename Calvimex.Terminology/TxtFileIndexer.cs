/*
 * Indexes the words of text files under a directory by listing matching files, splitting each file
 * line by line with the base splitter and adding term candidates to the index. File listing,
 * reading and splitting stay deferred until the fold in Indicate runs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Calvimex.Terminology.DataTypes;

namespace Calvimex.Terminology
{
	public class TxtFileIndexer : IndexerBase
	{
		#region Implementation of IIndicate
		public override IIndex Indicate(object directory)
		{
			// Only an exact string is accepted; a subclass of string would fail this check.
			if (directory.GetType() != typeof (String))
			{
				throw new NotSupportedException("Type of object <" + directory.GetType() + "> not supported in " + typeof (TxtFileIndexer));
			}

			var index = DefaultIndex;

			var files = CollectFiles(directory as string);

			var words = from word in files.SelectMany(Split)
			            where IsTermCandidate(word)
			            select word;

			// This fold is what enumerates the query, so files are only read here.
			words.Aggregate(index, AddWordToIndex);

			return index;
		}
		#endregion
		#region Overrides of IndexerBase
		private IEnumerable<string> CollectFiles(string directory)
		{
			return Directory.EnumerateFiles(directory, FileFilter, SearchOption);
		}

		protected override IEnumerable<IWord> Split(string fileName)
		{
			// Each file is read whole into memory, and splitting goes line by line, so a word
			// never spans a line break.
			foreach (var line in File.ReadAllLines(fileName))
			{
				foreach (var word in base.Split(line))
				{
					yield return word;
				}
			}
		}
		#endregion

		#region Propeties
		public SearchOption SearchOption
		{
			get { return _searchOption; }
			set { _searchOption = value; }
		}

		public string FileFilter
		{
			get { return _fileFilter; }
			set { _fileFilter = value; }
		}
		#endregion
		#region Datafields
		/// <summary>
		/// By default only .txt files are matched, including those in subdirectories.
		/// </summary>
		private string _fileFilter = "*.txt";
		private SearchOption _searchOption = SearchOption.AllDirectories;

		#endregion
	}
}
