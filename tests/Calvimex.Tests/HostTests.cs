/*
 * Checks the host bridges against a fresh copy of the Xml database, which the constructor sets as
 * APPDATA before each test. A CLIApplication started through ClientSessionWrapper mines a word
 * into Product.xml, opens the options dialog, and sets the UI culture from the host locale. Its
 * ApplicationInit fails when the config loaded last lacks the needed container. A TermApplication
 * resolved by ObjectBuilder checks a TextItemCollection and returns an index.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using Calvimex.FrameWork;
using Calvimex.FrameWork.FrameMaker;
using Calvimex.Terminology;
using Calvimex.Terminology.Client.GUI;
using Calvimex.Terminology.Client.InDesign.CS5;
using Calvimex.Terminology.DataTypes;
using Xunit;

namespace Calvimex.Tests
{
    public class HostTests
    {
        private readonly string _folder = TestData.Copy("Xml");

        public HostTests()
        {
            Environment.SetEnvironmentVariable("APPDATA", _folder);
        }

        /// <summary>
        /// Opens the client session with the locale first. The plug-in name then goes to
        /// ApplicationInit as a zero-terminated ASCII byte string, pinned by fixed for the call.
        /// </summary>
        private static unsafe CLIApplication StartBridge(string locale)
        {
            ClientSessionWrapper.Open("Plugin.pln", locale, string.Empty);
            var bridge = new CLIApplication();
            fixed (byte* name = Encoding.ASCII.GetBytes("Plugin.pln\0"))
                bridge.ApplicationInit((sbyte*)name);
            return bridge;
        }

        [Fact]
        public unsafe void TheInDesignBridgeMinesIntoTheDatabaseAndFollowsTheHostLanguage()
        {
            // The bridge's application has no name: it reads the config file loaded last.
            ObjectBuilder.Resolve<IIndexer>("", "Indexer", TestData.Configure(_folder, "Xml", "Product", ""));
            // The locale de_DE is expected to switch the UI culture to de.
            CLIApplication bridge = StartBridge("de_DE");
            Assert.Equal("de", CultureInfo.CurrentUICulture.Name);

            // TermMining stores the unknown word in Product.xml as an Undefined. The WideString is
            // freed by hand once the call returns.
            var word = new WideString("Spanner");
            Assert.True(bridge.TermMining(&word));
            word.Free();
            XDocument database = XDocument.Load(Path.Combine(_folder, "Product.xml"));
            Assert.Contains("spanner", database.Descendants("Undefineds").Descendants("value").Select(v => v.Value));

            bool shown = false;
            // The handler notes the dialog and closes it at once, so ShowOptions can return.
            TestData.WhenShown(f => f is OptionDialog, f => { shown = true; f.Close(); });
            bridge.ShowOptions();
            Assert.True(shown);
            bridge.Dispose();

            // Restarting with en_US switches the UI culture to en.
            StartBridge("en_US").Dispose();
            Assert.Equal("en", CultureInfo.CurrentUICulture.Name);

            // A config loaded last without the licence container: the application cannot start
            ObjectBuilder.Resolve<IIndexer>("", "XmlStringIndexer", TestData.Config);
            ClientSessionWrapper.Open("Plugin.pln", "en_US", string.Empty);
            using (var failing = new CLIApplication())
            fixed (byte* name = Encoding.ASCII.GetBytes("Plugin.pln\0"))
                Assert.Equal(0, failing.ApplicationInit((sbyte*)name));
        }

        [Fact]
        public void AFrameMakerTextItemCollectionIsCheckedFromItsStringItems()
        {
            IApplication application = ObjectBuilder.Resolve<IApplication>("FrameMaker", "TermApplication", TestData.Configure(_folder, "Xml", "Product", "FrameMaker"), "FrameMaker");
            application.Init(null);
            // The items at offsets 0 and 11 join "Wid" and "get" into "widget". The item of type 4
            // with "Spanner" is expected to give no key, and neither do the tag names in angle
            // brackets.
            var items = new TextItemCollection();
            items.Add(0, eFMTextItemType.String, "Use the Wid");
            items.Add(11, eFMTextItemType.Unicode, "get, \"<Bold>not<Emph>\" the ");
            items.Add(38, 4, "Spanner ");
            items.Add(38, eFMTextItemType.String, "Gadget");

            IIndex index = application.Check(items);

            // Keys are sorted before the comparison, so only the set of words is checked, not
            // their order.
            Assert.Equal(new[] { "gadget", "not", "the", "use", "widget" }, index.Entries.Select(e => e.Key).OrderBy(k => k));
            Assert.Equal(WordType.Term, index.Entries.Single(e => e.Key == "widget").Type);
            Assert.Equal(WordType.Dont, index.Entries.Single(e => e.Key == "gadget").Type);
        }
    }
}
