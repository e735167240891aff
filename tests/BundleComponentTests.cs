/*
 * Runs the bundle, component and repository operations against the sample repository and checks
 * their tables, lists, groupings and summaries. Each test passes its inputs plus ref result
 * variables and the shared error string, then compares the result as a count or a joined string.
 * Operations that change a recommended bundle raise the static disclaimer event; WithDisclaimer
 * answers it and detaches the handler again. The summary test does the same with the static
 * refresh event. One test assigns the static selected repository, and it stays assigned after that
 * test ends.
 */
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using Interfaces.Applications.Objects;
using RepositoryManager.Utilities.Filters;
using Xunit;
using static RepositoryManager.Utilities.Tests.TestData;

namespace RepositoryManager.Utilities.Tests
{
    /// <summary>
    /// Bundle and component operations, their tables, systems and summaries, on the sample.
    /// </summary>
    public class BundleComponentTests
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so this initializer calls Load again for
        /// every test. That matters because several tests add, remove or rename bundles in this
        /// repository.
        /// </summary>
        readonly IRepository m_repository = Load();
        /// <summary>
        /// Every operation takes this by ref, but no test asserts on its text; the tests check only
        /// return values and results.
        /// </summary>
        string m_strError = "";

        /// <summary>
        /// Turns platforms into a comma-joined, sorted list of "brand model" texts. Because it
        /// sorts, the order in which an operation returns platforms does not matter, e.g. T410 then
        /// R710 gives "Atlas R710,Atlas T410".
        /// </summary>
        static string Systems(IEnumerable<IPlatform> platforms)
        {
            return string.Join(",", platforms.Select(p => p.BrandName + " " + p.ModelName).OrderBy(s => s));
        }

        /// <summary>
        /// Answers the disclaimer with bAnswer while action runs, and counts the questions.
        /// </summary>
        static int WithDisclaimer(bool bAnswer, System.Action action)
        {
            // Counts how many times the operation asked, so tests can check that one call over one
            // recommended bundle raises exactly one question.
            int iAsked = 0;
            // The handler matches the delegate's ref error parameter but leaves it alone. It only
            // records the question and returns the fixed answer.
            ShowBundleDisclaimerDelegate handler = (List<IBundle> lstBundles, ref string strError) => { iAsked++; return bAnswer; };
            SharedEvents.OnShowBundleDisclaimer += handler;
            try
            {
                action();
            }
            finally
            {
                // The event is static, so detaching in finally keeps this answer from reaching
                // later tests even if the action throws.
                SharedEvents.OnShowBundleDisclaimer -= handler;
            }
            return iAsked;
        }

        [Fact]
        public void DataTablesListBundlesAndComponents()
        {
            List<IBundle> lstBundles = null;
            // Tables[0] holds one row per bundle. The recommended bundle's Date column holds a
            // DateTime, and the user bundle's Author is "User".
            DataTable bundles = BundleOperations.GetBundlesData(new SearchFilters(), m_repository, ref lstBundles, ref m_strError).Tables[0];
            DataRow recommended = bundles.Select("BundleId = 'R100'").Single();
            Assert.Equal("TORRITIX", recommended["Author"]);
            Assert.Equal(new System.DateTime(2026, 2, 5), recommended["Date"]);
            Assert.Equal("Windows", recommended["OS"]);
            Assert.Equal("User", bundles.Select("BundleId = '" + UserBundle + "'").Single()["Author"]);
            string strUndated = CopySample();
            // Blanks one bundle's date attribute in a copy of the sample, so the reload shows that
            // an empty date becomes DBNull rather than failing.
            File.WriteAllText(strUndated, File.ReadAllText(strUndated).Replace("date=\"2026-03-20\"", "date=\"\""));
            bundles = BundleOperations.GetBundlesData(new SearchFilters(), Load(strUndated), ref lstBundles, ref m_strError).Tables[0];
            Assert.Equal(System.DBNull.Value, bundles.Select("BundleId = 'R101'").Single()["Date"]);

            List<IComponent> lstComponents = null;
            DataTable components = ComponentOperations.GetComponentsData(new SearchFilters(), m_repository, ref lstComponents, ref m_strError).Tables[0];
            // All six packages of the sample appear, assigned or not.
            Assert.Equal(6, components.Rows.Count);
            DataRow bios = components.Select("[File Name] = 'BIOS_R710_2.1.exe'").Single();
            Assert.Equal("BIOS 2.1 Optional System BIOS", string.Join(" ", bios["Type"], bios["Version"], bios["Criticality"], bios["Category Description"]));

            // With the extra true argument, only components in no bundle are listed: here one
            // video driver.
            DataTable unassigned = ComponentOperations.GetComponentsData(new SearchFilters(), m_repository, ref lstComponents, true, ref m_strError).Tables[0];
            Assert.Equal("VIDEO_DRV_5.0.exe", unassigned.Rows.Cast<DataRow>().Single()["File Name"]);
            // This overload reads components from the given bundles instead of the repository.
            // R100 holds two packages.
            DataTable ofBundles = ComponentOperations.GetComponentsData(new SearchFilters(), new List<IBundle> { Bundle(m_repository, "R100") }, ref lstComponents, ref m_strError).Tables[0];
            Assert.Equal(2, ofBundles.Rows.Count);
        }

