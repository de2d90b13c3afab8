using System;
using System.IO;
using Calvimex.FrameWork;
using Calvimex.Terminology;
using Calvimex.Terminology.Settings;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Calvimex.Tests
{
    /// <summary>
    /// Copies of the test data and the objects the programs join.
    /// </summary>
    public static class TestData
    {
        public static string Root
        {
            get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data"); }
        }

        public static string Config
        {
            get { return Path.Combine(Root, "Test.config"); }
        }

        /// <summary> A fresh copy of a data folder </summary>
        public static string Copy(string folder)
        {
            string target = Path.Combine(Path.GetTempPath(), "calvimex-" + Guid.NewGuid().ToString("N"));
            foreach (string file in Directory.GetFiles(Path.Combine(Root, folder), "*", SearchOption.AllDirectories))
            {
                string copy = Path.Combine(target, file.Substring(Path.Combine(Root, folder).Length + 1));
                Directory.CreateDirectory(Path.GetDirectoryName(copy));
                File.Copy(file, copy);
            }
            return target;
        }

        /// <summary> The checker of the test config, reading database name from the folder </summary>
        public static IChecker Checker(string folder, string name, string typeKey = "Xml")
        {
            IChecker checker = ObjectBuilder.Resolve<IChecker>("", "Checker", Config);
            checker.DataSourceFactory.ConnectionString = folder;
            checker.DataSourceFactory.TypeKey = typeKey;
            checker.ReadData(checker.DataSourceFactory.CreateNewDataSourceSettings(name));
            return checker;
        }

        /// <summary> Hooks the indexer to the checker the way IChecker says its handlers fit </summary>
        public static IIndexer Wire(IChecker checker, IIndexer indexer)
        {
            indexer.PreAddIndex += checker.CheckRead;
            indexer.SplittingString += checker.PrepareSplitString;
            indexer.PreSaveIndex += checker.CheckWrite;
            return indexer;
        }
    }
}
