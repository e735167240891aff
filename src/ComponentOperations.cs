using System;
using System.Collections.Generic;
using System.Data;
using Interfaces.Applications;
using Interfaces.Applications.Objects;
using RepositoryManager.Utilities.Filters;

namespace RepositoryManager.Utilities
{
    /// <summary>
    /// Thin wrappers over a fresh controller from Utility.CreateController. Each public method
    /// reports failure by returning false and putting the status message in strError.
    /// </summary>
    public static class ComponentOperations
    {
        /// <summary>
        /// The purpose of this method is to populate the component dataset provided with 
        /// the passed list of Components.
        /// </summary>
        /// <param name="lstComponents">List of components from which the datatable will be populated.</param>
        private static DataSet GetComponentsData(List<IComponent> lstComponents)
        {
            // The returned DataSet always holds exactly one table, named "Components", so callers
            // can read Tables[0] even when the list is null or empty.
            DataSet ds = new DataSet();
            DataTable dtComponents = CreateComponentsTable();
            ds.Tables.Add(dtComponents);

            if (lstComponents != null)
            {
                foreach (IComponent component in lstComponents)
                {
                    DataRow itemRow = dtComponents.NewRow();
                    itemRow["Selected"] = false;
                    itemRow["File Name"] = component.FileName;
                    // The DateTime.Now starting value is never read, because TryParse overwrites
                    // it with MinValue on failure.
                    DateTime dtComponentDate = DateTime.Now;
                    // Only a parsed date is cut to midnight. The fallback below stores the current
                    // moment with its time of day.
                    if (DateTime.TryParse(component.Date, out dtComponentDate))
                    {
                        itemRow["Date"] = dtComponentDate.Date;
                    }
                    else
                    {
                        // DateTime.Parse takes the same input that TryParse just rejected, so this
                        // branch always ends up in the catch. An unreadable or null date is
                        // therefore shown as the current time.
                        try
                        {
                            itemRow["Date"] = DateTime.Parse(component.Date);
                        }
                        catch (Exception)
                        {
                            itemRow["Date"] = DateTime.Now;                            
                        }
                    }
                    // These column names must match CreateComponentsTable exactly; a misspelt name
                    // throws ArgumentException when the row is filled.
                    itemRow["Version"] = component.Version;
                    itemRow["Type"] = component.UpdateType;
                    itemRow["Category"] = component.Category;                    
                    itemRow["Category Description"] = component.CategoryDescription;
                    itemRow["Criticality"] = component.Urgency;
                    itemRow["Description"] = component.Description;
                    dtComponents.Rows.Add(itemRow);
                }               
            }
            return ds;
        }

        /// <summary>
        /// Generic method that will grab all components for the passed repository.
        /// The component search will use whatever criteria is passed in as the search value.
        /// If there is an error, the method will return false, and the strError value will be populated.
        /// </summary>
        /// <param name="criteria">Use this as the search criteria for components.</param>
        /// <param name="strSearch">Use this as the search value for the component.</param>
        /// <param name="repository">This repository will be checked for components.</param>
        /// <param name="lstComponents">This will be populated with the results of the component search.</param>
        /// <param name="strError">If there is an error, this value will be populated with an error message.</param>
        /// <returns>Returns true if there were no errors, false otherwise</returns>
        private static bool GetComponentsForRepository(eSearchCriteria criteria, string strSearch, IRepository repository, ref List<IComponent> lstComponents, ref string strError)
        {
            // If CreateSearch leaves the search null, the criterion is skipped and the null search
            // is still passed to the repository search.
            ISearch ctriSearch = null;
            IController controller = Utility.CreateController();
            IStatus status = controller.CreateSearch(ref ctriSearch);

            if (ctriSearch != null)
            {
                ctriSearch.Criteria.Add(criteria, strSearch);
            }                      

            // This reassignment discards the CreateSearch status, so a failure there is only seen
            // through the result of this search.
            status = controller.SearchRepositoryForComponents(ctriSearch, repository, ref lstComponents);
            if (status.Status == eStatus.Success)
            {
                return true;
            }
            else
            {
                strError = status.Message;
                return false;
            }
        }