        [Fact]
        public void SystemsOperatingSystemsAndDevicesAreListedOnce()
        {
            List<IBundle> lstBundles = Bundles(m_repository);
            List<IComponent> lstComponents = Components(m_repository);
            List<IPlatform> lstPlatforms = null;
            Assert.True(BundleOperations.GetSystemsForBundles(lstBundles, ref lstPlatforms, ref m_strError));
            Assert.Equal("Atlas R710,Atlas T410", Systems(lstPlatforms));
            // The form factor narrows the bundles' two systems to the rack model alone.
            Assert.True(BundleOperations.GetSystemsForBundlesForFormFactor("Rack", lstBundles, ref lstPlatforms, ref m_strError));
            Assert.Equal("Atlas R710", Systems(lstPlatforms));
            // Components bring in Vega M90, which no bundle names, because it comes from the
            // unassigned video driver.
            Assert.True(ComponentOperations.GetSystemsForComponents("Tower", lstComponents, ref lstPlatforms, ref m_strError));
            Assert.Equal("Atlas T410,Vega M90", Systems(lstPlatforms));
            Assert.True(RepositoryOperations.GetSytemsForRepository(m_repository, ref lstPlatforms, ref m_strError));
            Assert.Equal("Atlas R710,Atlas T410,Vega M90", Systems(lstPlatforms));

            List<IOperatingSystem> lstOSes = null;
            Assert.True(BundleOperations.GetOSesForBundles(lstBundles, ref lstOSes, ref m_strError));
            // OSes are compared sorted, so only the set of descriptions counts.
            Assert.Equal(new[] { "Microsoft Windows Server 2008", "Red Hat Enterprise Linux 5" }, lstOSes.Select(os => os.Description).OrderBy(s => s));

            List<IDevice> lstDevices = null;
            Assert.True(ComponentOperations.GetDevicesForComponents(lstComponents, ref lstDevices, ref m_strError));
            Assert.Equal(3, lstDevices.Count);
            Assert.True(ComponentOperations.SearchRepositoryForDevices("RAID", m_repository, ref lstDevices, ref m_strError));
            Assert.Equal("RAID Controller", lstDevices.Single().Name);
            // The lowercase "video" still finds "Video Adapter", so the device search here ignores
            // case.
            Assert.True(ComponentOperations.SearchRepositoryForDevices("video", m_repository, ref lstDevices, ref m_strError));
            Assert.Equal("Video Adapter", lstDevices.Single().Name);

            // NIC_DRV_1.2.exe sits only in the user bundle. A later test relies on this.
            Assert.True(ComponentOperations.GetBundlesForComponent(Component(m_repository, "NIC_DRV_1.2.exe"), ref lstBundles, ref m_strError));
            Assert.Equal(UserBundle, Ids(lstBundles));
            Assert.True(ComponentOperations.GetUnAssignedComponentsForRepository(new SearchFilters(), m_repository, ref lstComponents, ref m_strError));
            Assert.Equal("VIDEO_DRV_5.0.exe", Names(lstComponents));
        }

