/*
 * Wraps IController calls for repository management: each method builds a fresh controller through
 * Utility.CreateController, makes one or more calls, and turns the returned IStatus into a bool,
 * with the status message put into the ref strError on failure. Creating a repository runs
 * CreateEmptyRepository first, then adds bundles and components, and finally copies inventory
 * collectors from the source repository. The add methods copy collectors through
 * UpdateInventoryCollectors, after asking the controller which repository owns the first item. The
 * query methods search a repository for managed components and bundles and gather their operating
 * systems or platforms.
 */
using RepositoryManager.Utilities.Filters;
using Interfaces.Applications;
using System.Collections.Generic;
using System;
using System.Linq;
using Interfaces.Applications.Objects;
using System.Text;
using Utilities.PDK;

namespace RepositoryManager.Utilities
{
    public static class RepositoryOperations
    {
        /// <summary>
        /// strError is written only on failure; on success it keeps whatever the caller passed in.
        /// The description is applied only when the controller handed back a repository object.
        /// </summary>
        public static bool CreateEmptyRepository(ref IRepository repository, string strName, string strLocation, string strDescription, ref string strError)
        {
            IController controller = Utility.CreateController();
            IStatus status = controller.CreateEmptyRepository(ref repository, strName);
            if (status.Status == eStatus.Success)
            {
                if (repository != null)
                {
                    repository.Description = strDescription;
                }
                return true;
            }
            else
            {
                strError = status.Message;
                return false;
            }
        }

        /// <summary>
        /// Asks the controller which repository holds the bundle, filled into sourceRepo through
        /// its ref argument, and copies that repository's collectors into destRepo.
        /// </summary>
        public static void UpdateInventoryCollectorsBasedOnBundle(IBundle bundle, IRepository destRepo)
        {
            IRepository sourceRepo = null;
            IController controller = Utility.CreateController();
            controller.GetRepositoryForBundle(bundle, ref sourceRepo);
            UpdateInventoryCollectors(sourceRepo, destRepo);
        }

        public static void UpdateInventoryCollectorsBasedOnComponent(IComponent comp, IRepository destRepo)
        {
            IRepository sourceRepo = null;
            IController controller = Utility.CreateController();
            controller.GetRepositoryForComponent(comp, ref sourceRepo);
            UpdateInventoryCollectors(sourceRepo, destRepo);
        }

        /// <summary>
        /// Copies Windows inventory collectors from sourceRepo to destRepo. When both are the same
        /// repository it returns at once; the check compares references, because == on interface
        /// types is a reference comparison. Destination collectors are read only when the source
        /// has at least one collector.
        /// </summary>
        public static void UpdateInventoryCollectors(IRepository sourceRepo, IRepository destRepo)
        {
            if (sourceRepo == destRepo)
            {
                return;
            }

            IController controller = Utility.CreateController();
            List<IInventoryComponent> lstSourceInventoryCols = null;
            controller.GetInventoryCollectorData(sourceRepo, ref lstSourceInventoryCols);

            //need to make sure we are not adding the same OS code twice
            if (lstSourceInventoryCols != null && lstSourceInventoryCols.Count > 0)
            {
                List<IInventoryComponent> lstDestInventoryCols = null;
                controller.GetInventoryCollectorData(destRepo, ref lstDestInventoryCols);
                List<IInventoryComponent> lstUniqueInventoryCols = new List<IInventoryComponent>();
                foreach (IInventoryComponent sourceInvCol in lstSourceInventoryCols)
                {
                    // Only collectors whose OSCode lowercases to win are considered, and a null
                    // OSCode would throw in ToLower.
                    if (sourceInvCol.OSCode.ToLower().Equals("win"))
                    {
                        IInventoryComponent foundMatch = FindCorrespondingInvCol(sourceInvCol, lstDestInventoryCols);
                        // A source collector is sent when destRepo has none with the same OSCode,
                        // or when the version comparer returns exactly -1 for the destination's
                        // VendorVersion against the source's. A result of 0 or 1 keeps the
                        // destination's collector.
                        if (foundMatch == null
                            || PDKVersioningUtilities.VersionStringCompareTo(foundMatch.VendorVersion, sourceInvCol.VendorVersion) == -1)
                        {
                            lstUniqueInventoryCols.Add(sourceInvCol);
                        }
                    }
                }
                // The controller receives the list even when no collector qualified and it is
                // empty.
                controller.UpdateInventoryCollectors(destRepo, lstUniqueInventoryCols);
            }
        }

