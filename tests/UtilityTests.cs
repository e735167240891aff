/*
 * Tests the static helpers on Utility: sorting platforms, parsing model numbers, formatting PCI
 * strings and titles, marker-file settings in the application folder, read-only rules for
 * catalogs, help file paths per mode, and connection checks through a proxy. Later tests share the
 * same static settings, so a test that changes one sets it back or restores it in a finally block.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using Interfaces.Applications.Objects;
using RepositoryController;
using Xunit;

namespace RepositoryManager.Utilities.Tests
{
    public class UtilityTests
    {
        /// <summary>
        /// Builds a platform with a fixed form factor; the sort test varies only the brand and
        /// model.
        /// </summary>
        static IPlatform System(string strBrand, string strModel)
        {
            return new Platform { BrandName = strBrand, ModelName = strModel, FormFactor = "Rack" };
        }

        [Fact]
        public void SortListOrdersBrandsThenModelNumbers()
        {
            List<IPlatform> lstPlatforms = new List<IPlatform>
            {
                System("Vega", "M90"), System("Atlas", "100"), System("Atlas", "90MT"), System("Atlas", "E6400"), System("Atlas", "760")
            };
            Utility.SortList(ref lstPlatforms);
            // Platforms sort by brand, and within a brand models with leading digits come first in
            // numeric order. So 90MT comes before 100 and 760, and E6400, which has no leading
            // digits, comes after them.
            Assert.Equal(new[] { "Atlas 90MT", "Atlas 100", "Atlas 760", "Atlas E6400", "Vega M90" },
                         lstPlatforms.Select(p => p.BrandName + " " + p.ModelName));
        }

        [Fact]
        public void GetModelNumberParsesTheLeadingDigits()
        {
            int iModel = 0;
            // Only the leading digits are read, so 760MT gives 760; a model that starts with a
            // letter returns false.
            Assert.True(Utility.GetModelNumber("760MT", ref iModel));
            Assert.Equal(760, iModel);
            Assert.True(Utility.GetModelNumber("100", ref iModel));
            Assert.Equal(100, iModel);
            Assert.False(Utility.GetModelNumber("E6400", ref iModel));
        }

        [Fact]
        public void GetFormattedPCIInfoJoinsTheValues()
        {
            // The VEN, DEV, SUBVEN and SUBDEV values are joined with colons in that order, without
            // their keys.
            Assert.Equal("14E4:165F:1028:1F5B", Utility.GetFormattedPCIInfo("VEN=14E4 DEV=165F SUBVEN=1028 SUBDEV=1F5B"));
        }

        [Fact]
        public void CompactStringStripsRepeatsFromBothEnds()
        {
            // Repeats of the separator are trimmed from both ends but not from inside, and an
            // empty string stays empty.
            Assert.Equal("a/b", Utility.CompactString("//a/b//", "/"));
            Assert.Equal("", Utility.CompactString("", "/"));
        }

        [Fact]
        public void GetRepositoryTitleShortensLongUnnamedLocations()
        {
            // The location is 1 + 40 + 1 + 40 + 12 = 94 characters long. An unnamed repository
            // with a long location is titled with its first 21 and last 21 characters around
            // "<...>". A short location is shown whole, and a Name, once set, takes precedence.
            string strLocation = "/" + new string('a', 40) + "/" + new string('b', 40) + "/catalog.xml";
            Repository repository = new Repository { Location = strLocation };
            Assert.Equal(strLocation.Substring(0, 21) + "<...>" + strLocation.Substring(strLocation.Length - 21),
                         Utility.GetRepositoryTitle(repository));
            repository.Location = "/short/catalog.xml";
            Assert.Equal("/short/catalog.xml", Utility.GetRepositoryTitle(repository));
            repository.Name = "Named";
            Assert.Equal("Named", Utility.GetRepositoryTitle(repository));
        }

        [Fact]
        public void MarkerFilesSetAndClearTheSettings()
        {
            // Reading AppDir first runs TestData's static constructor, so the marker files below
            // land in a temporary folder.
            Assert.StartsWith(Path.GetTempPath(), TestData.AppDir);
            Utility.SetAutoFtp(true);
            Utility.SetDoNotShow(true);
            Utility.SetInitClientMode(true);
            Assert.True(Utility.CheckAutoFtp() && Utility.CheckDoNotShow() && Utility.IsInitClientMode());
            // Setting a flag to true creates a marker file in the application folder, AutoFtp.tmp
            // for the first one; setting it to false is expected to clear the flag again.
            Assert.True(File.Exists(Path.Combine(Utility.GetAppDir(), "AutoFtp.tmp")));
            Utility.SetAutoFtp(false);
            Utility.SetDoNotShow(false);
            Utility.SetInitClientMode(false);
            Assert.False(Utility.CheckAutoFtp() || Utility.CheckDoNotShow() || Utility.IsInitClientMode());
        }

        [Fact]
        public void RemoteAndDefaultCatalogsAreReadOnly()
        {
            Repository repository = new Repository { Location = "/data/My.xml" };
            Utility.setDefaultCatalogPath(null);
            Assert.False(Utility.CheckRepoTreatedAsReadOnly(repository));
            Utility.setDefaultCatalogPath("/DATA/my.xml");
            Assert.True(Utility.CheckRepoTreatedAsReadOnly(repository));
            Utility.setDefaultCatalogPath(null);
            repository.Location = "ftp://" + Utility.RemoteRepositoryPath;
            Assert.True(Utility.CheckRepoTreatedAsReadOnly(repository));
        }

        [Fact]
        public void HelpPagesOfBothModesExist()
        {
            try
            {
                // Backslashes are turned into slashes so the suffix check works with either
                // separator; the finally block puts the mode back to Server for later tests.
                Assert.EndsWith("ServerMode/index.htm", Utility.GetHelpFileName().Replace('\\', '/'));
                Assert.True(File.Exists(Utility.GetHelpFileName()));
                Utility.RMMode = "Client";
                Assert.EndsWith("ClientMode/index.htm", Utility.GetHelpFileName().Replace('\\', '/'));
                Assert.True(File.Exists(Utility.GetHelpFileName()));
            }
            finally
            {
                Utility.RMMode = "Server";
            }
        }

        [Fact]
        public void ConnectionChecksGoThroughTheControllersProxy()
        {
            using (TestData.Listener proxy = new TestData.Listener("catalog"))
            {
                try
                {
                    // Both checks go through the listener set as the proxy, so no outside network
                    // is needed; the single counted request shows that CheckConnection used the
                    // proxy.
                    Utility.SetProxy(new WebProxy(proxy.Url));
                    string strError = "";
                    Assert.True(Utility.CheckConnection(ref strError), strError);
                    Assert.Equal(1, proxy.Requests);

                    bool? bResult = null;
                    ManualResetEvent done = new ManualResetEvent(false);
                    ConnectionPing ping = new ConnectionPing();
                    // The test does not assume which thread raises PingCompleted. The handler sets
                    // done, and the test waits up to 30 seconds for it before reading the result.
                    ping.PingCompleted += (bValid, strMessage) => { bResult = bValid; done.Set(); };
                    ping.StartPinging();
                    Assert.True(done.WaitOne(30000));
                    Assert.True(bResult);
                }
                finally
                {
                    // Clearing the proxy keeps later tests from going through a listener that is
                    // disposed when the using block ends.
                    Utility.SetProxy(null);
                }
            }
        }
    }
}
