/*
 * Builds grid-ready data sets of bundles and runs bundle searches, filtering, platform grouping
 * and component add/remove, getting a controller from Utility.CreateController in each call. A
 * search starts from either a repository or a given bundle list. GetBundles then narrows a working
 * list filter by filter, some filters locally and the rest through a controller search within the
 * current list, so every filter further restricts what earlier ones kept. Results come back
 * through ref lists and a bool, with the controller's status message copied into strError on most
 * failures. Adding or removing components first finds bundles whose ID fits an r-plus-digit
 * pattern and asks SharedEvents for a disclaimer, stopping when it is refused.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Interfaces.Applications;
using System.Windows;
using System.Data;
using RepositoryController;
using Interfaces.Applications.Objects;
using System.Text.RegularExpressions;
using RepositoryManager.Utilities.Filters;

namespace RepositoryManager.Utilities
{
    /// <summary>
    /// This class does bundle operations.
    /// </summary>
    public static class BundleOperations
    {
        #region Helper Methods

        /// <summary>
        /// This method gets the data in dataset form. This dataset helps in binding the data to the grid.
        /// </summary>
        /// <returns></returns>
        public static DataSet GetBundleData(List<IBundle> arrBundles)
        {
            // Builds one table named Bundles with the column layout from CreateBundlesDataTable
            // and adds one row per bundle. A null list gives a data set holding that table with no
            // rows. Selected always starts false, so every row first shows unchecked.
            DataSet dsBundles = new DataSet();
            DataTable dtTable = CreateBundlesDataTable();
            dsBundles.Tables.Add(dtTable);
            // IsMatch finds an r or R followed by a digit anywhere in the ID, so both "R12" and
            // "AR5" get the fixed author string here. The list filter further down also requires
            // the ID to start with r.
            Regex rRegex = new Regex(@"[rR][0-9][0-9]*");
            if (arrBundles != null)
            {
                foreach (IBundle bundle in arrBundles)
                {
                    DataRow drBundle = dtTable.NewRow();
                    drBundle["Selected"] = false;

                    if (rRegex.IsMatch(bundle.ID))
                        drBundle["Author"] = "TORRITIX";
                    else
                        drBundle["Author"] = "User";


                    drBundle["BundleId"] = bundle.ID;
                    drBundle["Name"] = bundle.Name;
                    drBundle["Description"] = bundle.Description;
                    // When the date text parses, only the date part is stored in the DateTime
                    // column; otherwise the date is left empty.
                    DateTime dtDate = DateTime.Now;
                    if (DateTime.TryParse(bundle.Date, out dtDate))
                    {
                        // Taking .Date drops the time of day, so the column holds whole-day values
                        // at midnight.
                        drBundle["Date"] = dtDate.Date;
                    }
                    else
                    {
                        drBundle["Date"] = DBNull.Value;
                    }
                    drBundle["Version"] = bundle.Version;
                    drBundle["OS"] = bundle.OSType;
                    dtTable.Rows.Add(drBundle);
                }
            }
            return dsBundles;
        }

        /// <summary>
        /// This method gets the bundles for the specified repository using the search string.
        /// </summary>
        /// <param name="strSearch"></param>
        /// <param name="repository"></param>
        /// <param name="lstBundles"></param>
        /// <param name="strError"></param>
        /// <returns></returns>
        public static bool GetBundlesForRepository(string strSearch, IRepository repository, ref List<IBundle> lstBundles, ref string strError)
        {
            // Runs a name search with strSearch over the repository and leaves the controller's
            // results in lstBundles. On failure strError gets the status message and false is
            // returned. When CreateSearch leaves search null, the null search is passed on to the
            // controller unchanged.
            ISearch search = null;
            IController controller = Utility.CreateController();
            controller.CreateSearch(ref search);
            if (search != null)
                search.Criteria.Add(eSearchCriteria.Name, strSearch);
            IStatus status = controller.SearchRepositoryForBundles(search, repository, ref lstBundles);
            if (status.Status == eStatus.Success)
                return true;
            else
            {
                strError = status.Message;
                return false;
            }
        }

        /// <summary>
        /// This method uses the search interface to search for bundles.
        /// </summary>
        /// <param name="lstBundles"></param>
        /// <param name="strSearch"></param>
        /// <param name="repository"></param>
        /// <param name="strError"></param>
        /// <returns></returns>
        public static DataSet GetBundlesData(string strSearch, IRepository repository,ref List<IBundle> lstBundles, ref string strError)
        {
            ISearch search = null;
            IController controller = Utility.CreateController();
            controller.CreateSearch(ref search);
            if (search != null)
                search.Criteria.Add(eSearchCriteria.Name, strSearch);
            // Setting lstBundles to null before the search means the caller's old list is not
            // handed to the controller. If the controller leaves it null, GetBundleData still
            // returns a data set with an empty table.
            lstBundles = null;
            IStatus status = controller.SearchRepositoryForBundles(search, repository, ref lstBundles);
            if (status.Status == eStatus.Success)
            {
                return GetBundleData(lstBundles);
            }
            else
            {
                strError = status.Message;
                // Returning null rather than an empty data set lets callers tell a failed search
                // from one with no hits.
                return null;
            }
        }

        /// <summary>
        /// Filter-based variant: GetBundles, reached through GetBundlesForRepository, builds the
        /// result list. A null result is swapped for an empty list so both the caller's list and
        /// the table stay usable. On failure null is returned and strError holds whatever
        /// GetBundles set.
        /// </summary>
        public static DataSet GetBundlesData(SearchFilters filters,IRepository repository, ref List<IBundle> lstBundles, ref string strError)
        {
            if (GetBundlesForRepository(filters, repository, ref lstBundles, ref strError) == true)
            {
                if (lstBundles == null)
                    lstBundles = new List<IBundle>();
                return GetBundleData(lstBundles);
            }
            return null;
        }

        /// <summary>
        /// Defines the data table used for the bundles data. It defines the data types of each columns.
        /// </summary>
        /// <returns></returns>
        private static DataTable CreateBundlesDataTable()
        {
            // Column order here is the order the grid sees: Selected, Author, BundleId, Name,
            // Version, OS, Date, Description. GetBundleData fills these columns by name, so a
            // renamed column must change in both places. Date is typed DateTime, so unparsed dates
            // are stored as DBNull.
            DataTable dtBundles = new DataTable("Bundles");
            DataColumn dcColumn = new DataColumn("Selected", typeof(bool));
            dtBundles.Columns.Add(dcColumn);
            dcColumn = new DataColumn("Author", typeof(string));
            dtBundles.Columns.Add(dcColumn);
            dcColumn = new DataColumn("BundleId", typeof(string));
            dtBundles.Columns.Add(dcColumn);
            dcColumn = new DataColumn("Name", typeof(string));
            dtBundles.Columns.Add(dcColumn);
            dcColumn = new DataColumn("Version", typeof(string));
            dtBundles.Columns.Add(dcColumn);
            dcColumn = new DataColumn("OS", typeof(string));
            dtBundles.Columns.Add(dcColumn);
            dcColumn = new DataColumn("Date", typeof(DateTime));
            dtBundles.Columns.Add(dcColumn);
            dcColumn = new DataColumn("Description", typeof(string));
            dtBundles.Columns.Add(dcColumn);

            return dtBundles;
        }

        #endregion

        #region Filter Specific methods


        /// <summary>
        /// This method does the search for the bundles based on the ref list of bundles and specified repository based on the specified search filters.
        /// </summary>
        /// <param name="filters"></param>
        /// <param name="repository"></param>
        /// <param name="lstBundles"></param>
        /// <param name="lstResults"></param>
        /// <param name="strError"></param>
        /// <returns></returns>
        public static bool GetBundles(SearchFilters filters, IRepository repository, List<IBundle> lstBundles, ref List<IBundle> lstResults, ref string strError)
        {
            // Seeds a working list with every bundle found by a name search, either in the
            // repository or, when repository is null, within lstBundles, then narrows it filter by
            // filter. lstOrigList is the working list. lstResults receives a copy of it after a
            // local filter, or the controller's output after a search. Each search result is
            // copied back into lstOrigList so the next filter starts from what is left.
            List<IBundle> lstOrigList = new List<IBundle>();
            ISearch search = null;
            IController controller = Utility.CreateController();
            controller.CreateSearch(ref search);
            // The seed search uses an empty name criterion, so it is not narrowed by name.
            if (search != null)
                search.Criteria.Add(eSearchCriteria.Name, "");
            IStatus s = null;
            if (repository != null)
            {
                // A fresh result list is created here only when searching a repository. With a
                // bundle list, lstResults stays the caller's list until a later step replaces or
                // fills it.
                lstResults = new List<IBundle>();
                s = controller.SearchRepositoryForBundles(search, repository, ref lstOrigList);
            }
            else
            {
                s = controller.SearchBundlesForBundles(search, lstBundles, ref lstOrigList);
            }

            if (s.Status == eStatus.Success)
            {
                // With no filters, the seed list is copied into a new result list and returned at
                // once.
                if (filters.Filters.Count == 0)
                {
                    lstResults = new List<IBundle>();
                    lstResults.AddRange(lstOrigList);
                    return true;
                }
            }
            else
            {
                strError = s.Message;
                return false;
            }
            // Filters apply in list order and each one only removes bundles, so the outcome is the
            // intersection of all filters. Branches that filter locally end with continue and skip
            // the shared controller search at the bottom. The other branches only set the
            // criterion and fall through to that search.
            foreach (SearchFilterBase filter in filters.Filters)
            {
                eSearchCriteria sCrit = filter.SearchCriteria;
                string strCriteria = filter.ToString();
                // The criteria are cleared on each pass, so the shared search uses only the
                // current filter's criterion, built from its SearchCriteria and its ToString text.
                search.Criteria.Clear();
                search.Criteria.Add(sCrit, strCriteria);
                if (filter is FormFactor)
                {
                    //Handling form factor specially because it comes back from the service with all the form factors.
                    for (int i = lstOrigList.Count - 1; i >= 0; i--)
                    {
                        // The list is walked from the end so RemoveAt(i) does not shift items not
                        // yet visited. CheckFormFactorForBundle returns false both for a mismatch
                        // and for a failed lookup, so the status tells them apart. A failure ends
                        // the search, while a mismatch drops the bundle.
                        IBundle bundle = lstOrigList[i];
                        if (CheckFormFactorForBundle(filter.ToString(), bundle, ref s) == false)
                        {
                            if (s.Status != eStatus.Success)
                            {
                                strError = s.Message;
                                return false;
                            }
                            lstOrigList.RemoveAt(i);
                        }
                    }
                    lstResults.Clear();
                    lstResults.AddRange(lstOrigList);
                    continue;
                }
                else if (filter is ComponentVersion)
                {
                    // All clears the criterion so the shared search keeps every bundle, and
                    // Contains searches for ContainsString. Otherwise the controller's
                    // LatestVersions picks the latest bundles and the shared search is skipped.
                    ComponentVersion cVerFilter = filter as ComponentVersion;
                    if (cVerFilter.All)
                    {
                        //if all versions are selected, then all bundles should be displayed.
                        search.Criteria[sCrit] = "";
                    }
                    else if (cVerFilter.Contains)
                    {
                        //if a specific version is requested then, query the bundle for the string search.
                        search.Criteria[sCrit] = cVerFilter.ContainsString;
                    }
                    else
                    {
                        //if neither of the above options are selected, get the latest
                        s = controller.LatestVersions(lstOrigList, ref lstResults);
                        // LatestVersions writes into lstResults. That list is copied back into the
                        // working list and then into lstResults again, so both end up holding the
                        // same bundles.
                        if (s.Status == eStatus.Success)
                        {
                            lstOrigList.Clear();
                            lstOrigList.AddRange(lstResults);
                        }
                        else
                        {
                            strError = s.Message;
                            return false;
                        }

                        lstResults.Clear();
                        lstResults.AddRange(lstOrigList);
                        continue;
                    }
                }
                else if (filter is ReleaseDate)
                {
                    // Release dates are compared by calendar day only, and bundles whose Date text
                    // does not parse are never removed by the exact or prior-to options. Example:
                    // with filter day D, a bundle dated D at any time stays under both options.
                    // One dated D+1 is removed by both, and one dated D-1 is removed only by
                    // ExactDate.
                    int i = 0;
                    DateTime dtTemp = DateTime.Now;
                    ReleaseDate relDateFilter = filter as ReleaseDate;
                    if (relDateFilter.ExactDate)
                    {
                        //only show bundles that have the selected exact date
                        i = lstOrigList.Count - 1;
                        for (; i >= 0; i--)
                        {
                            if (DateTime.TryParse(lstOrigList[i].Date, out dtTemp))
                            {
                                if (dtTemp.Date.Equals(relDateFilter.ComponentReleaseDate.Date) == false)
                                    lstOrigList.RemoveAt(i);
                            }
                        }
                    }
                    else if (relDateFilter.PriorTo)
                    {
                        //only show bundles that have the date specified or earlier
                        i = lstOrigList.Count - 1;
                        for (; i >= 0; i--)
                        {
                            if (DateTime.TryParse(lstOrigList[i].Date, out dtTemp))
                            {

                                // Only strictly later days are removed, so the chosen day itself
                                // is kept.
                                if (dtTemp.Date > relDateFilter.ComponentReleaseDate.Date)
                                {
                                    lstOrigList.RemoveAt(i);
                                }
                            }
                        }
                    }
                    else
                    {
                        //only show the latest bundles
                        s = controller.LatestVersions(lstOrigList, ref lstResults);
                        // When neither date option is set, only the latest bundles are kept
                        // through LatestVersions, as in the version filter.
                        if (s.Status == eStatus.Success)
                        {
                            lstOrigList.Clear();
                            lstOrigList.AddRange(lstResults);
                        }
                        else
                        {
                            strError = s.Message;
                            return false;
                        }
                    }
                    lstResults.Clear();
                    lstResults.AddRange(lstOrigList);
                    continue;
                }
                else if (filter is PCIDeviceInfo)
                {
                    PCIDeviceInfo pci = (PCIDeviceInfo)filter;
                    // With Contains set and a non-empty text, each bundle is checked locally
                    // through its components' devices. Otherwise the criterion is cleared and the
                    // shared search runs with an empty value.
                    if (pci.Contains && string.IsNullOrEmpty(pci.PCIDeviceInfoString) == false)
                    {
                        //if the filter is set to the PCI device descriptions then use an algorithm to parse the devices for the similar device descriptions.
                        int i = lstOrigList.Count - 1;

                        for (; i >= 0; i--)
                        {
                            // Each bundle is looked up alone: first its components, with an empty
                            // filter set, then their devices. A failed lookup ends the whole
                            // search with strError set by ComponentOperations.
                            List<IComponent> lstComps = new List<IComponent>();
                            List<IBundle> lstBundleTemp = new List<IBundle>();
                            lstBundleTemp.Add(lstOrigList[i]);
                            List<IDevice> deviceList = new List<IDevice>();
                            if (ComponentOperations.GetComponentsForBundles(new SearchFilters(), lstBundleTemp, ref lstComps, ref strError) == false)
                                return false;
                            bool pcifound = false;
                            // A failed device lookup ends the search with its error text.
                            if (ComponentOperations.GetDevicesForComponents(lstComps, ref deviceList, ref strError) == false)
                                return false;
                            else
                            {
                                foreach (IDevice dev in deviceList)
                                {
                                    foreach (string strdesc in dev.PCIInfo)
                                    {
                                        // Matching is a case-insensitive substring test on the
                                        // text from Utility.GetFormattedPCIInfo, and the first hit
                                        // ends both loops. Example: search text "ethernet" matches
                                        // formatted info "Gigabit Ethernet Controller".
                                        string strtemp = Utility.GetFormattedPCIInfo(strdesc);
                                        if (strtemp.ToLower().Contains(pci.PCIDeviceInfoString.ToLower()))
                                        {
                                            pcifound = true;
                                            break;
                                        }
                                    }
                                    if (pcifound)
                                        break;
                                }

                            }
                            // A bundle with no matching device is dropped, including one with no
                            // components or no devices.
                            if (pcifound == false)
                                lstOrigList.RemoveAt(i);
                        }
                        lstResults.Clear();
                        lstResults.AddRange(lstOrigList);
                        continue;
                    }
                    else
                        search.Criteria[sCrit] = "";
                }
                else if (filter is SupportedDevices)
                {
                    SupportedDevices devices = (SupportedDevices)filter;
                    // Only when HardDisk is set and the filter text is exactly "hard drive" is the
                    // criterion swapped for a name search on that text. Otherwise the filter's own
                    // criterion goes to the shared search.
                    if (devices.HardDisk && filter.ToString() == "hard drive")
                    {
                        search.Criteria.Clear();
                        search.Criteria.Add(eSearchCriteria.Name, filter.ToString());
                    }
                }
                else if (filter is OperatingSystems)
                {
                    // The OS filter may run two searches: a first one narrowing to Linux-only or
                    // Windows-only bundles, then the shared search with the filter's own
                    // criterion. A failed CreateSearch returns false without setting strError.
                    OperatingSystems os = (OperatingSystems)filter;
                    ISearch innerSearch = null;
                    s = controller.CreateSearch(ref innerSearch);
                    if (s.Status != eStatus.Success || innerSearch == null)
                    {
                        return false;
                    }
                    OperatingSystems opSys = null;
                    // Linux is checked before Windows, so with both flags set only the Linux
                    // narrowing can run. When ToString gives the exact string tested in that
                    // branch, no narrowing happens.
                    if (os.Linux)
                    {
                        if (filter.ToString() != "LLXP")
                        {
                            // The new OperatingSystems object is used only to produce the
                            // criterion text through its ToString.
                            opSys = new OperatingSystems(false, true, false, new List<string>());
                        }
                    }
                    else if (os.Windows)
                    {
                        if (filter.ToString() != "LWXP")
                        {
                            opSys = new OperatingSystems(true, false, false,new List<string>());
                        }
                    }
                    if (opSys != null)
                    {
                        innerSearch.Criteria.Add(eSearchCriteria.OperatingSystem, opSys.ToString());
                        s = controller.SearchBundlesForBundles(innerSearch, lstOrigList, ref lstResults);
                        if (s.Status == eStatus.Success)
                        {
                            lstOrigList.Clear();
                            lstOrigList.AddRange(lstResults);
                        }
                        else
                        {
                            strError = s.Message;
                            return false;
                        }
                    }
                }
                // Shared step for filters that did not continue. The controller searches within
                // the current working list, so earlier narrowing is kept, and its output becomes
                // the new working list.
                s = controller.SearchBundlesForBundles(search, lstOrigList, ref lstResults);
                if (s.Status == eStatus.Success)
                {
                    lstOrigList.Clear();
                    lstOrigList.AddRange(lstResults);
                }
                else
                {
                    strError = s.Message;
                    return false;
                }
            }

            // On success, lstResults holds the output of the last step.
            return true;
        }

        /// <summary>
        /// This method gets the bundles for the specified repository and adds sections to it if the filter can be done by sections.
        /// </summary>
        /// <param name="filters"></param>
        /// <param name="repository"></param>
        /// <param name="lstResults"></param>
        /// <param name="strError"></param>
        /// <returns></returns>
        public static bool GetBundlesForRepository(SearchFilters filters, IRepository repository, ref List<IBundle> lstResults, ref string strError)
        {
            // Repository form of GetBundles: passing a null bundle list makes it seed from the
            // repository.
            return GetBundles(filters, repository, null, ref lstResults, ref strError);
        }

        /// <summary>
        /// This method gets the bundles from the refernce list of bundles and adds sections to it if the filter can be done by sections.
        /// </summary>
        /// <param name="filters"></param>
        /// <param name="lstBundles"></param>
        /// <param name="lstResults"></param>
        /// <param name="strError"></param>
        /// <returns></returns>
        public static bool GetBundlesForBundles(SearchFilters filters, List<IBundle> lstBundles, ref List<IBundle> lstResults, ref string strError)
        {
            // List form: a null repository makes GetBundles seed from lstBundles, and lstResults
            // is not replaced with a new list at the start.
            return GetBundles(filters, null, lstBundles, ref lstResults, ref strError);
        }

        #endregion

        #region Comparison methods

        /// <summary>
        /// This method gets systems for the list of bundles filtering with the given form factor
        /// </summary>
        /// <param name="strFormFactor"></param>
        /// <param name="lstBundles"></param>
        /// <param name="lstPlatforms"></param>
        /// <returns></returns>
        public static bool GetSystemsForBundlesForFormFactor(string strFormFactor, List<IBundle> lstBundles, ref List<IPlatform> lstPlatforms, ref string strError)
        {
            // An empty form factor keeps every platform. Otherwise a platform stays only when its
            // FormFactor text occurs inside strFormFactor. This test is case-sensitive, unlike
            // CheckFormFactorForBundle, so "Desktop,Tower" keeps a platform whose FormFactor is
            // "Tower" and drops "tower".
            IController controller = Utility.CreateController();
            IStatus s = controller.GetSystemsForBundles(lstBundles, ref lstPlatforms);
            if (s.Status == eStatus.Success)
            {
                if (strFormFactor == "")
                    return true;
                // Reverse iteration keeps RemoveAt from skipping entries.
                for (int i = lstPlatforms.Count - 1; i >= 0; i--)
                {
                    if (strFormFactor.Contains(lstPlatforms[i].FormFactor) == false)
                        lstPlatforms.RemoveAt(i);
                }
                return true;
            }
            strError = s.Message;
            return false;
        }

        /// <summary>
        /// This method gets systems for the list of bundles.
        /// </summary>
        /// <param name="lstBundles"></param>
        /// <param name="lstPlatforms"></param>
        /// <returns></returns>
        public static bool GetSystemsForBundles(List<IBundle> lstBundles, ref List<IPlatform> lstPlatforms, ref string strError)
        {
            // On success, lstPlatforms holds what the controller wrote into it. On failure, the
            // status message is copied into strError.
            IController controller = Utility.CreateController();
            IStatus s = controller.GetSystemsForBundles(lstBundles, ref lstPlatforms);
            if (s.Status == eStatus.Success)
                return true;
            strError = s.Message;
            return false;
        }

        /// <summary>
        /// Queries the os's supported by the specified bundles.
        /// </summary>
        /// <param name="lstBundles"></param>
        /// <param name="lstOSes"></param>
        /// <returns></returns>
        public static bool GetOSesForBundles(List<IBundle> lstBundles, ref List<IOperatingSystem> lstOSes, ref string strError)
        {
            // On success, lstOSes holds the controller's output. On failure, the status message
            // goes to strError.
            IController controller = Utility.CreateController();
            IStatus s = controller.GetOSesForBundles(lstBundles, ref lstOSes);
            if (s.Status != eStatus.Success)
            {
                strError = s.Message;
                return false;
            }
            return true;
        }

        /// <summary>
        /// This method checks if the bundle has the specified form factor in its supported systems.
        /// </summary>
        /// <param name="strFormFactor"></param>
        /// <param name="bundle"></param>
        /// <param name="status"></param>
        /// <returns></returns>
        public static bool CheckFormFactorForBundle(string strFormFactor, IBundle bundle, ref IStatus status)
        {
            // Checks one bundle by asking the controller for its systems. A blank form factor, or
            // a bundle with no listed systems, counts as a match, so generic bundles pass the
            // form-factor filter. Matching is case-insensitive: the bundle matches when any
            // platform's FormFactor occurs within strFormFactor.
            IController controller = Utility.CreateController();
            List<IBundle> lstBundles = new List<IBundle>();
            lstBundles.Add(bundle);
            List<IPlatform> lstSupportedPlatforms = new List<IPlatform>();
            status = controller.GetSystemsForBundles(lstBundles, ref lstSupportedPlatforms);
            if (status.Status == eStatus.Success)
            {
                if (strFormFactor.Trim() == "" || lstSupportedPlatforms.Count == 0)
                    return true;
                foreach (IPlatform platform in lstSupportedPlatforms)
                {
                    if (strFormFactor.ToLower().Contains(platform.FormFactor.ToLower()))
                        return true;
                }
                return false;
            }
            // A failed lookup also returns false; callers read status to tell this apart from a
            // mismatch.
            return false;
        }

        /// <summary>
        /// This bins the bundles in a dictionary where the keys are the system names and the values are the bundles that each support.
        /// </summary>
        /// <param name="lstPlatforms"></param>
        /// <param name="lstBundles"></param>
        /// <param name="hashSystemBundles"></param>
        /// <param name="lstGenericBundles"></param>
        /// <returns></returns>
        public static bool GroupBundlesForSystems(List<IPlatform> lstPlatforms, List<IBundle> lstBundles, ref Dictionary<string, List<IBundle>> hashSystemBundles, ref List<IBundle> lstGenericBundles, ref string strError)
        {
            // Both outputs are replaced first, so even on the null-input error the caller gets
            // empty collections.
            hashSystemBundles = new Dictionary<string, List<IBundle>>();
            lstGenericBundles = new List<IBundle>();
            IController controller = Utility.CreateController();
            if (lstPlatforms == null || lstBundles == null)
            {
                strError = "bundles or platforms list is empty";
                return false;
            }
            // Each bundle's systems are fetched separately. Bundles with no systems go to
            // lstGenericBundles. The others are filed under "BrandName ModelName" for every
            // returned platform that lstPlatforms also contains, using List.Contains and so the
            // platform type's Equals. Example: brand "B" and model "M1" give the key "B M1".
            foreach (IBundle bundle in lstBundles)
            {
                List<IBundle> lstBundlesTemp = new List<IBundle>();
                List<IPlatform> lstSupportedSystems = new List<IPlatform>();
                lstBundlesTemp.Add(bundle);
                IStatus s = controller.GetSystemsForBundles(lstBundlesTemp, ref lstSupportedSystems);
                if (s.Status == eStatus.Success)
                {
                    if (lstSupportedSystems.Count == 0)
                    {
                        lstGenericBundles.Add(bundle);
                    }
                    foreach (IPlatform platform in lstSupportedSystems)
                    {
                        if (lstPlatforms.Contains(platform))
                        {
                            string strName = platform.BrandName + " " + platform.ModelName;
                            if (hashSystemBundles.ContainsKey(strName) == false)
                            {
                                List<IBundle> lstBndl = new List<IBundle>();
                                lstBndl.Add(bundle);
                                hashSystemBundles.Add(strName, lstBndl);
                            }
                            else
                            {
                                // A bundle is added only once per key, even when two platforms
                                // give the same brand and model.
                                if (hashSystemBundles[strName].Contains(bundle) == false)
                                    hashSystemBundles[strName].Add(bundle);
                            }
                        }
                    }
                }
                else
                {
                    // The first failure stops grouping and leaves the outputs partly filled.
                    strError = s.Message;
                    return false;
                }
            }
            return true;
        }

        #endregion

        #region methods to get components from the file-system and put into bundles

        /// <summary>
        /// This method adds the given components to new bundles. This creates up to two bundles and the components are separated accordingly.
        /// </summary>
        /// <param name="repository"></param>
        /// <param name="lstComponents"></param>
        /// <param name="lstNewBundles"></param>
        /// <param name="strBundleName"></param>
        /// <param name="strError"></param>
        /// <returns></returns>
        public static bool AddComponentsToNewBundle(ref IRepository repository, List<IComponent> lstComponents, ref List<IBundle> lstNewBundles, string strBundleName, string strBundleVersion, ref string strError)
        {
            // Components whose file name ends in .exe, in any case, go to a Windows bundle and
            // every other file goes to a Linux bundle, so one call creates zero, one or two
            // bundles. Names are the trimmed strBundleName plus " (Windows)" or " (Linux)"; for
            // example, " Net " gives "Net (Windows)".
            IBundle wBundle = null;
            IBundle lBundle = null;
            IBundleValidation v = null;
            List<IComponent> lstWindows = new List<IComponent>();
            List<IComponent> lstLinux = new List<IComponent>();
            foreach (IComponent comp in lstComponents)
            {
                if (comp.FileName.EndsWith(".exe", StringComparison.OrdinalIgnoreCase))
                    lstWindows.Add(comp);
                else
                    lstLinux.Add(comp);
            }
            if (lstWindows.Count > 0)
            {
                // The bundle is created in the repository before any components are added. If the
                // Linux bundle then cannot be created, the Windows one already exists, and false
                // is returned with lstNewBundles unchanged.
                if (RepositoryOperations.AddNewBundleToRepository(ref wBundle, ref repository, strBundleName.Trim() + " (Windows)", strBundleVersion, global::Utilities.PDK.PDKBundles.WindowsBundle, ref strError) == false)
                    return false;
                List<IBundle> lstBundles = new List<IBundle>();
                lstBundles.Add(wBundle);
                List<IBundleValidation> lstVals = new List<IBundleValidation>();
                // v is still null here; AddComponentsToBundles replaces this validation list with
                // its own.
                lstVals.Add(v);
                AddComponentsToBundles(lstWindows, lstBundles, ref lstVals);
            }
            if (lstLinux.Count > 0)
            {
                if (RepositoryOperations.AddNewBundleToRepository(ref lBundle, ref repository, strBundleName.Trim() + " (Linux)", strBundleVersion, global::Utilities.PDK.PDKBundles.LinuxBundle, ref strError) == false)
                    return false;
                List<IBundle> lstBundles = new List<IBundle>();
                lstBundles.Add(lBundle);
                List<IBundleValidation> lstVals = new List<IBundleValidation>();
                lstVals.Add(v);
                AddComponentsToBundles(lstLinux, lstBundles, ref lstVals);
            }
            // lstNewBundles is set only on success and holds the Windows bundle before the Linux
            // one, each only if it was created.
            lstNewBundles = new List<IBundle>();
            if (wBundle != null)
                lstNewBundles.Add(wBundle);
            if (lBundle != null)
                lstNewBundles.Add(lBundle);
            return true;
        }

        /// <summary>
        /// This method adds the given components to the given bundles. It first determines which of the given compnents can be added to which bundles and processes only those.
        /// </summary>
        /// <param name="lstComponents"></param>
        /// <param name="lstBundles"></param>
        /// <param name="lstValidationResults"></param>
        /// <returns></returns>
        public static bool AddComponentsToBundles(List<IComponent> lstComponents, List<IBundle> lstBundles, ref List<IBundleValidation> lstValidationResults)
        {
            // A bundle is selected when at least one component validates against it, meaning
            // ValidateCopy returns true and the validation has no messages. Distinct then removes
            // repeats, since a bundle is added once per matching component.
            List<IBundle> lstSelected = new List<IBundle>();
            IBundleValidation v = null;
            foreach (IComponent comp in lstComponents)
            {
                foreach (IBundle bndl in lstBundles)
                {
                    if (ComponentOperations.ValidateCopy(comp, bndl, ref v))
                    {
                        if (v != null && v.ValidationResults.Count == 0)
                            lstSelected.Add(bndl);
                    }
                }
            }
            List<IBundle> lstDistinct = lstSelected.Distinct().ToList();
            //handling the special case of Torritix recommended bundles.
            List<IBundle> lstTorritixBundles = FindTorritixRecommendedBundles(lstDistinct);
            string strError = "";
            // When any selected bundle has an ID fitting the r-plus-digit pattern, the disclaimer
            // must be accepted. If it is refused, nothing is copied and false is returned.
            if (lstTorritixBundles.Count > 0)
            {
                bool b = ShowDisclaimer(lstTorritixBundles, ref strError);
                if (b == false)
                    return false;
            }
            IBundleValidation validationResult = null;
            int affectedBundleCount = 0;
            if (lstBundles == null)
                return false;
            // The caller's validation list is replaced here, so anything passed in is discarded.
            lstValidationResults = new List<IBundleValidation>();
            // Only the selected bundles get the copy attempt, the others have their validation
            // recorded; a bundle is counted as changed when the copy succeeds, and its validation
            // is recorded only when it has messages.
            for (int i = 0; i < lstBundles.Count; i++)
            {
                IBundle bundle = lstBundles[i];
                if (lstDistinct.Contains(bundle) == false)
                {
                    // A bundle that was not selected is validated as a whole so the caller can see
                    // why it was skipped, and that result is recorded even when empty.
                    Utility.CreateController().ValidateComponentsAsBundle(lstComponents, bundle, ref validationResult);
                    lstValidationResults.Add(validationResult);
                }
                else if (AddComponentsToBundle(lstComponents, bundle, ref validationResult))
                {
                    if (validationResult.ValidationResults.Count > 0)
                    {
                        lstValidationResults.Add(validationResult);
                    }
                    affectedBundleCount++;
                }
                else
                {
                    lstValidationResults.Add(validationResult);
                }
            }
            // False means no bundle took the components, either because none was selected or
            // because every copy failed. The validation list still explains each case.
            if (affectedBundleCount == 0)
                return false;
            return true;
        }

        /// <summary>
        /// This method processes all components into a specific bundle.
        /// </summary>
        /// <param name="lstComponents"></param>
        /// <param name="bundle"></param>
        public static bool AddComponentsToBundle(List<IComponent> lstComponents, IBundle bundle, ref IBundleValidation validationResult)
        {
            // Copies the components through the controller, then looks up the bundle's repository
            // for the inventory-collector update. The bundle gets a new GUID ID only when the
            // validation reports it valid. Only lstComponents[0] drives the collector update, and
            // that update is skipped when no repository is found.
            IController controller = Utility.CreateController();
            IStatus s = controller.CopyComponentsToBundle(lstComponents, bundle, ref validationResult);
            IRepository repo = null;
            if (s.Status == eStatus.Success)
            {
                controller.GetRepositoryForBundle(bundle, ref repo);
                if (validationResult.BundleIsValid)
                    Utility.UpdateBundleID(Guid.NewGuid().ToString(), ref bundle);
                if (repo != null)
                    RepositoryOperations.UpdateInventoryCollectorsBasedOnComponent(lstComponents[0], repo);
                return true;
            }
            else
            {
                // A failed copy returns false, and validationResult holds whatever the controller
                // set.
                return false;
            }
        }

        /// <summary>
        /// Wraps the single component and bundle in one-item lists and runs the full
        /// AddComponentsToBundles path, disclaimer included. The validation list is rebuilt inside,
        /// so validationResult itself is not updated by this call.
        /// </summary>
        public static bool AddComponentToBundle(IComponent component, IBundle bundle, ref IBundleValidation validationResult)
        {
            List<IBundle> lstBundles = new List<IBundle>();
            lstBundles.Add(bundle);
            List<IComponent> lstComps = new List<IComponent>();
            lstComps.Add(component);
            List<IBundleValidation> lstVals = new List<IBundleValidation>();
            lstVals.Add(validationResult);
            return AddComponentsToBundles(lstComps, lstBundles, ref lstVals);
        }

        #endregion

        #region methods to remove components from bundles

        /// <summary>
        /// This removes the specified components from the specified bundles.
        /// </summary>
        /// <param name="lstComponents"></param>
        /// <param name="lstBundles"></param>
        /// <param name="strError"></param>
        /// <returns></returns>
        public static bool RemoveComponentsFromBundles(List<IComponent> lstComponents, List<IBundle> lstBundles, ref string strError)
        {
            // The disclaimer is asked once, before any change, for all given bundles matching the
            // r-plus-digit ID pattern. Refusing it returns false with nothing removed.
            List<IBundle> lstTorritixBundles = FindTorritixRecommendedBundles(lstBundles);
            if (lstTorritixBundles.Count > 0)
            {
                bool b = ShowDisclaimer(lstTorritixBundles, ref strError);
                if (b == false)
                    return false;
            }
            // Removal stops at the first failure, leaving earlier removals in place and strError
            // holding the controller message.
            foreach (IBundle bundle in lstBundles)
            {
                foreach (IComponent comp in lstComponents)
                {
                    if (RemoveComponentFromBundle(comp, bundle, ref strError) == false)
                        return false;
                }
                // A foreach variable is read-only and cannot be passed by ref, so it is copied to
                // a local first. Each bundle gets a new GUID ID after all its components are
                // removed.
                IBundle updatedBundle = bundle;
                Utility.UpdateBundleID(Guid.NewGuid().ToString(), ref updatedBundle);
            }
            return true;
        }

        /// <summary>
        /// This method removes the given component from the bundle.
        /// </summary>
        /// <param name="component"></param>
        /// <param name="bundle"></param>
        /// <returns></returns>
        public static bool RemoveComponentFromBundle(IComponent component, IBundle bundle, ref string strError)
        {
            IController controller = Utility.CreateController();
            IStatus s = controller.RemoveComponentFromBundle(component, bundle);
            if (s.Status == eStatus.Success)
                return true;
            strError = s.Message;
            return false;
        }

        #endregion

        #region Helper methods

        /// <summary>
        /// This method finds all the bundles in the list of bundles specified that are recommended by Torritix
        /// Used by the Import/Export feature as well as the Bundle downgrade restriction.
        /// </summary>
        /// <param name="lstBundles"></param>
        /// <returns></returns>
        public static List<IBundle> FindTorritixRecommendedBundles(List<IBundle> lstBundles)
        {
            // A bundle is returned when its ID starts with r in any case and also contains r or R
            // followed by a digit. Example: "R12" and "r7b" are kept. "Rx1" is dropped because no
            // r is directly followed by a digit, and "AR5" is dropped by the first test. An empty
            // list gives an empty result.
            Regex rReg = new Regex(@"[rR][0-9][0-9]*");
            List<IBundle> lstTorritixBundles = new List<IBundle>();
            foreach (IBundle bundle in lstBundles)
            {
                if (bundle.ID.ToLower().StartsWith("r"))
                {
                    if (rReg.IsMatch(bundle.ID))
                        lstTorritixBundles.Add(bundle);
                }
            }
            return lstTorritixBundles;
        }

        /// <summary>
        /// Passes the bundles to SharedEvents.BundleDisclaimer and returns its result, with
        /// strError passed on by ref. True lets the add or remove go ahead, and false stops it.
        /// </summary>
        public static bool ShowDisclaimer(List<IBundle> lstBundles, ref string strError)
        {
            if (SharedEvents.BundleDisclaimer(lstBundles, ref strError))
                return true;
            return false;
        }
        #endregion
    }
}
