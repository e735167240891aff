/*
 * Runs each search filter kind against the sample repository from TestData and compares the result
 * as one string of space-joined IDs or names, so the order of the result matters as well as what
 * it contains. Each test gets its own loaded repository, so the last test can clone and edit
 * bundles without affecting the others. The final test drives the tab-click handlers of
 * SharedEvents, which swap the filter set and selected filter held by CurrentFilters, and counts
 * how often they raise OnToggleFilters.
 */
using System;
using System.Collections.Generic;
using Interfaces.Applications.Objects;
using RepositoryManager.Utilities.Filters;
using Xunit;
using static RepositoryManager.Utilities.Tests.TestData;

namespace RepositoryManager.Utilities.Tests
{
    /// <summary>
    /// Each filter kind through BundleOperations.GetBundles and ComponentOperations.GetComponents
    /// on the sample repository.
    /// </summary>
    public class FilterTests
    {
        /// <summary>
        /// Loaded once per test instance; xUnit builds a new instance for each fact, so edits made
        /// by one test do not reach another.
        /// </summary>
        readonly IRepository m_repository = Load();

        /// <summary>
        /// Wraps the filters with FiltersOf, runs them through the Bundles helper and joins the
        /// bundle IDs.
        /// </summary>
        string BundleIds(params SearchFilterBase[] arrFilters)
        {
            return Ids(Bundles(m_repository, FiltersOf(arrFilters)));
        }

        /// <summary>
        /// Same path as BundleIds but over components, joining their names.
        /// </summary>
        string ComponentNames(params SearchFilterBase[] arrFilters)
        {
            return Names(Components(m_repository, FiltersOf(arrFilters)));
        }

        [Fact]
        public void FormFactorKeepsItemsOfTheChosenFormFactorsAndGenericBundles()
        {
            // Only "tower" is chosen; the bundle result still holds UserBundle, which the test
            // name counts as generic.
            FormFactor tower = new FormFactor(new List<string> { "tower" });
            Assert.Equal("NIC_DRV_1.0.exe NIC_DRV_1.2.exe RAID_FW_3.0.bin VIDEO_DRV_5.0.exe", ComponentNames(tower));
            Assert.Equal(UserBundle + " R101", BundleIds(tower));
        }

        [Fact]
        public void ComponentVersionMatchesTextAllOrLatest()
        {
            // The first flag means all versions and the second means a text match; with the text
            // "1.2" only the two 1.2 NIC packages match.
            Assert.Equal("NIC_DRV_1.2.bin NIC_DRV_1.2.exe", ComponentNames(new ComponentVersion(false, true, "1.2")));
            // With the all-versions flag set, the text is ignored and all 6 sample components come
            // back.
            Assert.Equal(6, Components(m_repository, FiltersOf(new ComponentVersion(true, false, "1.2"))).Count);
            // With both flags clear, only the newest of each package is kept: NIC_DRV_1.0.exe is
            // dropped, while both 1.2 NIC packages stay.
            Assert.Equal("BIOS_R710_2.1.exe NIC_DRV_1.2.bin NIC_DRV_1.2.exe RAID_FW_3.0.bin VIDEO_DRV_5.0.exe",
                         ComponentNames(new ComponentVersion(false, false, "")));
            Assert.Equal("R100", BundleIds(new ComponentVersion(false, true, "1.0"), new OperatingSystems(true, false, false, null), new ReleaseType(false, false, true, false, false)));
        }

        [Fact]
        public void LatestBundleVersionKeepsTheNewestOfEachName()
        {
            string strError = "";
            // The clone has R100's name, so the latest-version filter must choose between the two.
            IBundle bundle = Bundle(m_repository, "R100");
            Assert.True(RepositoryOperations.CloneBundlesInRepository(new List<IBundle> { bundle }, m_repository, ref strError));
            // Cloning keeps the name but gives a new ID, which is how the clone is told apart from
            // R100.
            IBundle clone = Bundles(m_repository).Find(b => b.Name == bundle.Name && b.ID != "R100");
            // Versions 1.10 and 1.9 show that parts are compared as numbers: as text, "1.9" would
            // sort after "1.10", but the clone with 1.10 is the one kept.
            clone.Version = "1.10";
            bundle.Version = "1.9";
            Assert.Equal(Ids(new[] { clone, Bundle(m_repository, UserBundle), Bundle(m_repository, "R101") }),
                         BundleIds(new ComponentVersion(false, false, "")));
        }

        [Fact]
        public void ReleaseDateKeepsExactOrEarlierDates()
        {
            // The first flag matches the exact release day; only the two 1.2 NIC packages share
            // that day.
            Assert.Equal("NIC_DRV_1.2.bin NIC_DRV_1.2.exe", ComponentNames(new ReleaseDate(true, false, new DateTime(2026, 3, 15))));
            // The second flag keeps items released on or before the given day.
            Assert.Equal("BIOS_R710_2.1.exe NIC_DRV_1.0.exe RAID_FW_3.0.bin", ComponentNames(new ReleaseDate(false, true, new DateTime(2026, 2, 20))));
            Assert.Equal("R100", BundleIds(new ReleaseDate(false, true, new DateTime(2026, 3, 1))));
        }

