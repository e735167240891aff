using System;
using System.Collections.Generic;
using Interfaces.Applications.Objects;
using RepositoryManager.Utilities.Filters;

namespace RepositoryManager.Utilities
{
    /// <summary>
    /// Class to get Repository Information
    /// </summary>
    public class RepositoryInformation
    {

        int m_iNumBundles;
        int m_iNumComponents;
        string m_strName;
        string m_strLocation;
        string m_strFormFactor;        
        string m_strLineOfBusiness;
        string m_strSystemModel;
        string m_strOSes;
        bool m_bUnAssignedComponents;
        List<IComponent> m_lstComponents;
        List<IDevice> m_lstDevices;
        IRepository m_repository;

        /// <summary>
        /// Default Constructor
        /// </summary>
        public RepositoryInformation()
        {
            // These defaults are what the properties return before RefreshRepositoryInfo succeeds.
            m_iNumBundles = 0;
            m_iNumComponents = 0;
            m_strName = "";
            m_strLocation = "";
            m_strFormFactor = "";
            m_strLineOfBusiness = "";
            m_strSystemModel = "";
            m_strOSes ="";
            // Starts true and is only updated by a full successful refresh.
            m_bUnAssignedComponents = true;
            m_lstComponents = new List<IComponent>();
            m_lstDevices = new List<IDevice>();
        }

        /// <summary>
        /// Refreshes the repository information defined by this class
        /// </summary>
        /// <param name="repository">Repository for which to refresh the information</param>
        /// <param name="strError">The error string returned from this method in case of an error</param>
        /// <returns>True, if fetched. False, otherwise.</returns>
        public bool RefreshRepositoryInfo(IRepository repository, ref string strError)
        {
            // On a null repository the previous values are kept.
            if (repository == null)
            {
                strError = "Repository is not valid";
                return false;
            }

            List<IBundle> lstBundles = new List<IBundle>();

            // Name, location and repository are set before any fetch, so a later failure leaves
            // the new name beside the old counts and strings.
            m_strName = repository.Name;
            m_strLocation = repository.Location;

            m_repository = repository;

            // 1. Get the list of all components
            if (false == ComponentOperations.GetComponentsForRepository("", repository, ref m_lstComponents, ref strError))
            {
                return false;
            }

            // The result of the device lookup below is not checked; a failure there leaves its
            // error in strError but the refresh continues.
            m_iNumComponents = m_lstComponents.Count;

            // 1a. Get the devices for the components
            ComponentOperations.GetDevicesForComponents(m_lstComponents, ref m_lstDevices, ref strError);

            // 2. Get all the bundles
            if (false == BundleOperations.GetBundlesForRepository(new SearchFilters(), repository, ref lstBundles, ref strError))
            {
                return false;
            }            

            // The bundle count picks the platform source: components when there are no bundles,
            // bundles otherwise.
            m_iNumBundles = lstBundles.Count;

            // 3. Get the FormFactor set
            // 3a. Get the list of system models for all the components
            List<IPlatform> lstPlatforms = new List<IPlatform>();

            // If there are no bundles, then get the systems for each component
            if (m_iNumBundles == 0)
            {
                if (false == ComponentOperations.GetSystemsForComponents(m_lstComponents, ref lstPlatforms, ref strError))
                {
                    return false;
                }  
            }
            else
            {
                if (false == BundleOperations.GetSystemsForBundles(lstBundles, ref lstPlatforms, ref strError))
                {
                    return false;
                }  
            }

            // 3b. Get the formfactor from the list of system models
            m_strSystemModel = "";
            m_strFormFactor = "";
            List<string> lstFormFactor = new List<string>();
            foreach (IPlatform platform in lstPlatforms)
            {
                // Every platform is appended, so duplicates repeat; two models give "BrandA
                // M1,BrandB M2".
                m_strSystemModel += string.Format("{0} {1},", platform.BrandName, platform.ModelName);
                if (false == lstFormFactor.Contains(platform.FormFactor))
                {
                    // Form factors are listed once each, in first-seen order, joined by '/'.
                    m_strFormFactor += platform.FormFactor + "/";
                    lstFormFactor.Add(platform.FormFactor);
                }
            }
            // Strips the single trailing separator; an empty list leaves an empty string.
            if (m_strSystemModel != "" && m_strSystemModel[m_strSystemModel.Length - 1] == ',')
            {
                m_strSystemModel = m_strSystemModel.Remove(m_strSystemModel.Length - 1, 1);
            }

            if (m_strFormFactor != "" && m_strFormFactor[m_strFormFactor.Length - 1] == '/')
            {
                m_strFormFactor = m_strFormFactor.Remove(m_strFormFactor.Length - 1, 1);
            }

            // Line of business is always taken from component platforms, even when bundles
            // supplied the model list.
            m_strLineOfBusiness = GetLineOfBusiness();

            List<IComponent> lstOS = new List<IComponent>();
            
            // A failed or empty lookup for an OS family just leaves it out, and a later success
            // still sets strError from the failed call.
            m_strOSes = "";
            if ((ComponentOperations.GetComponentsForRepository(global::Utilities.PDK.PDKComponents.EnterpriseWindows, m_repository, ref lstOS, ref strError)) && (lstOS.Count > 0))
                m_strOSes += "Windows, ";
            // Cleared so the Linux lookup does not count Windows results.
            lstOS.Clear();
            
            if ((ComponentOperations.GetComponentsForRepository(global::Utilities.PDK.PDKComponents.EnterpriseLinux, m_repository, ref lstOS, ref strError)) && (lstOS.Count > 0))
                m_strOSes += "Linux,";
            
            // Trim removes the trailing space of "Windows, "; with both present the result is
            // "Windows, Linux".
            m_strOSes = m_strOSes.Trim();
            if (m_strOSes != "" && m_strOSes[m_strOSes.Length - 1] == ',')
            {
                m_strOSes = m_strOSes.Remove(m_strOSes.Length - 1, 1);
            }

            // A failure here returns false after every other field has already been updated.
            if (false == ComponentOperations.CheckUnAssignedComponents(m_lstComponents, ref m_bUnAssignedComponents, ref strError))
            {
                return false;
            }
            return true;            
        }

