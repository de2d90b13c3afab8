/*
 * Exercises the word-checking pipeline from text to typed entries. TestData.Checker loads a
 * checker over a test database folder, TestData.Wire joins it to an indexer, and the indexer
 * splits text into entries whose keys and WordType the tests compare. Check and TypeOf are the
 * shared shortcuts that most tests use. Tests that save work on the folder returned by
 * TestData.Copy and read the written files back from there. Further tests cover the file and XML
 * indexers, sentence segmentation, entry sorting, settings serialization and ObjectBuilder
 * resolution.
 */
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using Calvimex.FrameWork;
using Calvimex.Terminology;
using Calvimex.Terminology.DataTypes;
using Calvimex.Terminology.Settings;
using Xunit;

namespace Calvimex.Tests
{
    public class CoreTests
    {
        /// <summary>
        /// Indexes one string with a StringIndexer that is wired to the given checker, so the
        /// checker must already hold its data source, as TestData.Checker gives it.
        /// </summary>
        private static IIndex Check(IChecker checker, string text)
        {
            return TestData.Wire(checker, new StringIndexer()).Indicate(text);
        }

        private static WordType TypeOf(IIndex index, string key)
        {
            // Single throws when the key is missing or occurs more than once, so each call also
            // asserts that exactly one entry has the key.
            return index.Entries.Single(e => e.Key == key).Type;
        }

        [Fact]
        public void MultiWordTermIsOneEntryOfItsKind()
        {
            // Expects the two words of the term to be merged into one lowercase key. The part
            // "wrapper" must not appear as a key of its own, and no key may carry a double quote.
            IIndex index = Check(TestData.Checker(TestData.Copy("Xml"), "Product"), "use the CLR Wrapper now");

            Assert.Equal(WordType.Term, TypeOf(index, "clr wrapper"));
            Assert.DoesNotContain(index.Entries, e => e.Key == "wrapper" || e.Key.Contains("\""));

            // An escape character that regular expressions know as well
            IChecker checker = TestData.Checker(TestData.Copy("Xml"), "Product");
            // The same escape goes into both the checker's and the indexer's splitting settings,
            // and the indexer is wired after the checker's change; the term must still come out as
            // one entry.
            checker.Settings.SplittingSettings.Escapes = "|";
            IIndexer indexer = TestData.Wire(checker, new StringIndexer());
            indexer.Settings.SplittingSettings.Escapes = "|";
            Assert.Equal(WordType.Term, TypeOf(indexer.Indicate("use the CLR Wrapper now"), "clr wrapper"));
        }

        [Fact]
        public void XmlDatabaseGivesKindsWithDefaultAndStopWordFilesLayeredUnder()
        {
            // "use", "the" and "now" come out as stop words, while widget, gadget, utilize and api
            // take their kinds from the Product database. The words found nowhere stay Undefined.
            IIndex index = Check(TestData.Checker(TestData.Copy("Xml"), "Product"),
                "Use the Widget, not the Gadget; utilize API now and gizmo stuff");

            Assert.Equal(WordType.StopWord, TypeOf(index, "use"));
            Assert.Equal(WordType.StopWord, TypeOf(index, "the"));
            Assert.Equal(WordType.StopWord, TypeOf(index, "now"));
            Assert.Equal(WordType.Term, TypeOf(index, "widget"));
            Assert.Equal(WordType.Dont, TypeOf(index, "gadget"));
            Assert.Equal(WordType.Dont, TypeOf(index, "utilize"));
            Assert.Equal(WordType.Abbreviation, TypeOf(index, "api"));
            Assert.Equal(WordType.Undefined, TypeOf(index, "gizmo"));
            Assert.Equal(WordType.Undefined, TypeOf(index, "stuff"));
            // "the" occurs twice in the text, so Appearance counts 2 while Entries holds it once;
            // Filter(Term) finds widget alone.
            Assert.Equal(2, index.Appearance("the"));
            Assert.Single(index.Filter(WordType.Term));
        }

        [Fact]
        public void ShortWordsLeadingDigitsAndControlCharactersAreDropped()
        {
            IIndex index = Check(TestData.Checker(TestData.Copy("Xml"), "Product"), "a 2nd Wid\u0001get x9 ok");

            Assert.Equal(new[] { "widget", "x9", "ok" }, index.Entries.Select(e => e.Key));
            Assert.Equal(WordType.Term, TypeOf(index, "widget"));
        }

        [Fact]
        public void CaseSensitiveCheckerAndIndexerKeepTheCase()
        {
            IChecker checker = TestData.Checker(TestData.Copy("Xml"), "Product");
            // Case sensitivity is set on both sides. "Widget" and "widget" then become two
            // entries, and the capitalized key finds no database entry, so it is Undefined.
            checker.Settings.CaseSensitive = true;
            IIndexer indexer = TestData.Wire(checker, new StringIndexer());
            indexer.Settings.CaseSensitive = true;

            IIndex index = indexer.Indicate("Widget widget");

            Assert.Equal(new[] { "Widget", "widget" }, index.Entries.Select(e => e.Key));
            Assert.Equal(WordType.Undefined, TypeOf(index, "Widget"));
        }