        [Fact]
        public void ItemsAreGroupedBySystem()
        {
            List<IPlatform> lstPlatforms = null;
            RepositoryOperations.GetSytemsForRepository(m_repository, ref lstPlatforms, ref m_strError);
            // Drops the R710 platform, so only T410 and M90 remain as grouping keys.
            lstPlatforms.RemoveAll(p => p.ModelName == "R710");

            Dictionary<string, List<IBundle>> dicBundles = null;
            List<IBundle> lstGeneric = null;
            // Keys are "brand model" texts. R100 targets the removed R710, so it lands neither
            // under a key nor in the generic list. Only the user bundle counts as generic.
            Assert.True(BundleOperations.GroupBundlesForSystems(lstPlatforms, Bundles(m_repository), ref dicBundles, ref lstGeneric, ref m_strError));
            Assert.Equal("Atlas T410", string.Join(",", dicBundles.Keys));
            Assert.Equal("R101", Ids(dicBundles["Atlas T410"]));
            Assert.Equal(UserBundle, Ids(lstGeneric));

            Dictionary<string, List<IComponent>> dicComponents = null;
            Assert.True(ComponentOperations.GroupComponentsForSystems(lstPlatforms, Components(m_repository), ref dicComponents, ref m_strError));
            Assert.Equal("NIC_DRV_1.0.exe NIC_DRV_1.2.exe RAID_FW_3.0.bin", Names(dicComponents["Atlas T410"]));
            Assert.Equal("VIDEO_DRV_5.0.exe", Names(dicComponents["Vega M90"]));
            // Null inputs make grouping return false instead of throwing.
            Assert.False(ComponentOperations.GroupComponentsForSystems(null, null, ref dicComponents, ref m_strError));
        }

        [Fact]
        public void GetOSesForRepositoryFiltersTheSelectedRepositoryByVendor()
        {
            List<IOperatingSystem> lstOSes = null;
            LoadedRepositories.SelectedRepository = null;
            // With no selected repository there is nothing to read, so the call returns false.
            Assert.False(Utility.GetOSesForRepository(new OperatingSystems(true, false, false, null), ref lstOSes));
            LoadedRepositories.SelectedRepository = m_repository;
            Assert.True(Utility.GetOSesForRepository(new OperatingSystems(true, false, false, null), ref lstOSes));
            // The first flag selects Windows OSes. The same description appears twice, so
            // duplicates across bundles are kept, not merged.
            Assert.Equal(new[] { "Microsoft Windows 7", "Microsoft Windows Server 2008", "Microsoft Windows Server 2008" }, lstOSes.Select(os => os.Description));
            // The second flag selects the Linux family; every OS returned has vendor Red Hat.
            Assert.True(Utility.GetOSesForRepository(new OperatingSystems(false, true, false, null), ref lstOSes));
            Assert.All(lstOSes, os => Assert.Equal("Red Hat", os.Vendor));
        }

        [Fact]
        public void AddComponentsToNewBundleSplitsThePackagesByOS()
        {
            IRepository repository = m_repository;
            List<IBundle> lstNew = null;
            // The padded name " Split " is trimmed. Mixed packages are split by family: .exe into
            // a Windows bundle and .bin into a Linux one, each named with its OS in brackets and
            // given the version passed in.
            Assert.True(BundleOperations.AddComponentsToNewBundle(ref repository, new List<IComponent> { Component(m_repository, "NIC_DRV_1.2.exe"), Component(m_repository, "RAID_FW_3.0.bin") },
                                                                  ref lstNew, " Split ", "2.0", ref m_strError));
            Assert.Equal(new[] { "Split (Windows) Windows 2.0", "Split (Linux) Linux 2.0" }, lstNew.Select(b => b.Name + " " + b.OSType + " " + b.Version));
            Assert.Equal("NIC_DRV_1.2.exe", ComponentsOf(lstNew[0]));
            Assert.Equal("RAID_FW_3.0.bin", ComponentsOf(lstNew[1]));
            // The sample's three bundles plus the two new ones give 5, so the new bundles were
            // added to the repository.
            Assert.Equal(5, Bundles(m_repository).Count);
        }

        [Fact]
        public void AddComponentsToBundlesAsksBeforeChangingARecommendedBundle()
        {
            IBundle recommended = Bundle(m_repository, "R100");
            List<IComponent> lstAdd = new List<IComponent> { Component(m_repository, "NIC_DRV_1.2.exe") };
            List<IBundleValidation> lstResults = null;
            bool bAdded = true;
            // Declining the disclaimer makes the call return false and leaves R100's packages as
            // they were.
            Assert.Equal(1, WithDisclaimer(false, () => bAdded = BundleOperations.AddComponentsToBundles(lstAdd, new List<IBundle> { recommended }, ref lstResults)));
            Assert.False(bAdded);
            Assert.Equal("BIOS_R710_2.1.exe NIC_DRV_1.0.exe", ComponentsOf(recommended));

            Assert.Equal(1, WithDisclaimer(true, () => bAdded = BundleOperations.AddComponentsToBundles(lstAdd, new List<IBundle> { recommended }, ref lstResults)));
            Assert.True(bAdded);
            Assert.Equal("BIOS_R710_2.1.exe NIC_DRV_1.0.exe NIC_DRV_1.2.exe", ComponentsOf(recommended));
            // Once accepted, the change gives the bundle object a new ID instead of keeping the
            // recommended one.
            Assert.NotEqual("R100", recommended.ID);
        }