        [Fact]
        public void PCIDeviceInfoMatchesTheFormattedPCIText()
        {
            // The first flag turns the filter on; the device is given as vendor:device hex text,
            // here with upper-case letters in the device part.
            Assert.Equal("VIDEO_DRV_5.0.exe", ComponentNames(new PCIDeviceInfo(true, "10de:06FD")));
            Assert.Equal("R101", BundleIds(new PCIDeviceInfo(true, "1000:0079")));
            // With the flag clear, the text is ignored and all 6 components are returned.
            Assert.Equal(6, Components(m_repository, FiltersOf(new PCIDeviceInfo(false, "1000:0079"))).Count);
        }

        [Fact]
        public void SupportedDevicesSearchesHardDrivesByNameAndOthersByDevice()
        {
            // A name list with the first flag clear finds the RAID firmware by its name.
            Assert.Equal("RAID_FW_3.0.bin", ComponentNames(new SupportedDevices(false, new List<string> { "RAID" })));
            // With the first flag set and no device list, nothing matches, for components and for
            // bundles alike.
            Assert.Equal("", ComponentNames(new SupportedDevices(true, null)));
            Assert.Equal("", BundleIds(new SupportedDevices(true, null)));
        }

        [Fact]
        public void OperatingSystemsKeepsTheFamilyOrTheChosenSystems()
        {
            // Choosing a family alone keeps the components of that family's operating systems.
            Assert.Equal("NIC_DRV_1.2.bin RAID_FW_3.0.bin", ComponentNames(new OperatingSystems(false, true, false, null)));
            Assert.Equal(UserBundle + " R100", BundleIds(new OperatingSystems(true, false, false, null)));
            // Adding a list of systems to the first family narrows the result to components that
            // name "Windows 7".
            Assert.Equal("VIDEO_DRV_5.0.exe", ComponentNames(new OperatingSystems(true, false, false, new List<string> { "Windows 7" })));
        }

        [Fact]
        public void ReleaseTypeKeepsTheChosenUpdateTypes()
        {
            Assert.Equal("NIC_DRV_1.0.exe NIC_DRV_1.2.bin NIC_DRV_1.2.exe VIDEO_DRV_5.0.exe", ComponentNames(new ReleaseType(true, false, false, false, false)));
            // Two flags set keep the union of both types, here the BIOS and the firmware.
            Assert.Equal("BIOS_R710_2.1.exe RAID_FW_3.0.bin", ComponentNames(new ReleaseType(false, false, true, true, false)));
        }

        [Fact]
        public void SupportedPlatformsKeepsTheChosenModelsAndGenericBundles()
        {
            // Only the video driver lists the M90 model.
            Assert.Equal("VIDEO_DRV_5.0.exe", ComponentNames(new SupportedPlatforms(false, true, new List<string> { "M90" })));
            // Bundles supporting T410, plus UserBundle, which carries no platform restriction by
            // the test name.
            Assert.Equal(UserBundle + " R101", BundleIds(new SupportedPlatforms(false, true, new List<string> { "T410" })));
        }

        [Fact]
        public void CreateSearchFilterForOSAndSystemsBuildsTheFamilyAndModelFilters()
        {
            List<IPlatform> lstPlatforms = new List<IPlatform>();
            string strError = "";
            // Collects the systems that RAID_FW_3.0.bin supports into lstPlatforms.
            Assert.True(ComponentOperations.GetSystemsForComponents(new List<IComponent> { Component(m_repository, "RAID_FW_3.0.bin") }, ref lstPlatforms, ref strError));
            // With every operating-system flag clear, the filter built from those systems finds
            // exactly the component they came from.
            Assert.Equal("RAID_FW_3.0.bin", Names(Components(m_repository, Utility.CreateSearchFilterForOSAndSystems(false, false, false, lstPlatforms))));
            // With every flag set and no platforms, the built set holds no filters at all.
            Assert.Empty(Utility.CreateSearchFilterForOSAndSystems(true, true, true, null).Filters);
        }

        [Fact]
        public void TabClicksSwapTheFilterSets()
        {
            int iToggles = 0;
            // Counts each raise of the static toggle event; the handler is removed in the finally
            // block so it cannot keep counting in other tests.
            ButtonClickDelegate onToggle = () => iToggles++;
            CurrentFilters.OnToggleFilters += onToggle;
            try
            {
                SearchFilters first = CurrentFilters.Filters;
                SerializedFilter firstSelected = CurrentFilters.SelectedFilter;
                // The bundles tab gets a different filter set and a different selected filter from
                // the components tab.
                SharedEvents.BundlesTabClick();
                Assert.NotSame(first, CurrentFilters.Filters);
                Assert.NotSame(firstSelected, CurrentFilters.SelectedFilter);
                SearchFilters assigned = new SearchFilters();
                // Assigning while the bundles tab is active stores the set for that tab only.
                CurrentFilters.Filters = assigned;
                SharedEvents.ComponentsTabClick();
                // Switching back restores the components tab's original objects, not copies of
                // them.
                Assert.Same(first, CurrentFilters.Filters);
                Assert.Same(firstSelected, CurrentFilters.SelectedFilter);
                SharedEvents.BundlesTabClick();
                Assert.Same(assigned, CurrentFilters.Filters);
                // One raise per tab click: three clicks give 3.
                Assert.Equal(3, iToggles);
            }
            finally
            {
                CurrentFilters.OnToggleFilters -= onToggle;
            }
        }
    }
}
