/*
 * Tests the two UniTerm data sources on data written by the tests themselves. ExportReader
 * replaces the node reading, so Read parses an export file placed in a fresh temp folder.
 * CheckResultReader feeds a check result string straight into LoadData and then runs the stop word
 * step. The asserts pin down which entries are read, in which order, and their WordType, comment,
 * alternatives and lemma.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Calvimex.Terminology.Database;
using Calvimex.Terminology.DataTypes;
using Calvimex.Terminology.Settings;
using Xunit;

namespace Calvimex.Tests
{
    public class DatabaseTests
    {
        /// <summary> Reads the export that the workbench would have written, without the workbench </summary>
        private class ExportReader : UniTermDataSource
        {
            /// <summary>
            /// Calls the non-public SetXpathExpression of UniTermDataSource by reflection, then
            /// yields the local export file name as the only node to read.
            /// </summary>
            protected override IEnumerable<string> ReadNodes()
            {
                typeof(UniTermDataSource).GetMethod("SetXpathExpression", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(this, null);
                yield return GetXMLFileName();
            }
        }

        private class CheckResultReader : UniTermPlusDataSource
        {
            public void Parse(string result)
            {
                // The result must be loaded before ReadStopWordsSpecial runs over the loaded data.
                LoadData(result);
                ReadStopWordsSpecial();
            }
        }

        [Fact]
        public void UniTermExportReadsKindsCommentsAndAlternativesOfItsSubject()
        {
            string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName;
            // APPDATA points at the temp folder, and the export is written where
            // GetLocalXmlFileName puts the local file for Product.dwb in it.
            Environment.SetEnvironmentVariable("APPDATA", folder);
            var settings = new DataSourceSettings { Name = "Product", ConnectionString = folder, Language = new Language { Name = "de" } };
            var reader = new ExportReader { Settings = settings };
            // The export holds entries of the subjects Product and Other. The settings' language
            // de is matched against lan='DE'.
            File.WriteAllText(UniTermConnector.GetLocalXmlFileName(Path.Combine(folder, "Product.dwb")),
                "<total><entry><MAT>Product</MAT>" +
                "<LO lan='DE'><ME>Schraube</ME><NormativeAuthorization>preferredTerm</NormativeAuthorization><Definition>Ein Befestigungselement</Definition></LO>" +
                "<LO lan='DE'><ME>Bolzen</ME><NormativeAuthorization>admittedTerm</NormativeAuthorization></LO>" +
                "<LO lan='DE'><ME>Schraubteil</ME><NormativeAuthorization>Unwort</NormativeAuthorization></LO></entry>" +
                "<entry><MAT>Other</MAT><LO lan='DE'><ME>Mutter</ME><NormativeAuthorization>preferredTerm</NormativeAuthorization></LO></entry>" +
                "<entry><MAT>Product</MAT><LO lan='DE'><ME>Mutter</ME><NormativeAuthorization>preferredTerm</NormativeAuthorization></LO></entry>" +
                "<entry><MAT>Product</MAT><LO lan='DE'><ME>Mutter</ME><NormativeAuthorization>Unwort</NormativeAuthorization></LO></entry></total>");

            reader.Read();

            // Keys are lowercase and in the order they were first read. The Mutter of the subject
            // Other adds nothing, while the one of Product is read.
            Assert.Equal(new[] { "schraube", "bolzen", "schraubteil", "mutter" }, reader.Data.Keys);
            // Read from the first entry that has it only
            Assert.Equal(WordType.Term, reader.Data["mutter"].Type);
            // preferredTerm gives Term and Unwort gives StopWord. The Definition becomes the
            // comment, and the admittedTerm Bolzen is both its own key and an alternative of
            // Schraube.
            Assert.Equal(WordType.Term, reader.Data["schraube"].Type);
            Assert.Equal("Ein Befestigungselement", reader.Data["schraube"].Comment);
            Assert.Equal(new[] { "Bolzen" }, reader.Data["schraube"].Alternatives.Cast<IWord>().Select(w => w.Text));
            Assert.Equal(WordType.StopWord, reader.Data["schraubteil"].Type);
            // A plain UniTermDataSource, whose node reading is not replaced, throws
            // UniTermConnectorExecption with the same settings.
            Assert.Throws<UniTermConnectorExecption>(() => new UniTermDataSource { Settings = settings }.Read());
        }

        [Fact]
        public void UniTermPlusCheckResultGivesKindsAndAlternativesFromTheFirstLemma()
        {
            string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName;
            // StopWords.txt in the connection folder lists words separated by ';'.
            File.WriteAllText(Path.Combine(folder, "StopWords.txt"), "und;oder");
            var reader = new CheckResultReader { Settings = new DataSourceSettings { Name = "Product", ConnectionString = folder } };

            // Traced: the first res gives Schraube, whose prf lemma makes it a Term; its pref and
            // the non-empty syn parts become alternatives, and PoS NOUN gives the kind "Noun". The
            // deprc lemma of the second res gives an Alternative. The res with an empty w adds
            // nothing. The mres der with PoS FNC, and the mres und listed in StopWords.txt, give
            // stop words.
            reader.Parse("<r><res><w>Schraube</w><l PoS='NOUN' pref='Schraube' syn='Bolzen;;Gewindestift' state='prf'>schraube</l></res>" +
                         "<res><l state='deprc'>Schraubteil</l></res><res><w></w></res><mres><w>der</w><l PoS='FNC'>der</l></mres><mres><w>und</w></mres></r>");

            IWord[] words = reader.Data.Values.ToArray();
            // Data keeps the insertion order and the case of the text.
            Assert.Equal(new[] { "Schraube", "Schraubteil", "der", "und" }, words.Select(w => w.Text));
            // A word of the stop word file is a stop word
            Assert.Equal(new[] { WordType.Term, WordType.Alternative, WordType.StopWord, WordType.StopWord }, words.Select(w => w.Type).ToArray());
            // The empty part between ";;" adds no alternative.
            Assert.Equal(new[] { "Schraube", "Bolzen", "Gewindestift" }, words[0].Alternatives.Cast<IWord>().Select(w => w.Text));
            Assert.Equal("Noun", words[0].Lemmas.Cast<ILemma>().Single().KindOfWord);
        }
    }
}
