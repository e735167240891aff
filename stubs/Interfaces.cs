// Stand-in for the repository controller's interface assembly (namespaces Interfaces.Applications
// and Interfaces.Applications.Objects), which is not available here. It declares only the types
// and members that the utilities library in src/ uses.
using System.Collections.Generic;
using System.Net;
using Interfaces.Applications.Objects;

namespace Interfaces.Applications
{
    /// <summary>
    /// Outcome of a controller call.
    /// </summary>
    public enum eStatus
    {
        Success,
        Failure
    }

    /// <summary>
    /// Result of a controller call; Message holds the reason of a failure.
    /// </summary>
    public interface IStatus
    {
        eStatus Status { get; }
        string Message { get; }
    }

    /// <summary>
    /// What a search criterion is matched against.
    /// </summary>
    public enum eSearchCriteria
    {
        Name,
        fileName,
        OperatingSystem,
        devices,
        MANAGEDSTATUS,
        FormFactor,
        Version,
        ReleaseDate,
        UpdateType,
        SupportedPlatforms
    }

    /// <summary>
    /// A search: criteria that are all to be met, each with the text it is matched with.
    /// </summary>
    public interface ISearch
    {
        Dictionary<eSearchCriteria, string> Criteria { get; }
    }

    /// <summary>
    /// The repository controller: every operation on repositories, bundles and components.
    /// </summary>
    public interface IController
    {
        IStatus GetProxy(ref IWebProxy proxy);
        IStatus SetProxy(IWebProxy proxy);
        IStatus LoadRepository(string strPath, ref IRepository repository);
        IStatus LoadRemoteRepository(string strUrl, ref IRepository repository);
        IStatus CreateEmptyRepository(ref IRepository repository, string strName);
        IStatus SaveRepositoryXML(string strPath, string strBaseLocation, IRepository repository);
        IStatus CreateSearch(ref ISearch search);
        IStatus SearchRepositoryForBundles(ISearch search, IRepository repository, ref List<IBundle> lstResults);
        IStatus SearchRepositoryForComponents(ISearch search, IRepository repository, ref List<IComponent> lstResults);
        IStatus SearchBundlesForBundles(ISearch search, List<IBundle> lstBundles, ref List<IBundle> lstResults);
        IStatus SearchBundlesForComponents(ISearch search, List<IBundle> lstBundles, ref List<IComponent> lstResults);
        IStatus SearchComponentsForComponents(ISearch search, List<IComponent> lstComponents, ref List<IComponent> lstResults);
        IStatus LatestVersions(List<IBundle> lstBundles, ref List<IBundle> lstResults);
        IStatus LatestVersions(List<IComponent> lstComponents, ref List<IComponent> lstResults);
        IStatus GetSystemsForBundles(List<IBundle> lstBundles, ref List<IPlatform> lstPlatforms);
        IStatus GetSystemsForComponents(List<IComponent> lstComponents, ref List<IPlatform> lstPlatforms);
        IStatus GetOSesForBundles(List<IBundle> lstBundles, ref List<IOperatingSystem> lstOSes);
        IStatus GetOSesForComponents(List<IComponent> lstComponents, ref List<IOperatingSystem> lstOSes);
        IStatus GetDevicesForComponents(List<IComponent> lstComponents, ref List<IDevice> lstDevices);
        IStatus GetRepositoryForBundle(IBundle bundle, ref IRepository repository);
        IStatus GetRepositoryForComponent(IComponent component, ref IRepository repository);
        IStatus GetBundlesForComponents(List<IComponent> lstComponents, ref List<IBundle> lstBundles);
        IStatus AddBundlesToRepository(List<IBundle> lstBundles, IRepository repository);
        IStatus AddComponentsToRepository(List<IComponent> lstComponents, IRepository repository);
        IStatus CloneBundlesInRepository(List<IBundle> lstBundles, IRepository repository);
        IStatus AddNewWindowsBundle(IRepository repository, ref IBundle bundle);
        IStatus AddNewLinuxBundle(IRepository repository, ref IBundle bundle);
        IStatus ImportComponent(string strFileName, ref IRepository repository);
        IStatus RemoveBundleFromRepository(IBundle bundle, IRepository repository);
        IStatus RemoveComponentFromRepository(IComponent component, IRepository repository);
        IStatus UpdateBundleID(string strBundleID, ref IBundle bundle);
        IStatus ValidateComponentsAsBundle(List<IComponent> lstComponents, IBundle bundle, ref IBundleValidation validation);
        IStatus CopyComponentsToBundle(List<IComponent> lstComponents, IBundle bundle, ref IBundleValidation validation);
        IStatus RemoveComponentFromBundle(IComponent component, IBundle bundle);
        IStatus GetInventoryCollectorData(IRepository repository, ref List<IInventoryComponent> lstCollectors);
        IStatus UpdateInventoryCollectors(IRepository repository, List<IInventoryComponent> lstCollectors);
        IStatus ExportDrivers(string strFolder, List<IBundle> lstBundles, ref List<IComponent> lstExported);
    }
}

namespace Interfaces.Applications.Objects
{
    public interface IRepository
    {
        string Name { get; }
        string Description { get; set; }
        string Location { get; }
    }

    public interface IBundle
    {
        string ID { get; }
        string Name { get; set; }
        string Version { get; set; }
        string Date { get; }
        string OSType { get; }
        string Description { get; }
    }

    public interface IComponent
    {
        string FileName { get; }
        string Version { get; }
        string Date { get; }
        string UpdateType { get; }
        string Category { get; }
        string CategoryDescription { get; }
        string Urgency { get; }
        string Description { get; }
    }

    public interface IPlatform
    {
        string BrandName { get; }
        string ModelName { get; }
        string FormFactor { get; }
    }

    public interface IOperatingSystem
    {
        string Description { get; }
        string Vendor { get; }
    }

    public interface IDevice
    {
        string Name { get; }
        List<string> PCIInfo { get; }
    }

    public interface IBundleValidation
    {
        List<string> ValidationResults { get; }
        bool BundleIsValid { get; }
    }

    public interface IInventoryComponent
    {
        string OSCode { get; }
        string VendorVersion { get; }
    }
}
