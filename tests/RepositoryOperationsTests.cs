/*
 * Loads, exports, creates and changes repositories through Utility and RepositoryOperations,
 * starting each test from a fresh copy of the sample repository. Most calls report failure by
 * returning false and put a message into the shared error string they take by reference. Output
 * files go into new folders from NewFolder. The test that deletes a package works on a copy made
 * by CopySample, so the sample itself stays unchanged. Inventory collectors are read back through
 * the controller and formatted as OSCode=VendorVersion pairs for comparison.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Interfaces.Applications;
using Interfaces.Applications.Objects;
using RepositoryManager.Utilities.Filters;
using Xunit;
using static RepositoryManager.Utilities.Tests.TestData;

namespace RepositoryManager.Utilities.Tests
{
    /// <summary>
    /// Loading, saving and changing repositories through the library, on the stand-in controller.
    /// </summary>
    public class RepositoryOperationsTests
    {
        /// <summary>
        /// Some calls take the repository by reference and may replace it, so this field is not
        /// readonly.
        /// </summary>
        IRepository m_repository = Load();
        string m_strError = "";

        /// <summary>
        /// Asks a controller for the repository's inventory collectors and formats them, for
        /// example "win=1.2" for the sample's Windows collector.
        /// </summary>
        static string Collectors(IRepository repository)
        {
            List<IInventoryComponent> lstCollectors = null;
            Utility.CreateController().GetInventoryCollectorData(repository, ref lstCollectors);
            return string.Join(" ", lstCollectors.Select(c => c.OSCode + "=" + c.VendorVersion));
        }

        static IRepository Empty(string strName)
        {
            IRepository repository = null;
            string strError = "";
            // The two empty strings are passed for the arguments after the name; the call must
            // succeed for the helper to return a repository.
            Assert.True(RepositoryOperations.CreateEmptyRepository(ref repository, strName, "", "", ref strError));
            return repository;
        }

        [Fact]
        public void LoadRepositoryReadsLocalAndRemoteFiles()
        {
            Assert.Equal("Sample Repository", m_repository.Name);
            Assert.Equal(SamplePath, m_repository.Location);
            Assert.Equal(3, Bundles(m_repository).Count);
            Assert.Equal(6, Components(m_repository).Count);

            // Serves the sample XML over HTTP; passing true loads it from the URL, and Location
            // then keeps the URL.
            using (Listener server = new Listener(File.ReadAllText(SamplePath)))
            {
                IRepository remote = null;
                Assert.True(Utility.LoadRepository(server.Url + "Sample.xml", true, ref remote, ref m_strError), m_strError);
                Assert.Equal(server.Url + "Sample.xml", remote.Location);
                Assert.Equal("R100 R101", Ids(Bundles(remote).Where(b => b.ID.StartsWith("R"))));
            }
        }

        [Fact]
        public void LoadRepositoryReportsMissingAndMalformedFiles()
        {
            IRepository repository = null;
            string strMissing = Path.Combine(NewFolder(), "Missing.xml");
            // A missing file gives false, with the path named in the message.
            Assert.False(Utility.LoadRepository(strMissing, false, ref repository, ref m_strError));
            Assert.Contains(strMissing, m_strError);

            string strMalformed = Path.Combine(NewFolder(), "Malformed.xml");
            File.WriteAllText(strMalformed, "<Repository name=");
            // Cleared so that Contains checks only the message from the malformed file.
            m_strError = "";
            Assert.False(Utility.LoadRepository(strMalformed, false, ref repository, ref m_strError));
            Assert.Contains(strMalformed, m_strError);
        }

        [Fact]
        public void ExportRepositoryXMLIsReadBackWithTheSameContents()
        {
            IBundle bundle = null;
            // A bundle not in the sample is added first, so the round trip also covers its version
            // and OS type.
            Assert.True(RepositoryOperations.AddNewBundleToRepository(ref bundle, ref m_repository, "Added", "3.0", "Linux", ref m_strError));
            string strPath = Path.Combine(NewFolder(), "Exported.xml");
            Assert.True(RepositoryOperations.ExportRepositoryXML(m_repository, strPath, ""));

            IRepository copy = Load(strPath);
            Assert.Equal(m_repository.Name, copy.Name);
            Assert.Equal(m_repository.Description, copy.Description);
            Assert.Equal(Ids(Bundles(m_repository)), Ids(Bundles(copy)));
            Assert.Equal(ComponentsOf(Bundle(m_repository, "R101")), ComponentsOf(Bundle(copy, "R101")));
            // The added bundle keeps its generated ID through export and reload.
            Assert.Equal("3.0 Linux", Bundle(copy, bundle.ID).Version + " " + Bundle(copy, bundle.ID).OSType);
            IComponent component = Component(copy, "NIC_DRV_1.0.exe");
            Assert.Equal("1.0 2026-01-10 Driver Network Recommended", string.Join(" ", component.Version, component.Date, component.UpdateType, component.Category, component.Urgency));
            Assert.Equal(Collectors(m_repository), Collectors(copy));

            // The package paths still lead to the sample's package files.
            List<IComponent> lstFailed = null;
            Assert.True(Utility.ExtractDrivers(NewFolder(), new List<IBundle> { Bundle(copy, "R101") }, ref lstFailed, ref m_strError), m_strError);
        }

        [Fact]
        public void CreateNewRepositoryCopiesBundlesComponentsAndCollectors()
        {
            IRepository created = null;
            // R100 and the video driver are copied; the new repository holds R100's two components
            // plus the chosen one.
            Assert.True(RepositoryOperations.CreateNewRepository(ref created, "New", "", "Copied", new List<IBundle> { Bundle(m_repository, "R100") },
                                                                 new List<IComponent> { Component(m_repository, "VIDEO_DRV_5.0.exe") }, ref m_strError), m_strError);
            Assert.Equal("New Copied", created.Name + " " + created.Description);
            Assert.Equal("R100", Ids(Bundles(created)));
            Assert.Equal("BIOS_R710_2.1.exe NIC_DRV_1.0.exe VIDEO_DRV_5.0.exe", Names(Components(created)));
            // The collectors are copied along: the sample's Windows collector 1.2.
            Assert.Equal("win=1.2", Collectors(created));
            // The source keeps its own bundles and components.
            Assert.NotSame(Bundle(m_repository, "R100"), Bundle(created, "R100"));
            Assert.Equal(6, Components(m_repository).Count);

            IRepository unassigned = null;
            // With the flag set and null lists, only VIDEO_DRV_5.0.exe ends up in the new
            // repository.
            Assert.True(RepositoryOperations.CreateNewRepository(m_repository, ref unassigned, "Unassigned", "", "", null, null, true, new SearchFilters(), ref m_strError));
            Assert.Equal("VIDEO_DRV_5.0.exe", Names(Components(unassigned)));
        }

        [Fact]
        public void InventoryCollectorsAreCopiedOnlyWhenNewer()
        {
            IController controller = Utility.CreateController();
            // Adds lin=9 to the source; neither target shows it afterwards, so only OS codes a
            // target already has are updated.
            controller.UpdateInventoryCollectors(m_repository, new List<IInventoryComponent> { new RepositoryController.InventoryComponent { OSCode = "lin", VendorVersion = "9" } });
            IRepository newer = Empty("Newer");
            controller.UpdateInventoryCollectors(newer, new List<IInventoryComponent> { new RepositoryController.InventoryComponent { OSCode = "win", VendorVersion = "1.10" } });
            IRepository older = Empty("Older");
            controller.UpdateInventoryCollectors(older, new List<IInventoryComponent> { new RepositoryController.InventoryComponent { OSCode = "win", VendorVersion = "1.1.9" } });

            RepositoryOperations.UpdateInventoryCollectors(m_repository, newer);
            RepositoryOperations.UpdateInventoryCollectors(m_repository, older);
            // Versions are compared part by part: 1.10 beats the source's 1.2, so the target keeps
            // its own collector, while 1.1.9 loses to 1.2 and is replaced.
            Assert.Equal("win=1.10", Collectors(newer));
            Assert.Equal("win=1.2", Collectors(older));
        }

        [Fact]
        public void BundlesAreAddedClonedAndRemoved()
        {
            IRepository destination = Empty("Destination");
            // Adding R101 to an empty repository brings along the components it refers to.
            Assert.True(RepositoryOperations.AddBundlesToRepository(new List<IBundle> { Bundle(m_repository, "R101") }, destination, ref m_strError));
            Assert.Equal("R101", Ids(Bundles(destination)));
            Assert.Equal("NIC_DRV_1.2.bin RAID_FW_3.0.bin", Names(Components(destination)));

            // Cloning inside the same repository gives a bundle with the same name, a new ID and
            // the same component list.
            Assert.True(RepositoryOperations.CloneBundlesInRepository(new List<IBundle> { Bundle(m_repository, "R101") }, m_repository, ref m_strError));
            IBundle clone = Bundles(m_repository).Single(b => b.Name == "Atlas Linux" && b.ID != "R101");
            Assert.Equal(ComponentsOf(Bundle(m_repository, "R101")), ComponentsOf(clone));

            List<IBundle> lstRemove = new List<IBundle> { clone, Bundle(m_repository, "R101") };
            // On success the list passed in is emptied: four bundles less two leaves 2.
            Assert.True(RepositoryOperations.RemoveBundlesFromRepository(ref lstRemove, m_repository, ref m_strError));
            Assert.Empty(lstRemove);
            Assert.Equal(2, Bundles(m_repository).Count);
            lstRemove.Add(clone);
            // A bundle that is already gone makes the call fail; it stays in the list and an error
            // is set.
            Assert.False(RepositoryOperations.RemoveBundlesFromRepository(ref lstRemove, m_repository, ref m_strError));
            Assert.Single(lstRemove);
            Assert.NotEqual("", m_strError);
        }

        [Fact]
        public void RemovedComponentsLeaveTheirBundles()
        {
            // Removing a component also takes it out of every bundle that listed it: R100 keeps
            // only NIC_DRV_1.0.exe.
            Assert.True(RepositoryOperations.RemoveComponentsFromRepository(new List<IComponent> { Component(m_repository, "BIOS_R710_2.1.exe") }, m_repository, ref m_strError));
            Assert.Equal("NIC_DRV_1.0.exe", ComponentsOf(Bundle(m_repository, "R100")));
            // A component taken from a separately loaded copy is refused.
            Assert.False(RepositoryOperations.RemoveComponentFromRepository(Component(Load(), "RAID_FW_3.0.bin"), m_repository, ref m_strError));
        }

        [Fact]
        public void AddNewBundleToRepositoryMakesABundleOfTheOSType()
        {
            IBundle windows = null;
            IBundle linux = null;
            // The OS type text "WINDOWS" becomes "Windows", and an empty one becomes "Linux"; the
            // count goes from 3 to 5.
            Assert.True(RepositoryOperations.AddNewBundleToRepository(ref windows, ref m_repository, "Mine", "1.0", "WINDOWS", ref m_strError));
            Assert.True(RepositoryOperations.AddNewBundleToRepository(ref linux, ref m_repository, "Mine too", "2.0", "", ref m_strError));
            Assert.Equal("Mine 1.0 Windows", string.Join(" ", windows.Name, windows.Version, windows.OSType));
            Assert.Equal("Linux", linux.OSType);
            Assert.Equal(5, Bundles(m_repository).Count);
        }

        [Fact]
        public void ImportComponentToRepositoryReportsTheMissingFiles()
        {
            string strFolder = NewFolder();
            string strGood = Path.Combine(strFolder, "NEW_PKG_1.0.exe");
            File.WriteAllText(strGood, "package");
            string strMissing = Path.Combine(strFolder, "MISSING.exe");
            // One readable file is enough for success here; each missing path is listed in the
            // message, followed by "\r\n".
            Assert.True(RepositoryOperations.ImportComponentToRepository(ref m_repository, new[] { strGood, strMissing }, ref m_strError));
            Assert.Equal(strMissing + "\r\n", m_strError);
            // The component is named after its file.
            Assert.NotNull(Component(m_repository, "NEW_PKG_1.0.exe"));
            // With only missing files, the import fails.
            Assert.False(RepositoryOperations.ImportComponentToRepository(ref m_repository, new[] { strMissing }, ref m_strError));
        }

        [Fact]
        public void ExtractDriversCopiesTheDriverPackagesOfBundles()
        {
            string strFolder = NewFolder();
            List<IComponent> lstFailed = null;
            // Only NIC_DRV_1.2.bin lands in the folder, though R101 also holds RAID_FW_3.0.bin.
            Assert.True(Utility.ExtractDrivers(strFolder, new List<IBundle> { Bundle(m_repository, "R101") }, ref lstFailed, ref m_strError));
            Assert.Equal("Drivers extracted successfully...", m_strError);
            Assert.Empty(lstFailed);
            Assert.Equal(new[] { "NIC_DRV_1.2.bin" }, Directory.GetFiles(strFolder).Select(Path.GetFileName));
        }

        [Fact]
        public void ExtractDriversReportsPackagesThatCannotBeCopied()
        {
            string strPath = CopySample();
            // The package file is deleted from the copy's packages folder beside its XML.
            File.Delete(Path.Combine(Path.GetDirectoryName(strPath), "packages", "NIC_DRV_1.0.exe"));
            IRepository repository = Load(strPath);
            IBundle recommended = Bundle(repository, "R100");
            List<IComponent> lstFailed = null;

            // The missing package only makes the message a warning while the other bundle still
            // has something to copy; lstFailed names the package.
            Assert.True(Utility.ExtractDrivers(NewFolder(), new List<IBundle> { recommended, Bundles(repository).Single(b => b.Name == "My Network Bundle") }, ref lstFailed, ref m_strError));
            Assert.Equal("Drivers extracted successfully with warnings...", m_strError);
            Assert.Equal("NIC_DRV_1.0.exe", Names(lstFailed));

            // With R100 alone, the missing package makes the call fail instead of warning.
            Assert.False(Utility.ExtractDrivers(NewFolder(), new List<IBundle> { recommended }, ref lstFailed, ref m_strError));
            Assert.Equal("NIC_DRV_1.0.exe", Names(lstFailed));

            IBundle empty = null;
            Assert.True(RepositoryOperations.AddNewBundleToRepository(ref empty, ref repository, "Empty", "1.0", "Windows", ref m_strError));
            // A bundle with no components fails with an "Export Unsuccessful" message.
            Assert.False(Utility.ExtractDrivers(NewFolder(), new List<IBundle> { empty }, ref lstFailed, ref m_strError));
            Assert.StartsWith("Export Unsuccessful", m_strError);
        }
    }
}