        [Fact]
        public void AddComponentsToBundlesReportsPackagesThatBreakTheRules()
        {
            IBundle user = Bundle(m_repository, UserBundle);
            List<IBundleValidation> lstResults = null;
            // Both packages break a rule for this bundle. The .bin package is the wrong family,
            // and NIC_DRV_1.2.exe is already in it. So the single bundle gets two messages and the
            // call returns false.
            Assert.False(BundleOperations.AddComponentsToBundles(new List<IComponent> { Component(m_repository, "RAID_FW_3.0.bin"), Component(m_repository, "NIC_DRV_1.2.exe") },
                                                                 new List<IBundle> { user }, ref lstResults));
            Assert.Equal(2, lstResults.Single().ValidationResults.Count);
            // A user bundle keeps its ID; no copy is made.
            Assert.Equal(UserBundle, user.ID);

            // Here one package is valid, so the call returns true. The video driver is added and
            // only the .bin package is reported.
            Assert.True(BundleOperations.AddComponentsToBundles(new List<IComponent> { Component(m_repository, "RAID_FW_3.0.bin"), Component(m_repository, "VIDEO_DRV_5.0.exe") },
                                                                new List<IBundle> { user }, ref lstResults));
            Assert.Contains("RAID_FW_3.0.bin", lstResults.Single().ValidationResults.Single());
            Assert.Equal("NIC_DRV_1.2.exe VIDEO_DRV_5.0.exe", ComponentsOf(user));
        }

        [Fact]
        public void RemoveComponentsFromBundlesAsksBeforeChangingARecommendedBundle()
        {
            IBundle recommended = Bundle(m_repository, "R100");
            List<IComponent> lstRemove = new List<IComponent> { Component(m_repository, "BIOS_R710_2.1.exe") };
            bool bRemoved = true;
            // Unlike the add test, the number of questions is not checked here, only the outcome.
            WithDisclaimer(false, () => bRemoved = BundleOperations.RemoveComponentsFromBundles(lstRemove, new List<IBundle> { recommended }, ref m_strError));
            Assert.False(bRemoved);
            Assert.Equal("BIOS_R710_2.1.exe NIC_DRV_1.0.exe", ComponentsOf(recommended));

            WithDisclaimer(true, () => bRemoved = BundleOperations.RemoveComponentsFromBundles(lstRemove, new List<IBundle> { recommended }, ref m_strError));
            Assert.True(bRemoved);
            Assert.Equal("NIC_DRV_1.0.exe", ComponentsOf(recommended));
            // As with adding, an accepted removal gives R100 a new ID.
            Assert.NotEqual("R100", recommended.ID);
        }

        [Fact]
        public void RefreshSummaryDescribesTheRepository()
        {
            int iRaised = 0;
            RefreshRepositoryInfoDelegate handler = repository => iRaised++;
            RepositorySummaries.RefreshRepositorySummary += handler;
            try
            {
                // RefreshSummary raises RefreshRepositorySummary. The handler is detached in
                // finally because the event is static.
                RepositorySummaries.RefreshSummary(m_repository);
            }
            finally
            {
                RepositorySummaries.RefreshRepositorySummary -= handler;
            }
            RepositoryInformation info = RepositorySummaries.GetSummary(m_repository);
            Assert.Equal(1, iRaised);
            // Three bundles and six components, matching the counts of the other tests.
            Assert.Equal("3 6", info.NumBundles + " " + info.NumComponents);
            // System models list only the two bundle systems. Vega M90 is missing because it comes
            // from a component in no bundle.
            Assert.Equal("Atlas R710,Atlas T410", info.SystemModels);
            Assert.Equal("Rack/Tower", info.FormFactor);
            // Line of business still includes Vega, so it is drawn from more than the bundles.
            Assert.Equal("Atlas/Vega", info.LineOfBusiness);
            // OS names are joined with ", " while form factor and line of business use "/".
            Assert.Equal("Windows, Linux", info.OperatingSystems);
            // True because VIDEO_DRV_5.0.exe belongs to no bundle.
            Assert.True(info.UnAssignedComponents);
            Assert.Equal(3, info.Devices.Count);
        }
    }
}