        /// <summary>
        /// This method will grab all components for the passed repository.  An empty string for the search
        /// value will return all the components in the repository.
        /// If there is an error, the method will return false, and the strError value will be populated.
        /// </summary>        
        /// <param name="strSearch">In this case, this value can be empty to get all the components.  
        /// You can pass in an exact file name of a componet as well if necessary.</param>
        /// <param name="repository">This repository will be checked for components.</param>
        /// <param name="lstComponents">This will be populated with the results of the component search.</param>
        /// <param name="strError">If there is an error, this value will be populated with an error message.</param>
        /// <returns>Returns true if there were no errors, false otherwise</returns>
        public static bool GetComponentsForRepository(string strSearch, IRepository repository, ref List<IComponent> lstComponents, ref string strError)
        {
            return GetComponentsForRepository(eSearchCriteria.fileName, strSearch, repository, ref lstComponents, ref strError);
        }

        /// <summary>
        /// This method will grab all components for the passed repository.  An empty string for the search
        /// value will return all the components in the repository.
        /// If there is an error, the method will return false, and the strError value will be populated.
        /// </summary>   
        /// <param name="repository">This repository will be checked for components.</param>
        /// <param name="lstComponents">This will be populated with the results of the component search.</param>
        /// <param name="strError">If there is an error, this value will be populated with an error message.</param>
        /// <returns>Returns true if there were no errors, false otherwise</returns>
        public static bool GetComponentsForOperatingSystem(string strSearch, IRepository repository, ref List<IComponent> lstComponents, ref string strError)
        {
            return GetComponentsForRepository(eSearchCriteria.OperatingSystem, strSearch, repository, ref lstComponents, ref strError);
        }

        /// <summary>
        /// This method will return the list of platforms for each component in the provided list of components.
        /// </summary>
        public static bool GetSystemsForComponents(string strFormFactor, List<IComponent> lstComponents, ref List<IPlatform> lstPlatforms, ref string strError)
        {
            IController controller = Utility.CreateController();
            IStatus status = controller.GetSystemsForComponents(lstComponents, ref lstPlatforms);
            if (status.Status == eStatus.Success)
            {
                // An empty form factor means no filtering. Null is not treated as empty and would
                // throw on Contains.
                if (strFormFactor == "")
                {
                    return true;
                }
                else
                {
                    // Walks backwards so RemoveAt does not shift the platforms still to be
                    // checked.
                    for (int i = lstPlatforms.Count - 1; i >= 0; i--)
                    {
                        IPlatform platform = lstPlatforms[i];
                        // This is a substring test against the filter string, not an equality
                        // check. With filter "Desktop,Tower", platforms whose FormFactor is
                        // "Desktop" or "Tower" are kept. A platform with an empty FormFactor
                        // always matches.
                        if (strFormFactor.Contains(platform.FormFactor) == false)
                        {
                            lstPlatforms.RemoveAt(i);
                        }
                    }
                    return true;
                }
            }
            else
            {
                strError = status.Message;
                return false;
            }
        }