        /// <summary>
        /// Matches on an exact, case-sensitive OSCode and returns the first hit, or null when none
        /// exists or the destination returned no collector data.
        /// </summary>
        private static IInventoryComponent FindCorrespondingInvCol(IInventoryComponent sourceInvCol, List<IInventoryComponent> lstInvCols)
        {
            IInventoryComponent foundMatch = lstInvCols?.FirstOrDefault(invCom => invCom.OSCode == sourceInvCol.OSCode);
            return foundMatch;
        }

        /// <summary>
        /// Steps run in order: create the empty repository, add lstBundles, add lstComponents,
        /// optionally add unassigned components, then copy inventory collectors. Any failure
        /// returns false at once with strError set, and the new repository keeps whatever was
        /// already added to it; nothing is rolled back.
        /// </summary>
        public static bool CreateNewRepository(IRepository sourceRepository, ref IRepository newRepository, string strName, string strLocation, string strDescription, List<IBundle> lstBundles, List<IComponent> lstComponents, bool bUnAssignedComponents, SearchFilters filters, ref string strError)
        {
            if (CreateEmptyRepository(ref newRepository, strName, strLocation, strDescription, ref strError))
            {
                IController controller = Utility.CreateController();
                IStatus status = null;
                if (lstBundles != null && lstBundles.Count > 0)
                {
                    // With no source given, the repository that owns the first bundle becomes the
                    // source. If there were no bundles, the first component decides instead, at
                    // the check below.
                    if (sourceRepository == null)
                    {
                        controller.GetRepositoryForBundle(lstBundles[0], ref sourceRepository);
                    }
                    status = controller.AddBundlesToRepository(lstBundles, newRepository);
                    if (status.Status != eStatus.Success)
                    {
                        strError = status.Message;
                        return false;
                    }
                }

                if (lstComponents != null && lstComponents.Count > 0)
                {
                    if (sourceRepository == null)
                    {
                        controller.GetRepositoryForComponent(lstComponents[0], ref sourceRepository);
                    }
                    status = controller.AddComponentsToRepository(lstComponents, newRepository);
                    if (status.Status != eStatus.Success)
                    {
                        strError = status.Message;
                        return false;
                    }
                }

                // Unassigned components are fetched from sourceRepository with the given filters
                // by ComponentOperations.GetComponents, which fills strError itself on failure,
                // and are then added in one controller call.
                if (bUnAssignedComponents)
                {
                    List<IComponent> lstUnAssignedComponents = new List<IComponent>();
                    if (!ComponentOperations.GetComponents(filters, sourceRepository, null, ref lstUnAssignedComponents, true, ref strError))
                    {
                        return false;
                    }
                    status = controller.AddComponentsToRepository(lstUnAssignedComponents, newRepository);
                    if (status.Status != eStatus.Success)
                    {
                        strError = status.Message;
                        return false;
                    }
                }
                // Runs only after every content step succeeded; sourceRepository is whatever was
                // passed in or found from the first bundle or component.
                UpdateInventoryCollectors(sourceRepository, newRepository);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Shortcut with no known source repository, no unassigned components and no filters, so
        /// the source is derived from the first bundle or component.
        /// </summary>
        public static bool CreateNewRepository(ref IRepository newRepository, string strName, string strLocation, string strDescription, List<IBundle> lstBundles, List<IComponent> lstComponents, ref string strError)
        {
            return CreateNewRepository(null, ref newRepository, strName, strLocation, strDescription, lstBundles, lstComponents, false, null, ref strError);
        }

        /// <summary>
        /// On failure strError holds the controller's message. Collectors are
        /// copied from the repository that owns the first bundle only. lstBundles must not be null,
        /// because Count is read after the add.
        /// </summary>
        public static bool AddBundlesToRepository(List<IBundle> lstBundles, IRepository destinationRepository, ref string strError)
        {
            IController controller = Utility.CreateController();

            IStatus status = controller.AddBundlesToRepository(lstBundles, destinationRepository);
            if (status.Status == eStatus.Success)
            {
                // A null destination skips the collector copy but still returns true once the
                // controller has reported success.
                if (destinationRepository != null && lstBundles.Count > 0)
                {
                    UpdateInventoryCollectorsBasedOnBundle(lstBundles[0], destinationRepository);
                }
                return true;
            }
            strError = status.Message;
            return false;
        }

        /// <summary>
        /// Unlike CloneBundleInRepository, this copies no inventory collectors.
        /// </summary>
        public static bool CloneBundlesInRepository(List<IBundle> lstBundles, IRepository destinationRepository, ref string strError)
        {
            IController controller = Utility.CreateController();

            IStatus status = controller.CloneBundlesInRepository(lstBundles, destinationRepository);
            if (status.Status == eStatus.Success)
            {
                return true;
            }
            strError = status.Message;
            return false;
        }

        /// <summary>
        /// Collectors are copied based on the first component's repository only.
        /// </summary>
        public static bool AddComponentsToRepository(List<IComponent> lstComponents, IRepository repository, ref string strError)
        {
            IController controller = Utility.CreateController();

            IStatus status = controller.AddComponentsToRepository(lstComponents, repository);
            if (status.Status == eStatus.Success)
            {
                // As in the bundle variant, a null repository or an empty list skips the collector
                // copy, and a null list throws on Count after a successful add.
                if (repository != null && lstComponents.Count > 0)
                {
                    UpdateInventoryCollectorsBasedOnComponent(lstComponents[0], repository);
                }
                return true;
            }
            strError = status.Message;
            return false;
        }

        /// <summary>
        /// Wraps the single component in a list, so the collector copy also runs, based on this
        /// component's repository.
        /// </summary>
        public static bool AddComponentToRepository(IComponent component, IRepository repository, ref string strError)
        {
            return AddComponentsToRepository(new List<IComponent> { component }, repository, ref strError);
        }

        /// <summary>
        /// Sends a one-item list to the controller's batch clone and makes no inventory collector
        /// call; strError is set only on failure.
        /// </summary>
        public static bool CloneBundleInRepository(IBundle bundle, IRepository destinationRepository, string strNewName, string strNewVersion, ref string strError)
        {
            IController controller = Utility.CreateController();
            List<IBundle> lstBundles = new List<IBundle>();
            lstBundles.Add(bundle);
            IStatus status = controller.CloneBundlesInRepository(lstBundles, destinationRepository);
            if (status.Status == eStatus.Success)
            {
                return true;
            }
            strError = status.Message;
            return false;
        }

        /// <summary>
        /// The work is done by the controller's AddComponentsToRepository with a one-item list, and
        /// no collector copy follows, unlike AddComponentToRepository.
        /// </summary>
        public static bool CloneComponentInRepository(IComponent component, IRepository destinationRepository, string strNewName, string strNewVersion, ref string strError)
        {
            IController controller = Utility.CreateController();
            List<IComponent> lstComponents = new List<IComponent>();
            lstComponents.Add(component);
            IStatus status = controller.AddComponentsToRepository(lstComponents, destinationRepository);
            if (status.Status == eStatus.Success)
            {
                return true;
            }
            strError = status.Message;
            return false;
        }

        /// <summary>
        /// strOSType is compared with windows without regard to case. Any other value, such as
        /// linux or an empty string, creates a Linux bundle, and a null value throws in ToLower.
        /// Name and version are set on the bundle returned through newBundle, and only after
        /// success.
        /// </summary>
        public static bool AddNewBundleToRepository(ref IBundle newBundle, ref IRepository destinationRepository, string strNewName, string strNewVersion, string strOSType, ref string strError)
        {
            IController controller = Utility.CreateController();
            IStatus status = null;
            if (strOSType.ToLower() == "windows")
            {
                status = controller.AddNewWindowsBundle(destinationRepository, ref newBundle);
            }
            else
            {
                status = controller.AddNewLinuxBundle(destinationRepository, ref newBundle);
            }
            if (status.Status == eStatus.Success)
            {
                newBundle.Name = strNewName;
                newBundle.Version = strNewVersion;
                return true;
            }
            strError = status.Message;
            return false;
        }

        /// <summary>
        /// Imports each file in turn and carries on after failures. strError gets the failed file
        /// names, each followed by CRLF, not the controller's messages. Returns true when at least
        /// one import succeeded: 3 files with 2 failures give 2 &lt; 3, so true. An empty array
        /// gives 0 &lt; 0, so false with strError empty. A null array returns false and leaves
        /// strError unchanged.
        /// </summary>
        public static bool ImportComponentToRepository(ref IRepository repository, string[] arrDupFileNames, ref string strError)
        {
            if (arrDupFileNames == null) { return false; }
            IController controller = Utility.CreateController();
            IStatus status = null;
            StringBuilder sb = new StringBuilder();
            int failedFilesCount = 0;
            foreach (string strFileName in arrDupFileNames)
            {
                status = controller.ImportComponent(strFileName, ref repository);
                if (status.Status != eStatus.Success)
                {
                    sb.Append(strFileName);
                    sb.Append("\r\n");
                    failedFilesCount++;
                }
            }
            strError = sb.ToString();

            return failedFilesCount < arrDupFileNames.Length;
        }

        /// <summary>
        /// Iterates a copy because the caller's list is edited inside the loop, and removing from a
        /// list while it is enumerated with foreach throws InvalidOperationException. Each bundle
        /// is taken off lstBundlesToRemove only after its removal succeeds, so on failure the list
        /// holds the failed bundle and every bundle after it, and strError holds its message.
        /// </summary>
        public static bool RemoveBundlesFromRepository(ref List<IBundle> lstBundlesToRemove, IRepository repository, ref string strError)
        {
            IController controller = Utility.CreateController();
            IStatus status = null;
            List<IBundle> lstBundlesCopy = new List<IBundle>();
            lstBundlesCopy.AddRange(lstBundlesToRemove);

            foreach (IBundle bundle in lstBundlesCopy)
            {
                status = controller.RemoveBundleFromRepository(bundle, repository);
                if (status.Status != eStatus.Success)
                {
                    strError = status.Message;
                    return false;
                }
                lstBundlesToRemove.Remove(bundle);
            }
            return true;
        }

        /// <summary>
        /// Returns only success or failure; the status message is dropped, so callers get no error
        /// text.
        /// </summary>
        public static bool ExportRepositoryXML(IRepository repo, string path, string baseLocation)
        {
            IController controller = Utility.CreateController();

            IStatus status = controller.SaveRepositoryXML(path, baseLocation, repo);
            return status.Status == eStatus.Success;
        }

        /// <summary>
        /// Stops at the first failure and reports that component's message; components removed
        /// before it stay removed, and the caller's list is never modified. An empty list returns
        /// true.
        /// </summary>
        public static bool RemoveComponentsFromRepository(List<IComponent> lstComponentsToRemove, IRepository repository, ref string strError)
        {
            foreach (IComponent component in lstComponentsToRemove)
            {
                if (!RemoveComponentFromRepository(component, repository, ref strError))
                {
                    return false;
                }
            }
            return true;
        }

        public static bool RemoveComponentFromRepository(IComponent component, IRepository repository, ref string strError)
        {
            IController controller = Utility.CreateController();

            IStatus status = controller.RemoveComponentFromRepository(component, repository);
            if (status.Status != eStatus.Success)
            {
                strError = status.Message;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Searches the repository for components with an empty MANAGEDSTATUS criterion, then asks
        /// the controller for their operating systems, which are written to lstOSes. status always
        /// holds the last step that ran, so strError reports whichever step failed.
        /// </summary>
        public static bool GetOSesForComponents(IRepository repository, ref List<IOperatingSystem> lstOSes, ref string strError)
        {
            if (repository != null)
            {
                IController controller = Utility.CreateController();
                ISearch search = null;
                IStatus status = controller.CreateSearch(ref search);
                List<IComponent> results = new List<IComponent>();
                if (status.Status == eStatus.Success)
                {
                    search.Criteria.Add(eSearchCriteria.MANAGEDSTATUS, "");
                    status = controller.SearchRepositoryForComponents(search, repository, ref results);
                    if (status.Status == eStatus.Success)
                    {
                        status = controller.GetOSesForComponents(results, ref lstOSes);
                        if (status.Status == eStatus.Success)
                        {
                            return true;
                        }
                    }
                }
                strError = status.Message;
                return false;
            }
            strError = "GetOSesForRepository - Null Repository Object Provided";
            return false;
        }

        /// <summary>
        /// Merges the systems found for components with those found for bundles, skipping any
        /// platform already present by List.Contains equality. Returns false when a step fails;
        /// strError then holds that step's status message.
        /// </summary>
        public static bool GetSytemsForRepository(IRepository repository, ref List<IPlatform> lstPlatforms, ref string strError)
        {
            if (repository != null)
            {
                List<IComponent> lstComponents = new List<IComponent>();
                List<IBundle> lstBundles = new List<IBundle>();
                List<IPlatform> lstPlatformsFromBundles = new List<IPlatform>();
                IController controller = Utility.CreateController();
                ISearch search = null;
                IStatus status = controller.CreateSearch(ref search);
                // The caller's list is replaced before any step runs, so it comes back empty, not
                // untouched, when an early step fails.
                lstPlatforms = new List<IPlatform>();
                if (status.Status == eStatus.Success)
                {
                    search.Criteria.Add(eSearchCriteria.MANAGEDSTATUS, "");
                    status = controller.SearchRepositoryForComponents(search, repository, ref lstComponents);
                    if (status.Status == eStatus.Success)
                    {
                        status = controller.GetSystemsForComponents(lstComponents, ref lstPlatforms);
                    }
                    // Catches a failure of either the component search or GetSystemsForComponents;
                    // the bundle lookups are then skipped.
                    if (status.Status != eStatus.Success)
                    {
                        strError = status.Message;
                        return false;
                    }
                    // Reuses the same search object and criterion for bundles. Platforms from
                    // bundles are added only when not already present, so component results come
                    // first in the list.
                    status = controller.SearchRepositoryForBundles(search, repository, ref lstBundles);
                    if (status.Status == eStatus.Success)
                    {
                        status = controller.GetSystemsForBundles(lstBundles, ref lstPlatformsFromBundles);
                        if (status.Status == eStatus.Success)
                        {
                            foreach (IPlatform platform in lstPlatformsFromBundles)
                            {
                                if (!lstPlatforms.Contains(platform))
                                {
                                    lstPlatforms.Add(platform);
                                }
                            }
                        }
                    }
                }
                // Reached on success too, so strError is overwritten with the last status message
                // either way. When CreateSearch failed, this is also where its message ends up.
                strError = status.Message;
                return status.Status == eStatus.Success;
            }
            strError = "GetSytemsForRepository - Null Repository Object Provided";
            return false;
        }
    }
}