        /// <summary>
        /// Gets the line of business from all systemmodels in this repostiory
        /// </summary>
        /// <returns>string containing the line of business - '/' separated</returns>
        string GetLineOfBusiness()
        {
            string strResult = "";
            List<IPlatform> lstSysModels = new List<IPlatform>();
            string strError = null;
            // Errors are swallowed and give an empty line of business, not a failed refresh.
            if (false == ComponentOperations.GetSystemsForComponents(m_lstComponents, ref lstSysModels, ref strError))
            {
                return "";
            }
            List<string> lstBrandNames = new List<string>();
            foreach (IPlatform platform in lstSysModels)
            {
                // Brands appear once each, in first-seen order.
                if (false == lstBrandNames.Contains(platform.BrandName))
                {
                    strResult = strResult + platform.BrandName + "/";
                    lstBrandNames.Add(platform.BrandName);
                }
            }
            if (strResult != "" && strResult[strResult.Length - 1] == '/')
            {
                strResult = strResult.Remove(strResult.Length - 1, 1);
            }
            return strResult;
        }

        /// <summary>
        /// Gets the Number of bundles in this repository
        /// </summary>
        public int NumBundles
        {
            get
            {
                return m_iNumBundles;
            }
        }

        /// <summary>
        /// Gets the Number of components in this repository
        /// </summary>
        public int NumComponents
        {
            get
            {
                return m_iNumComponents;
            }
        }

        /// <summary>
        /// Gets the name of this repository
        /// </summary>
        public string Name
        {
            get
            {
                return m_strName;
            }
        }

        /// <summary>
        /// Gets the location of this repository
        /// </summary>
        public string Location
        {
            get
            {
                return m_strLocation;
            }
        }

        /// <summary>
        /// Gets the FormFactor '/' separated of this repository
        /// </summary>
        public string FormFactor
        {
            get
            {
                return m_strFormFactor;
            }
        }

        /// <summary>
        /// Gets the System models ',' separated of this repository
        /// </summary>
        public string SystemModels
        {
            get
            {
                return m_strSystemModel;
            }
        }

        /// <summary>
        /// Gets the Operating Systems ',' separated of this repository
        /// </summary>
        public string OperatingSystems
        {
            get
            {
                return m_strOSes;
            }
        }

        /// <summary>
        /// Gets if the repository contains any unassigned components
        /// </summary>
        public bool UnAssignedComponents
        {
            get
            {
                return m_bUnAssignedComponents;
            }
        }

        /// <summary>
        /// Gets the complete list of components in this repository
        /// </summary>
        public List<IComponent> Components
        {
            get
            {
                // Returns the live list that the refresh fills, so callers share its contents.
                return m_lstComponents;
            }
        }

        /// <summary>
        /// Gets the line of business for this repository
        /// </summary>
        public string LineOfBusiness
        {
            get
            {
                return m_strLineOfBusiness;
            }
        }

        /// <summary>
        /// Gets the list of devices for the components
        /// </summary>
        public List<IDevice> Devices
        {
            get
            {
                return m_lstDevices;
            }
        }

        /// <summary>
        /// Gets the Repository object
        /// </summary>
        public IRepository Repository
        {
            get
            {
                return m_repository;
            }
        }
    }
}