        /// <summary>
        /// This method will create a dictionary of platforms and the components that correspond to the given system in the provided components list
        /// </summary>
        public static bool GroupComponentsForSystems(List<IPlatform> lstPlatforms, List<IComponent> lstComponents, ref Dictionary<string, List<IComponent>> dicSystemsComponents, ref string strError)
        {
            // The out dictionary is replaced before validation, so callers get an empty dictionary
            // even on the error return.
            dicSystemsComponents = new Dictionary<string, List<IComponent>>();
            IController controller = Utility.CreateController();
            if ((lstPlatforms == null) || (lstComponents == null))
            {
                strError = "Check platforms or components list";
                return false;
            }
            foreach (IComponent component in lstComponents)
            {
                // Platforms are queried one component at a time so each platform can be linked
                // back to the component that produced it.
                List<IComponent> tempComponentList = new List<IComponent>();
                List<IPlatform> tempPlatformsList = new List<IPlatform>();
                List<IPlatform> filteredPlatforms = new List<IPlatform>();
                tempComponentList.Add(component);
                IStatus status = controller.GetSystemsForComponents(tempComponentList, ref tempPlatformsList);
                if (status.Status == eStatus.Success)
                {
                    foreach (IPlatform platform in tempPlatformsList)
                    {
                        // Membership uses the IPlatform's own Equals, so only platforms equal to
                        // entries in lstPlatforms are grouped.
                        if (lstPlatforms.Contains(platform))
                        {
                            // The key is brand plus model. Two distinct platforms with the same
                            // brand and model share one entry.
                            string strPlatform = platform.BrandName + " " + platform.ModelName;
                            if (dicSystemsComponents.ContainsKey(strPlatform) == false)
                            {
                                List<IComponent> lstFilteredComponents = new List<IComponent>();
                                lstFilteredComponents.Add(component);
                                dicSystemsComponents.Add(strPlatform, lstFilteredComponents);
                            }
                            else
                            {
                                // Stops a component from being listed twice when several matching
                                // platforms map to the same key.
                                if (dicSystemsComponents[strPlatform].Contains(component) == false)
                                {
                                    dicSystemsComponents[strPlatform].Add(component);
                                }
                            }
                        }
                    }
                }
                else
                {
                    // One failing component aborts the whole grouping, and the dictionary keeps
                    // whatever was grouped before the failure.
                    strError = status.Message;
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// This method will return all the systems that provided components will work with.
        /// If there is an error, strError will get populated, and the method will return false.
        /// </summary>
        /// <param name="lstComponents">This is the list of components to check.</param>
        /// <param name="lstPlatforms">This is what will be filled out with the list of platforms that go to the given
        /// list of components.</param>
        /// <param name="strError">This string will be filled with an error message if there is a problem.</param>
        /// <returns>Returns true if the call is successful, false otherwise.</returns>
        public static bool GetSystemsForComponents(List<IComponent> lstComponents, ref List<IPlatform> lstPlatforms, ref string strError)
        {
            IController controller = Utility.CreateController();
            IStatus status = controller.GetSystemsForComponents(lstComponents, ref lstPlatforms);
            if (status.Status == eStatus.Success)
            {
                return true;
            }
            else
            {
                strError = status.Message;
                return false;
            }
        }

        /// <summary>
        /// This method will return all the operating systems that the given components will work with.
        /// If there is an error, the strError string will be populated, and the method will return false.
        /// </summary>
        /// <param name="lstComponents">This is the list of components to check.</param>
        /// <param name="lstOSes">This is what will be filled out with the list of OSes that go to the given
        /// list of components.</param>
        /// <param name="strError">This string will be filled with an error message if there is a problem.</param>
        /// <returns>Returns true if the call is successful, false otherwise.</returns>
        public static bool GetOSesForComponents(List<IComponent> lstComponents, ref List<IOperatingSystem> lstOSes, ref string strError)
        {
            IController controller = Utility.CreateController();
            IStatus status = controller.GetOSesForComponents(lstComponents, ref lstOSes);
            if (status.Status == eStatus.Success)
            {
                return true;
            }
            else
            {
                strError = status.Message;
                return false;
            }
        }
      
        /// <summary>
        /// This method will evaluate the provided components to determine if they are part of a bundle or not.  The components
        /// marked as unassigned will be passed out.
        /// </summary>
        public static bool CheckUnAssignedComponents(List<IComponent> lstComponents, ref bool isUnAssigned, ref string strError)
        {
            IController controller = Utility.CreateController();
            // lstBundles is reused across components. The controller call is trusted to refill it
            // each time; otherwise an earlier component's bundles would mask an empty result.
            List<IBundle> lstBundles = new List<IBundle>();
            
            foreach (IComponent component in lstComponents)
            {
                List<IComponent> components = new List<IComponent>();
                components.Add(component);
                IStatus status = controller.GetBundlesForComponents(components, ref lstBundles);
                if (status.Status == eStatus.Success)
                {
                    // Stops at the first component with no bundle. isUnAssigned therefore means
                    // "at least one component is unassigned", not "all are".
                    if (lstBundles.Count == 0)
                    {
                        isUnAssigned = true;
                        return true;
                    }
                }
                else
                {
                    strError = status.Message;
                    return false;
                }
            }
            isUnAssigned = false;
            return true;
        }

        /// <summary>
        /// This method will search the passed list of components for the passed search criteria and return the resulting list of components, if any.
        /// </summary>
        public static bool SearchComponentsForComponents(eSearchCriteria criteria, string strSearch, List<IComponent> lstComponents, ref List<IComponent> lstResults, ref string strError)
        {
            IController controller = Utility.CreateController();
            ISearch ctriSearch = null;
            IStatus status = controller.CreateSearch(ref ctriSearch);
            // The criterion is added before the status is checked. A failed CreateSearch still
            // returns false below.
            if (ctriSearch != null)
            {
                ctriSearch.Criteria.Add(criteria, strSearch);
            }
            if (status.Status == eStatus.Success)
            {
                status = controller.SearchComponentsForComponents(ctriSearch, lstComponents, ref lstResults);
                if (status.Status == eStatus.Success)
                {
                    return true;
                }
                else
                {
                    strError = status.Message;
                    return false;
                }
            }
            else
            {
                strError = status.Message;
                return false;
            }
        }

        /// <summary>
        /// This function checks system for component on given form factor. 
        /// If true no need to track message from status Objects.IStatus is 
        /// the last parameter.
        /// </summary>
        public static bool CheckFormFactorForComponent(string strFormFactor, IComponent component, ref IStatus status)
        {
            IController controller = Utility.CreateController();   
            List<IComponent> components = new List<IComponent>();
            components.Add(component);
            List<IPlatform> platforms = new List<IPlatform>();
            status = controller.GetSystemsForComponents(components, ref platforms);
            if (status.Status == eStatus.Success)
            {
                // A blank form factor, or a component with no known platforms, passes the filter.
                // An unsupported component is therefore never dropped by the form factor filter.
                if (strFormFactor.Trim() == "" || platforms.Count == 0) return true;
                foreach (IPlatform platform in platforms)
                {
                    // Case-insensitive substring test. For example, filter "Desktop, Notebook"
                    // accepts a platform whose FormFactor is "notebook".
                    if (strFormFactor.ToLower().Contains(platform.FormFactor.ToLower()))
                    {
                        return true;
                    }
                }
                return false;
            }
            // On a failed controller call, status carries the error. Callers must check
            // status.Status to tell a failure apart from a plain non-match.
            return false;
        }


        /// <summary>
        /// Generic method for retrieving components from the controller.  It will 
        /// decide which method to use based upon the params passed in.  Only one of
        /// the two params should contain items, the other will need to be null.
        /// </summary>
        public static bool GetComponents(SearchFilters filters, IRepository repository, List<IBundle> lstBundles, ref List<IComponent> lstComponents, 
            bool bUnAssignedComponentsOnly, ref string strError)
        {
            // Working list that each filter narrows in turn. lstComponents is used as the
            // controller's output and is copied back here after each step.
            List<IComponent> lstTempOutputComponents = new List<IComponent>();
            ISearch search = null;
            IController controller = Utility.CreateController();
            // The status from CreateSearch is ignored here. A null search leads to a
            // NullReferenceException at the first criteria step, though the unassigned pass in
            // finally still runs.
            controller.CreateSearch(ref search);
            if (search != null)
            {
                // An empty file name criterion is used here to fetch every component. This relies
                // on the controller treating an empty value as "match all".
                search.Criteria.Add(eSearchCriteria.fileName, "");
            }
            IStatus status = null;
            try
            {
                // A non-null repository takes priority, and lstBundles is then ignored.
                if (repository != null)
                {
                    status = controller.SearchRepositoryForComponents(search, repository, ref lstTempOutputComponents);
                }
                else
                {
                    status = controller.SearchBundlesForComponents(search, lstBundles, ref lstTempOutputComponents);
                }
                if (status.Status == eStatus.Success)
                {
                    // With no filters, a new list is assigned, so the caller's list instance is
                    // replaced rather than filled.
                    if (filters.Filters.Count == 0)
                    {
                        // If there are no filters then just return the list of components.
                        lstComponents = new List<IComponent>();
                        lstComponents.AddRange(lstTempOutputComponents);
                        return true;
                    }
                }
                else
                {
                    strError = status.Message;
                    return false;
                }

                // Filters are applied in order, each to the output of the previous one. Reordering
                // the filters can change the result, for example when "latest version" is applied
                // before or after a date cut.
                foreach (SearchFilterBase filter in filters.Filters)
                {
                    eSearchCriteria currentSearchCriteria = filter.SearchCriteria;
                    string strSearch = filter.ToString();
                    // Clear-then-add limits each controller search to the current filter alone,
                    // because the candidates are already narrowed by the earlier filters.
                    search.Criteria.Clear(); // remove previous search constraints
                    search.Criteria.Add(currentSearchCriteria, strSearch); // start with the current filter only
                    // Form factor matching is done here per component, because the controller
                    // search is not used for it.
                    if (filter is FormFactor)
                    {
                        // Walks backwards because matching components are removed in place.
                        for (int i = lstTempOutputComponents.Count - 1; i >= 0; i--)
                        {
                            IComponent comp = lstTempOutputComponents[i];
                            if (!CheckFormFactorForComponent(filter.ToString(), comp, ref status))
                            {
                                // A false result with a failed status means the lookup itself
                                // failed, not a mismatch, so it aborts instead of dropping the
                                // component.
                                if (status.Status == eStatus.Success)
                                {
                                    lstTempOutputComponents.RemoveAt(i);
                                }
                                else
                                {
                                    strError = status.Message;
                                    return false;
                                }
                            }
                        }
                        // Clear and AddRange assume lstComponents is non-null. A caller passing
                        // null reaches this only after a filter runs.
                        lstComponents.Clear();
                        lstComponents.AddRange(lstTempOutputComponents);
                        continue; // No need to process the search criteria for this filter.
                    }
                    else if (filter is ComponentVersion)
                    {
                        ComponentVersion cVersion = filter as ComponentVersion;
                        if (cVersion.All)
                        {
                            // This just means use all components in the search... so don't use the version in the criteria..
                            search.Criteria[currentSearchCriteria] = "";
                        }
                        else if (cVersion.Contains)
                        {
                            // Sets the version criterion to the substring the user entered. The
                            // generic search at the end of the loop then applies it.
                            search.Criteria[currentSearchCriteria] = cVersion.ContainsString;
                        }
                        else
                        {
                            // Must be the latest version.
                            // Need to find the latest version of each component.
                            status = controller.LatestVersions(lstTempOutputComponents, ref lstComponents);
                            if (status.Status == eStatus.Success)
                            {
                                lstTempOutputComponents.Clear();
                                lstTempOutputComponents.AddRange(lstComponents);
                            }
                            else
                            {
                                strError = status.Message;
                                return false;
                            }
                            lstComponents.Clear();
                            lstComponents.AddRange(lstTempOutputComponents);
                            continue; // latest version don't require a filter
                        }
                    }
                    else if (filter is ReleaseDate)
                    {
                        // No need to check the Criteria with ReleaseDate.  All the filtering will be done here.
                        int i = 0;
                        DateTime componentDate = DateTime.Now;
                        ReleaseDate releaseDate = filter as ReleaseDate;
                        if (releaseDate.ExactDate)
                        {
                            i = lstTempOutputComponents.Count - 1;
                            for (; i >= 0; i--)
                            {
                                // A component whose date does not parse is kept under both the
                                // exact and the prior-to date rules.
                                if (DateTime.TryParse(lstTempOutputComponents[i].Date, out componentDate))
                                {
                                    if (componentDate.Date.Equals(releaseDate.ComponentReleaseDate.Date) == false)
                                    {
                                        lstTempOutputComponents.RemoveAt(i);
                                    }
                                }
                            }
                        }
                        else if (releaseDate.PriorTo)
                        {
                            i = lstTempOutputComponents.Count - 1;
                            for (; i >= 0; i--)
                            {
                                if (DateTime.TryParse(lstTempOutputComponents[i].Date, out componentDate))
                                {
                                    // Prior-to is inclusive: a component dated on the cutoff day
                                    // is kept.
                                    if (componentDate.Date > releaseDate.ComponentReleaseDate.Date)
                                    {
                                        lstTempOutputComponents.RemoveAt(i);
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Must really only want the latest version if we've gotten here..
                            // Need to find the latest version of each component.
                            status = controller.LatestVersions(lstTempOutputComponents, ref lstComponents);
                            if (status.Status == eStatus.Success)
                            {
                                lstTempOutputComponents.Clear();
                                lstTempOutputComponents.AddRange(lstComponents);
                            }
                            else
                            {
                                strError = status.Message;
                                return false;
                            }
                        }
                        lstComponents.Clear();
                        lstComponents.AddRange(lstTempOutputComponents);
                        continue; // No need to process the search criteria for this filter.
                    }
                    else if (filter is PCIDeviceInfo)
                    {
                        PCIDeviceInfo devInfoFilter = (PCIDeviceInfo)filter;
                        if (devInfoFilter.Contains && !String.IsNullOrEmpty(devInfoFilter.PCIDeviceInfoString))
                        {
                            // Components are checked one at a time so a non-matching one can be
                            // removed by index.
                            for (int i = lstTempOutputComponents.Count - 1; i >= 0; i--)
                            {
                                List<IComponent> tempComponentList = new List<IComponent>();
                                List<IDevice> tempDeviceList = new List<IDevice>();
                                tempComponentList.Add(lstTempOutputComponents[i]);
                                bool blnComponentFound = false;
                                // A failed device lookup ends the call with its error text.
                                if (GetDevicesForComponents(tempComponentList, ref tempDeviceList, ref strError) == false)
                                {
                                    return false;
                                }
                                else
                                {
                                    foreach (IDevice device in tempDeviceList)
                                    {
                                        foreach (string devicePCIInfo in device.PCIInfo)
                                        {
                                            // Compares against the formatted PCI string in
                                            // lowercase, so the filter text must use the same
                                            // formatting as Utility.GetFormattedPCIInfo produces.
                                            string formattedPCIInfo = Utility.GetFormattedPCIInfo(devicePCIInfo);
                                            if (formattedPCIInfo.ToLower().Contains(devInfoFilter.PCIDeviceInfoString.ToLower()))
                                            {
                                                blnComponentFound = true;
                                                break;
                                            }
                                        }
                                        if (blnComponentFound)
                                        {
                                            break;
                                        }
                                    }
                                }
                                if (!blnComponentFound)
                                {
                                    lstTempOutputComponents.RemoveAt(i);
                                }

                            }
                            lstComponents.Clear();
                            lstComponents.AddRange(lstTempOutputComponents);
                            continue; // No need to process the search criteria for this filter.
                        }
                        else
                        {
                            // A device filter with no text or without Contains imposes no
                            // constraint. The generic search below then runs with an empty value.
                            search.Criteria[currentSearchCriteria] = "";
                        }
                    }
                    else if (filter is SupportedDevices)
                    {
                        SupportedDevices supportedDevices = (SupportedDevices)filter;
                        if (supportedDevices.HardDisk)
                        {
                            // This compares the filter's text and replaces the device criterion
                            // with a file name search on that text.
                            if (filter.ToString() == "hard drive")
                            {
                                search.Criteria.Clear();
                                search.Criteria.Add(eSearchCriteria.fileName, filter.ToString());
                            }
                        }
                    }
                    else if (filter is OperatingSystems)
                    {
                        // Need to process the operating systems a little differently.
                        OperatingSystems operatingSystems = (OperatingSystems)filter;
                        // Step 1 create a list of components that are OS types only - 
                        ISearch osSearch = null;
                        status = controller.CreateSearch(ref osSearch);
                        if ((status.Status != eStatus.Success) || (osSearch == null))
                        {
                            strError = status.Message;
                            return false;
                        }
                        OperatingSystems searchOSes = null;
                        if (operatingSystems.Linux)
                        {
                            // For the text values "LLXP" and "LWXP", searchOSes stays null and
                            // only the generic search below applies.
                            if (filter.ToString() != "LLXP")
                            {
                                // Builds a family-only filter (Linux or Windows, with no specific
                                // versions) to narrow the list before the exact OS criteria run
                                // below.
                                searchOSes = new OperatingSystems(false, true, false, new List<String>());
                            }
                        }
                        else if (operatingSystems.Windows)
                        {
                            if (filter.ToString() != "LWXP")
                            {
                                searchOSes = new OperatingSystems(true, false, false, new List<String>());
                            }
                        }
                        if (searchOSes != null)
                        {
                            osSearch.Criteria.Add(eSearchCriteria.OperatingSystem, searchOSes.ToString());
                            status = controller.SearchComponentsForComponents(osSearch, lstTempOutputComponents, ref lstComponents);
                            if (status.Status == eStatus.Success)
                            {
                                lstTempOutputComponents.Clear();
                                lstTempOutputComponents.AddRange(lstComponents);
                            }
                            else
                            {
                                strError = status.Message;
                                return false;
                            }
                        }
                    }
                    // Every non-continued filter ends here. Its criterion, possibly overridden
                    // above, is applied to the current working list.
                    status = controller.SearchComponentsForComponents(search, lstTempOutputComponents, ref lstComponents);
                    if (status.Status == eStatus.Success)
                    {
                        lstTempOutputComponents.Clear();
                        lstTempOutputComponents.AddRange(lstComponents);
                    }
                    else
                    {
                        strError = status.Message;
                        return false;
                    }
                }
                return true;
            }
            finally
            {
                // Runs even after an error return or an exception, so lstComponents is pruned of
                // bundled components on every exit path. A failed bundle lookup keeps the
                // component.
                if (bUnAssignedComponentsOnly)
                {
                    for (int i = lstComponents.Count - 1; i >= 0; i--)
                    {
                        List<IComponent> tmpComponents = new List<IComponent>();
                        List<IBundle> tmpBundles = new List<IBundle>();
                        tmpComponents.Add(lstComponents[i]);
                        status = controller.GetBundlesForComponents(tmpComponents, ref tmpBundles);
                        if ((status.Status == eStatus.Success) && (tmpBundles.Count > 0))
                        {
                            lstComponents.RemoveAt(i);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns a list of components for the given bundles
        /// </summary>
        /// <param name="filters">search filters</param>
        /// <param name="lstBundles">bundles to search</param>
        /// <returns>list of components matching the filter for the given bundles</returns>
        public static bool GetComponentsForBundles(SearchFilters filters, List<IBundle> lstBundles, ref List<IComponent> lstComponents, ref string strError)        
        {
            // A null repository makes GetComponents search within lstBundles instead.
            return GetComponents(filters, null, lstBundles, ref lstComponents, false, ref strError);
        }

        /// <summary>
        /// This method will return all of the components for the repository based upon the filters provided.
        /// </summary>
        public static bool GetComponentsForRepository(SearchFilters filters, IRepository repository, ref List<IComponent> lstComponents, ref string strError)
        {
            return GetComponents(filters, repository, null, ref lstComponents, false, ref strError);
        }

        /// <summary>
        /// This can be used to get components from the repository that are not part of a bundle.
        /// </summary>
        public static bool GetUnAssignedComponentsForRepository(SearchFilters filters, IRepository repository, ref List<IComponent> lstComponents, ref string strError)
        {
            return GetComponents(filters, repository, null, ref lstComponents, true, ref strError);
        }

        /// <summary>
        /// This will return a list of bundles used by the components that are passed. 
        /// </summary>
        /// <param name="lstComponents">These are the components that need their related bundles.</param>
        /// <param name="lstBundles">This gets filled with the list of corresponing bundles.</param>
        /// <param name="strError">This is what will be filled in if there is an error.</param>
        /// <returns>Returns true if the call is successful, false otherwise.</returns>
        public static bool GetBundlesForComponents(List<IComponent> lstComponents, ref List<IBundle> lstBundles, ref string strError)
        {
            IController controller = Utility.CreateController();
            IStatus status = controller.GetBundlesForComponents(lstComponents, ref lstBundles);
            if (status.Status == eStatus.Success)
            {
                return true;
            }
            strError = status.Message;
            return false;
        }

        /// <summary>
        /// This will return a list of bundles used by the component that is passed. 
        /// </summary>
        /// <param name="component">The component that needs its related bundle.</param>
        /// <param name="lstBundles">This gets filled with the list of corresponing bundles.</param>
        /// <param name="strError">This is what will be filled in if there is an error.</param>
        /// <returns>Returns true if the call is successful, false otherwise.</returns>
        public static bool GetBundlesForComponent(IComponent component, ref List<IBundle> lstBundles, ref string strError)
        {
            return GetBundlesForComponents(new List<IComponent>() { component }, ref lstBundles, ref strError);
        }

        /// <summary>
        /// Returns null on failure; strError then holds the reason.
        /// </summary>
        public static DataSet GetComponentsData(SearchFilters filter, List<IBundle> lstBundles, ref List<IComponent> lstComponents, ref string strError)
        {
            if (GetComponentsForBundles(filter, lstBundles, ref lstComponents, ref strError))
            {
                return GetComponentsData(lstComponents);
            }
            else
            {
                return null;
            }
        }
        
        public static DataSet GetComponentsData(SearchFilters filter, IRepository repository, ref List<IComponent> lstComponents, ref string strError)
        {
            if (GetComponentsForRepository(filter, repository, ref lstComponents, ref strError))
            {
                return GetComponentsData(lstComponents);
            }
            else
            {
                return null;
            }
        }
        
        /// <summary>
        /// bUnAssignedComponentsOnly is not read. This overload always returns only unassigned
        /// components.
        /// </summary>
        public static DataSet GetComponentsData(SearchFilters filter, IRepository repository, ref List<IComponent> lstComponents, bool bUnAssignedComponentsOnly, ref string strError)
        {
            if (GetUnAssignedComponentsForRepository(filter, repository, ref lstComponents, ref strError))
            {
                return GetComponentsData(lstComponents);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Runs a single controller call for the whole list. The result is not tied back to
        /// individual components.
        /// </summary>
        public static bool GetDevicesForComponents(List<IComponent> lstComponents, ref List<IDevice> lstDevices, ref string strError)
        {
            IController controller = Utility.CreateController();
            IStatus status = controller.GetDevicesForComponents(lstComponents, ref lstDevices);
            if (status.Status == eStatus.Success)
            {
                return true;
            }
            else
            {
                strError = status.Message;
                return false;
            }
        }

        public static bool SearchRepositoryForDevices(string strSearch, IRepository repository, ref List<IDevice> lstDevices, ref string strError)
        {
            if (repository != null)
            {
                IController controller = Utility.CreateController();
                ISearch ctriSearch = null;
                IStatus status = controller.CreateSearch(ref ctriSearch);
                List<IComponent> lstComponents = new List<IComponent>();
                if (status.Status == eStatus.Success)
                {
                    // These three words are matched by file name; any other text is used as a
                    // device search.
                    if (strSearch == "hard drive" || strSearch == "video" || strSearch == "chipset")
                    {
                        ctriSearch.Criteria.Add(eSearchCriteria.fileName, strSearch);
                    }
                    else
                    {
                        ctriSearch.Criteria.Add(eSearchCriteria.devices, strSearch);
                    }
                    status = controller.SearchRepositoryForComponents(ctriSearch, repository, ref lstComponents);
                    if (status.Status == eStatus.Success)
                    {
                        status = controller.GetDevicesForComponents(lstComponents, ref lstDevices);
                        if (status.Status == eStatus.Success)
                        {
                            return true;
                        }
                    }
                }
                // status here is from whichever step failed. CreateSearch failure also lands here.
                strError = status.Message;
                return false;
            }
            else
            {
                strError = "SearchRepositoryForDevices - Null Repository Object Provided";
                return false;
            }
        }

        /// <summary>
        /// This method will check to see if the current bundle can take the current component.
        /// This method returns false if there is an error or if the bundle cannot take the component.
        /// </summary>
        /// <param name="component">The component to be validated against the bundle.</param>
        /// <param name="bundle">The bundle against which the component will be validated.</param>
        /// <param name="bundleValidation">This object will have the details on what validations were performed and the results.</param>
        /// <returns>Returns true if the bundle can take the component, false if there is an error or if it cannot take the component.</returns>
        public static bool ValidateCopy(IComponent component, IBundle bundle, ref IBundleValidation bundleValidation)
        {            
            IController controller = Utility.CreateController();

            List<IComponent> lstComponents = new List<IComponent>();
            lstComponents.Add(component);

            // The validation details come back through bundleValidation, whatever the status.
            IStatus status = controller.ValidateComponentsAsBundle(lstComponents, bundle, ref bundleValidation);
            if (status.Status == eStatus.Success)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// This method will create the blank components table to be used in the component datasets.
        /// </summary>
        /// <returns>Returns the created DataTable will all corresponding columns.</returns>
        static private DataTable CreateComponentsTable()
        {
            // Column order sets the display order when bound. Date is DateTime-typed so rows sort
            // chronologically, not as text.
            DataTable dtComponents = new DataTable("Components");

            DataColumn colSelected = new DataColumn("Selected", typeof(System.Boolean));
            dtComponents.Columns.Add(colSelected);

            DataColumn colFileName = new DataColumn("File Name", typeof(System.String));
            dtComponents.Columns.Add(colFileName);

            DataColumn colType = new DataColumn("Type", typeof(System.String));
            dtComponents.Columns.Add(colType);

            DataColumn colVersion = new DataColumn("Version", typeof(System.String));
            dtComponents.Columns.Add(colVersion);

            DataColumn colCriticality = new DataColumn("Criticality", typeof(System.String));
            dtComponents.Columns.Add(colCriticality);

            DataColumn colCategory = new DataColumn("Category", typeof(System.String));
            dtComponents.Columns.Add(colCategory);

            DataColumn colCategoryDesc = new DataColumn("Category Description", typeof(System.String));
            dtComponents.Columns.Add(colCategoryDesc);

            DataColumn colDate = new DataColumn("Date", typeof(System.DateTime));
            dtComponents.Columns.Add(colDate);

            DataColumn colDescription = new DataColumn("Description", typeof(System.String));
            dtComponents.Columns.Add(colDescription);

            return dtComponents;           
        }
    }
}