        [Fact]
        public void SaveWritesOnlyUnknownWordsLongestFirstAndTheyReadBack()
        {
            string folder = TestData.Copy("Xml");
            IChecker checker = TestData.Checker(folder, "Product");
            IIndexer indexer = TestData.Wire(checker, new StringIndexer());

            // Save gets the current data source, the index and a longest-first order. Then
            // WriteData stores the data source's settings in Product.xml.
            indexer.Save(checker.CurrentDataSource, indexer.Indicate("Widget ab abcd abc"), OrderType.Length | OrderType.Descendant);
            checker.WriteData(checker.CurrentDataSource.Settings);

            var saved = XDocument.Load(Path.Combine(folder, "Product.xml")).Descendants("Undefineds").Descendants("value").Select(v => v.Value);
            // "gizmo" is not in the indexed text, so it is an Undefined the database already held,
            // listed before the new words of length 4, 3 and 2. The known term Widget is not
            // written.
            Assert.Equal(new[] { "gizmo", "abcd", "abc", "ab" }, saved);
            // A new checker over the same folder must read the saved Undefined and the unchanged
            // Term back.
            IChecker reread = TestData.Checker(folder, "Product");
            Assert.Equal(WordType.Undefined, reread.GetByKey("abcd").Type);
            Assert.Equal(WordType.Term, reread.GetByKey("widget").Type);
        }

        [Fact]
        public void TxtDatabaseReadsKindsAndAppendsNewWords()
        {
            string folder = TestData.Copy("Txt");
            // The third argument selects the Txt data source of the copied folder; the same kinds
            // as in the Xml database are expected.
            IChecker checker = TestData.Checker(folder, "Product", "Txt");
            IIndexer indexer = TestData.Wire(checker, new StringIndexer());
            IIndex index = indexer.Indicate("the CLR Wrapper and Gadget API newword newword");

            Assert.Equal(WordType.Term, TypeOf(index, "clr wrapper"));
            Assert.Equal(WordType.Dont, TypeOf(index, "gadget"));
            Assert.Equal(WordType.Abbreviation, TypeOf(index, "api"));
            Assert.Equal(WordType.StopWord, TypeOf(index, "the"));

            // Product.work is expected to hold only the unknown words, as key;count lines in
            // alphabetical order. "newword" appeared twice, so its count is 2.
            indexer.Save(checker.CurrentDataSource, index, OrderType.Alpha | OrderType.Ascendant);
            Assert.Equal(new[] { "and;1", "newword;2" }, File.ReadAllLines(Path.Combine(folder, "Product.work")));
        }

        [Fact]
        public void FileAndDocumentIndexersSplitTheirText()
        {
            string texts = Path.Combine(TestData.Root, "Texts");
            IChecker checker = TestData.Checker(TestData.Copy("Xml"), "Product");
            // TxtFileIndexer and XmlDirectoryIndexer take the Texts folder, XmlFileIndexer takes
            // one file of it.
            var txt = TestData.Wire(checker, new TxtFileIndexer()).Indicate(texts);
            var xmlFile = TestData.Wire(checker, new XmlFileIndexer()).Indicate(Path.Combine(texts, "a.xml"));
            var xmlFolder = TestData.Wire(checker, new XmlDirectoryIndexer()).Indicate(texts);
            // The string indexer is resolved by name from TestData.Config. Its CDATA content
            // "Widget" is indexed like element text.
            var xmlString = TestData.Wire(checker, ObjectBuilder.Resolve<IIndexer>("", "XmlStringIndexer", TestData.Config)).Indicate("<p>The <b><![CDATA[Widget]]></b></p>");
            var document = new XmlDocument();
            document.LoadXml("<p>Gadget<q>Widget</q></p>");
            // One XmlDocumentIndexer type takes a whole XmlDocument or a single node. For the q
            // node only its own text "Widget" is indexed.
            var xmlDocument = TestData.Wire(checker, ObjectBuilder.Resolve<IIndexer>("", "XmlDocumentIndexer", "")).Indicate(document);
            var xmlElement = TestData.Wire(checker, ObjectBuilder.Resolve<IIndexer>("", "XmlDocumentIndexer", "")).Indicate(document.SelectSingleNode("//q"));
            // The "x" inside the i element is dropped as a one-letter word, so only API and the
            // CDATA Widget remain.
            var xDocument = TestData.Wire(checker, new XDocumentIndexer()).Indicate(XDocument.Parse("<p>API <i>x</i> <![CDATA[Widget]]></p>"));

            Assert.Equal(new[] { "the", "widget", "works", "gadget", "breaks" }, txt.Entries.Select(e => e.Key));
            Assert.Equal(new[] { "the", "widget", "and", "gadget" }, xmlFile.Entries.Select(e => e.Key));
            Assert.Equal(WordType.Abbreviation, TypeOf(xmlFolder, "api"));
            Assert.Equal(WordType.Term, TypeOf(xmlString, "widget"));
            Assert.Equal(WordType.Dont, TypeOf(xmlDocument, "gadget"));
            Assert.Equal(new[] { "widget" }, xmlElement.Entries.Select(e => e.Key));
            Assert.Equal(new[] { "api", "widget" }, xDocument.Entries.Select(e => e.Key));
        }

