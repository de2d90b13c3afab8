/*
 * Indexes every XML file in a directory tree into one index. Files matching FileFilter are
 * enumerated using SearchOption, and each is loaded and split by the inherited file splitter. The
 * term candidates from all files are aggregated together.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Calvimex.Terminology.DataTypes;

namespace Calvimex.Terminology
{
    public class XmlDirectoryIndexer : XmlFileIndexer
    {
        private string _fileFilter = "*.xml";
        private SearchOption _searchOption = SearchOption.AllDirectories;

        public SearchOption SearchOption { get { return _searchOption; } set { _searchOption = value; } }
        public string FileFilter { get { return _fileFilter; } set { _fileFilter = value; } }

        public override IIndex Indicate(object directory)
        {
            if (directory.GetType() != typeof (string)) throw new NotSupportedException("Type of object <" + directory.GetType().ToString() + "> not supported in " + typeof(XmlDirectoryIndexer).ToString());
            var index = DefaultIndex;
            // The query is lazy, so files are opened and parsed while Aggregate runs. A file that
            // fails to load throws out of Indicate, and no partial index is returned.
            var words = CollectFiles(directory as string).SelectMany(Split).Where(IsTermCandidate);
            words.Aggregate(index, AddWordToIndex);
            return index;
        }

        private IEnumerable<string> CollectFiles(string directory)
        {
            return Directory.EnumerateFiles(directory, FileFilter, SearchOption);
        }
    }
}
