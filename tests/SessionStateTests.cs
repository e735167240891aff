/*
 * Exercises the shared session state through its static hubs: LoadedRepositories for adding,
 * selecting and finding repositories, RecentRepositories for the list kept in the application
 * folder, RepositoryContext for bundle and component selections kept per selected repository, and
 * SharedEvents for passing UI events to subscribers. These hubs are static and outlive each test,
 * so every handler a test subscribes is removed again in a finally block. TestData turns off
 * parallel runs, so the tests do not race on that state. Repositories come from fresh copies of
 * the sample, so a test may change or delete their files.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Interfaces.Applications.Objects;
using RepositoryManager.Utilities.Filters;
using Xunit;
using static RepositoryManager.Utilities.Tests.TestData;

namespace RepositoryManager.Utilities.Tests
{
    /// <summary>
    /// Loaded and recent repositories, the per-repository selection and the event hub.
    /// </summary>
    public class SessionStateTests
    {
        /// <summary>
        /// Loads a private copy of the sample and gives it a unique description and a name built
        /// from it. Repositories from different tests or calls then never share a name in the
        /// static loaded and recent lists. The cast assumes the loaded object is the controller's
        /// Repository class.
        /// </summary>
        static IRepository LoadCopy()
        {
            IRepository repository = Load(CopySample());
            repository.Description = Guid.NewGuid().ToString("N");
            ((RepositoryController.Repository)repository).Name = "Session " + repository.Description;
            return repository;
        }

        [Fact]
        public void AddedRepositoriesAreSelectedAndRememberedAcrossRuns()
        {
            // Checks that the application folder, where the recent list is written, was moved
            // under the temporary folder by TestData's static constructor, so this test writes
            // only into temporary folders.
            Assert.StartsWith(Path.GetTempPath(), AppDir);
            IRepository repository = LoadCopy();
            IRepository vanished = LoadCopy();
            string strAdded = null;
            // The handler keeps only the last event, so the check after the adds sees the third
            // add, with its selected flag written by bool.ToString as "False".
            RepositoryAddedDelegate onAdded = (strName, repo, bSelected) => strAdded = strName + " " + bSelected;
            LoadedRepositories.RepositoryAdded += onAdded;
            try
            {
                Assert.True(LoadedRepositories.AddRepository(repository, true));
                // Adding the same repository object a second time is expected to return false.
                Assert.False(LoadedRepositories.AddRepository(repository, true));
                Assert.True(LoadedRepositories.AddRepository(vanished, false));
            }
            finally
            {
                LoadedRepositories.RepositoryAdded -= onAdded;
            }
            Assert.Equal(vanished.Name + " False", strAdded);
            // The first add passed true and made the repository the selection; the third add
            // passed false and left that selection in place.
            Assert.Same(repository, LoadedRepositories.SelectedRepository);
            Assert.True(File.Exists(Path.Combine(AppDir, "RecentRepos.bin")));

            // A later run reads the list back, keeping only the repositories whose file exists.
            File.Delete(vanished.Location);
            // The entry is first dropped from memory, so finding it again after Load shows that
            // Load read it back from the saved file.
            RecentRepositories.RemoveRepository(repository);
            RecentRepositories.Load();
            Assert.Equal(repository.Location, RecentRepositories.Repositories[repository.Name]);
            Assert.False(RecentRepositories.Repositories.ContainsKey(vanished.Name));

            IRepository found = null;
            // IsLoaded matches by name when the location is empty, and by location when the name
            // is empty or null. A non-empty name that matches no loaded repository fails even when
            // the location matches. The match is returned through the ref argument.
            Assert.True(LoadedRepositories.IsLoaded(repository.Name, "", ref found));
            Assert.Same(repository, found);
            Assert.True(LoadedRepositories.IsLoaded("", vanished.Location, ref found));
            Assert.Same(vanished, found);
            Assert.True(LoadedRepositories.IsLoaded(null, vanished.Location, ref found));
            Assert.False(LoadedRepositories.IsLoaded("Unknown", vanished.Location, ref found));
        }

        [Fact]
        public void SaveSelectedReturnsWhatTheHandlerSays()
        {
            // With no handler subscribed SaveSelected returns false; with one, it returns the
            // value the handler sets through its ref parameter.
            Assert.False(LoadedRepositories.SaveSelected());
            SaveSelectedRepositoryDelegate handler = (ref bool bSaved) => bSaved = true;
            LoadedRepositories.SaveSelectedRepository += handler;
            try
            {
                Assert.True(LoadedRepositories.SaveSelected());
            }
            finally
            {
                LoadedRepositories.SaveSelectedRepository -= handler;
            }
        }

        [Fact]
        public void SelectionsResolvePerRepositoryAndDropStaleIds()
        {
            IRepository repository = LoadCopy();
            LoadedRepositories.SelectedRepository = repository;
            // A repository selected for the first time is expected to have no bundle list yet.
            Assert.Null(RepositoryContext.Bundles);
            RepositoryContext.Bundles = Bundles(repository);
            RepositoryContext.Components = Components(repository);
            // "GONE" and "STALE.exe" name no bundle or component of the sample, so they are stale
            // ids that the reads below expect to be dropped, leaving only "R100" and
            // "VIDEO_DRV_5.0.exe".
            RepositoryContext.SelectedBundleIds = new List<string> { "R100", "GONE" };
            RepositoryContext.AddSelectedComponentId("STALE.exe");
            RepositoryContext.AddSelectedComponentId("VIDEO_DRV_5.0.exe");
            // A caller may hand back the very lists it was given.
            RepositoryContext.Bundles = RepositoryContext.Bundles;
            RepositoryContext.Components = RepositoryContext.Components;
            RepositoryContext.SelectedBundleIds = RepositoryContext.SelectedBundleIds;
            RepositoryContext.SelectedComponentIds = RepositoryContext.SelectedComponentIds;

            // After the self-assignments each id list still resolves to exactly one item, and the
            // stored id lists no longer hold the stale ids.
            Assert.Equal("R100", Ids(RepositoryContext.SelectedBundles));
            Assert.Equal(new[] { "R100" }, RepositoryContext.SelectedBundleIds);
            Assert.Equal("VIDEO_DRV_5.0.exe", Names(RepositoryContext.SelectedComponents));
            Assert.Equal(new[] { "VIDEO_DRV_5.0.exe" }, RepositoryContext.SelectedComponentIds);
            // The expected result is every bundle of the repository except R100, compared as
            // sorted id strings.
            Assert.Equal(Ids(Bundles(repository).FindAll(b => b.ID != "R100")), Ids(RepositoryContext.GetBundlesNotInList(new List<IBundle> { Bundle(repository, "R100") })));

            // Switching to another repository shows that selections are kept per repository: the
            // new one has none, and switching back brings back R100.
            LoadedRepositories.SelectedRepository = LoadCopy();
            Assert.Null(RepositoryContext.SelectedBundles);
            LoadedRepositories.SelectedRepository = repository;
            Assert.Equal("R100", Ids(RepositoryContext.SelectedBundles));
        }

        [Fact]
        public void RaisedEventsReachTheirSubscribers()
        {
            IRepository repository = LoadCopy();
            SearchFilters filters = new SearchFilters();
            string strSeen = "";
            // Each subscriber appends a marker to one string, so the final string records which
            // events reached a handler and in what order. This test subscribes nothing to the
            // components view, and the last SaveFilters call comes after unsubscribing, so neither
            // adds a marker.
            RefreshContentViewDelegate onRefresh = (f, r, bDirty) => strSeen += (f == filters) + " " + (r == repository) + " " + bDirty + ";";
            ButtonClickDelegate onSave = () => strSeen += "save;";
            SharedEvents.OnRefreshBundlesView += onRefresh;
            SharedEvents.OnSaveFilters += onSave;
            try
            {
                SharedEvents.RefreshBundlesView(filters, repository, true);
                SharedEvents.RefreshComponentsView(filters, repository, true);
                SharedEvents.SaveFilters();
            }
            finally
            {
                SharedEvents.OnRefreshBundlesView -= onRefresh;
                SharedEvents.OnSaveFilters -= onSave;
            }
            SharedEvents.SaveFilters();
            Assert.Equal("True True True;save;", strSeen);
        }

        [Fact]
        public void BundleDisclaimerReturnsTheHandlersAnswer()
        {
            string strError = "unchanged";
            // With no handler subscribed, BundleDisclaimer returns false and leaves the ref
            // message untouched.
            Assert.False(SharedEvents.BundleDisclaimer(new List<IBundle>(), ref strError));
            Assert.Equal("unchanged", strError);
            ShowBundleDisclaimerDelegate handler = (List<IBundle> lstBundles, ref string strMessage) => true;
            SharedEvents.OnShowBundleDisclaimer += handler;
            try
            {
                Assert.True(SharedEvents.BundleDisclaimer(new List<IBundle>(), ref strError));
            }
            finally
            {
                SharedEvents.OnShowBundleDisclaimer -= handler;
            }
        }
    }
}