        [Fact]
        public void SegmentSettingsSplitIntoSentences()
        {
            IIndexer indexer = ObjectBuilder.Resolve<IIndexer>("", "SegmentIndexer", TestData.Config);
            // The handler puts each e.Word into e.Results, so every sentence becomes one key. The
            // keys come out lowercase, and "3 four" keeps its leading digit.
            indexer.PreAddIndex += (s, e) => { e.Results.Add(e.Word); return true; };

            Assert.Equal(new[] { "one two", "3 four" }, indexer.Indicate("One two. 3 four!").Entries.Select(e => e.Key));
        }

        [Fact]
        public void IndexEntryComparerSortsByKeyAndDirection()
        {
            var index = new Index();
            foreach (string word in new[] { "bb", "a", "ccc", "bb" })
            {
                // "bb" is added twice but is expected once in Entries, since Sorted returns three
                // keys.
                index.Add(new Word { Text = word });
            }

            // Orders the entries with an IndexEntryComparer for the given flags. Alpha|Ascendant
            // gives a, bb, ccc, and Length|Descendant gives ccc (3), bb (2), a (1).
            string[] Sorted(OrderType sort) => index.Entries.OrderBy(e => e, new IndexEntryComparer { Sort = sort }).Select(e => e.Key).ToArray();
            Assert.Equal(new[] { "a", "bb", "ccc" }, Sorted(OrderType.Alpha | OrderType.Ascendant));
            Assert.Equal(new[] { "ccc", "bb", "a" }, Sorted(OrderType.Length | OrderType.Descendant));
        }

        [Fact]
        public void SettingsRoundTrip()
        {
            var checker = new CheckerSettings();
            checker.SplittingSettings.Separators = new[] { ' ', '\u0007' };
            checker.SplittingSettings.Escapes = "'";
            checker.SplittingSettings.IngnoreStartingWithNumbers = false;
            var read = new IndexerSettings();
            read.Deserialize(checker.Serialize());
            Assert.Equal(new[] { ' ', '\u0007' }, read.SplittingSettings.Separators);
            Assert.Equal("'", read.SplittingSettings.Escapes);
            Assert.False(read.SplittingSettings.IngnoreStartingWithNumbers);
            // RemoveControlCharacters was never set, yet it must read back as true.
            Assert.True(read.SplittingSettings.RemoveControlCharacters);

            // AdditionalInfo holds &, @@ and <a>, which must come back unchanged. The language de
            // with region CH prints as "de-CH", and sub-data sources nest two levels deep.
            var source = new DataSourceSettings { Name = "Product", ConnectionString = "db", AdditionalInfo = "R&D@@<a>", Language = new Language { Name = "de", Region = "CH" } };
            source.SubDataSources.Add("Sub", new DataSourceSettings { Name = "Sub" });
            source.SubDataSources["Sub"].SubDataSources.Add("Leaf", new DataSourceSettings { Name = "Leaf" });
            var readSource = new DataSourceSettings();
            readSource.Deserialize(source.Serialize());
            Assert.Equal("de-CH", readSource.Language.ToString());
            Assert.Equal("db", readSource.ConnectionString);
            Assert.Equal("R&D@@<a>", readSource.AdditionalInfo);
            Assert.Equal(new[] { "Sub" }, readSource.SubDataSources.Keys);
            Assert.Equal(new[] { "Leaf" }, readSource.SubDataSources["Sub"].SubDataSources.Keys);
        }

        [Fact]
        public void ObjectBuilderBuildsDependenciesConstructorArgumentsAndNewObjects()
        {
            // The dependencies of the type are built from the named config, so the Word of
            // IndexerEventArgs gets the text "CLR".
            var fromConfig = ObjectBuilder.Resolve<IndexerEventArgs>("", "IndexerEventArgs", TestData.Config);
            Assert.Equal("CLR", fromConfig.Word.Text);
            // With an empty config name StringToSplit is still "from config". An extra argument
            // passed to Resolve goes to the constructor and gives "given" instead.
            Assert.Equal("from config", ObjectBuilder.Resolve<SplittingEventArgs>("", "SplittingEventArgs", "").StringToSplit);
            Assert.Equal("given", ObjectBuilder.Resolve<SplittingEventArgs>("", "SplittingEventArgs", "", "given").StringToSplit);
            // Each Resolve builds a new object, and an unknown container name throws
            // ArgumentException.
            Assert.NotSame(ObjectBuilder.Resolve<IChecker>("", "Checker", ""), ObjectBuilder.Resolve<IChecker>("", "Checker", ""));
            Assert.IsType<TxtFileDataSource>(ObjectBuilder.Resolve<IDataSource>("DataSources", "Txt", ""));
            Assert.Throws<System.ArgumentException>(() => ObjectBuilder.Resolve<IChecker>("Missing", "Checker", ""));
        }
    }
}
