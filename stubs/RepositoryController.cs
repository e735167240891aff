// Stand-in for the repository controller assembly (namespace RepositoryController), which is not
// available here: a small working IController, written from what the utilities library in src/
// calls, that does the real work on repository XML files and on the objects read from them.
// The file format is this stand-in's own; sample/Sample.xml shows it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Xml.Serialization;
using Interfaces.Applications;
using Interfaces.Applications.Objects;
using Utilities.PDK;

namespace RepositoryController
{
    /// <summary>
    /// Makes the controller that every operation of the utilities library goes through.
    /// </summary>
    public static class RepositoryControllerFactory
    {
        public static IController CreateController()
        {
            return new Controller();
        }
    }

    public class ControllerStatus : IStatus
    {
        public eStatus Status { get; private set; }
        public string Message { get; private set; }

        public static IStatus Ok()
        {
            return new ControllerStatus { Status = eStatus.Success, Message = "" };
        }

        public static IStatus Fail(string strMessage)
        {
            return new ControllerStatus { Status = eStatus.Failure, Message = strMessage };
        }
    }

    public class Search : ISearch
    {
        public Dictionary<eSearchCriteria, string> Criteria { get; private set; }

        public Search()
        {
            Criteria = new Dictionary<eSearchCriteria, string>();
        }
    }

    public class BundleValidation : IBundleValidation
    {
        public List<string> ValidationResults { get; private set; }

        public bool BundleIsValid
        {
            get { return ValidationResults.Count == 0; }
        }

        public BundleValidation()
        {
            ValidationResults = new List<string>();
        }
    }

    [XmlRoot("Repository")]
    public class Repository : IRepository
    {
        [XmlAttribute("name")]
        public string Name { get; set; }
        [XmlAttribute("description")]
        public string Description { get; set; }
        /// <summary>
        /// The folder that package paths are relative to; the repository file's own folder when
        /// not set.
        /// </summary>
        [XmlAttribute("baseLocation")]
        public string BaseLocation { get; set; }
        [XmlIgnore]
        public string Location { get; set; }
        [XmlElement("Component")]
        public List<Component> Components { get; set; }
        [XmlElement("Bundle")]
        public List<Bundle> Bundles { get; set; }
        [XmlElement("InventoryCollector")]
        public List<InventoryComponent> InventoryCollectors { get; set; }

        public Repository()
        {
            Components = new List<Component>();
            Bundles = new List<Bundle>();
            InventoryCollectors = new List<InventoryComponent>();
        }
    }

    public class Component : IComponent
    {
        [XmlAttribute("fileName")]
        public string FileName { get; set; }
        /// <summary>
        /// The package path as written in the file, relative to the base location.
        /// </summary>
        [XmlAttribute("path")]
        public string RelativePath { get; set; }
        [XmlAttribute("version")]
        public string Version { get; set; }
        [XmlAttribute("date")]
        public string Date { get; set; }
        [XmlAttribute("updateType")]
        public string UpdateType { get; set; }
        [XmlAttribute("category")]
        public string Category { get; set; }
        [XmlAttribute("categoryDescription")]
        public string CategoryDescription { get; set; }
        [XmlAttribute("urgency")]
        public string Urgency { get; set; }
        [XmlAttribute("description")]
        public string Description { get; set; }
        [XmlElement("Platform")]
        public List<Platform> Platforms { get; set; }
        [XmlElement("OperatingSystem")]
        public List<OperatingSystem> OperatingSystems { get; set; }
        [XmlElement("Device")]
        public List<Device> Devices { get; set; }
        /// <summary>
        /// The full path or URL of the package file.
        /// </summary>
        [XmlIgnore]
        public string PackagePath { get; set; }
        [XmlIgnore]
        public Repository Repository { get; set; }

        public Component()
        {
            Platforms = new List<Platform>();
            OperatingSystems = new List<OperatingSystem>();
            Devices = new List<Device>();
        }

        public Component Copy(Repository repository)
        {
            Component copy = (Component)MemberwiseClone();
            copy.Platforms = new List<Platform>(Platforms);
            copy.OperatingSystems = new List<OperatingSystem>(OperatingSystems);
            copy.Devices = new List<Device>(Devices);
            copy.Repository = repository;
            return copy;
        }
    }

    public class Bundle : IBundle
    {
        [XmlAttribute("id")]
        public string ID { get; set; }
        [XmlAttribute("name")]
        public string Name { get; set; }
        [XmlAttribute("version")]
        public string Version { get; set; }
        [XmlAttribute("date")]
        public string Date { get; set; }
        [XmlAttribute("osType")]
        public string OSType { get; set; }
        [XmlAttribute("description")]
        public string Description { get; set; }
        [XmlElement("Platform")]
        public List<Platform> Platforms { get; set; }
        /// <summary>
        /// The file names of the bundle's components, which are held by its repository.
        /// </summary>
        [XmlElement("Package")]
        public List<string> Packages { get; set; }
        [XmlIgnore]
        public Repository Repository { get; set; }

        public Bundle()
        {
            Platforms = new List<Platform>();
            Packages = new List<string>();
        }

        public List<Component> GetComponents()
        {
            if (Repository == null)
            {
                return new List<Component>();
            }
            return Repository.Components.Where(c => Packages.Contains(c.FileName)).ToList();
        }

        public Bundle Copy(Repository repository, string strID)
        {
            Bundle copy = (Bundle)MemberwiseClone();
            copy.ID = strID;
            copy.Platforms = new List<Platform>(Platforms);
            copy.Packages = new List<string>(Packages);
            copy.Repository = repository;
            return copy;
        }
    }

    public class Platform : IPlatform
    {
        [XmlAttribute("brand")]
        public string BrandName { get; set; }
        [XmlAttribute("model")]
        public string ModelName { get; set; }
        [XmlAttribute("formFactor")]
        public string FormFactor { get; set; }

        public override bool Equals(object obj)
        {
            Platform other = obj as Platform;
            return other != null && other.BrandName == BrandName && other.ModelName == ModelName
                && other.FormFactor == FormFactor;
        }

        public override int GetHashCode()
        {
            return (BrandName + "|" + ModelName + "|" + FormFactor).GetHashCode();
        }
    }

    public class OperatingSystem : IOperatingSystem
    {
        [XmlAttribute("description")]
        public string Description { get; set; }
        [XmlAttribute("vendor")]
        public string Vendor { get; set; }

        public override bool Equals(object obj)
        {
            OperatingSystem other = obj as OperatingSystem;
            return other != null && other.Description == Description && other.Vendor == Vendor;
        }

        public override int GetHashCode()
        {
            return (Description + "|" + Vendor).GetHashCode();
        }
    }

    public class Device : IDevice
    {
        [XmlAttribute("name")]
        public string Name { get; set; }
        [XmlElement("PCIInfo")]
        public List<string> PCIInfo { get; set; }

        public Device()
        {
            PCIInfo = new List<string>();
        }

        public override bool Equals(object obj)
        {
            Device other = obj as Device;
            return other != null && other.Name == Name && other.PCIInfo.SequenceEqual(PCIInfo);
        }

        public override int GetHashCode()
        {
            return (Name + "|" + string.Join(" ", PCIInfo)).GetHashCode();
        }
    }

    public class InventoryComponent : IInventoryComponent
    {
        [XmlAttribute("osCode")]
        public string OSCode { get; set; }
        [XmlAttribute("vendorVersion")]
        public string VendorVersion { get; set; }
    }

    /// <summary>
    /// Works on the repository, bundle and component objects themselves; the only state of its
    /// own is the proxy, shared by every controller.
    /// </summary>
    public class Controller : IController
    {
        /// <summary>
        /// The update type of driver packages, which ExportDrivers copies.
        /// </summary>
        public const string DriverUpdateType = "Driver";

        static IWebProxy s_proxy;

        public IStatus GetProxy(ref IWebProxy proxy)
        {
            // With no proxy set, a WebProxy without an address connects directly.
            proxy = s_proxy ?? new WebProxy();
            return ControllerStatus.Ok();
        }

        public IStatus SetProxy(IWebProxy proxy)
        {
            s_proxy = proxy;
            return ControllerStatus.Ok();
        }

        #region Repository files

        public IStatus LoadRepository(string strPath, ref IRepository repository)
        {
            try
            {
                using (Stream stream = File.OpenRead(strPath))
                {
                    repository = Read(stream, Path.GetFullPath(strPath));
                }
                return ControllerStatus.Ok();
            }
            catch (Exception ex)
            {
                return ControllerStatus.Fail(string.Format("Cannot load the repository {0}: {1}", strPath, Reason(ex)));
            }
        }

        public IStatus LoadRemoteRepository(string strUrl, ref IRepository repository)
        {
            try
            {
                IWebProxy proxy = null;
                GetProxy(ref proxy);
                WebClient client = new WebClient { Proxy = proxy };
                using (Stream stream = new MemoryStream(client.DownloadData(strUrl)))
                {
                    repository = Read(stream, strUrl);
                }
                return ControllerStatus.Ok();
            }
            catch (Exception ex)
            {
                return ControllerStatus.Fail(string.Format("Cannot load the repository {0}: {1}", strUrl, Reason(ex)));
            }
        }

        static string Reason(Exception ex)
        {
            return ex.InnerException == null ? ex.Message : ex.Message + " " + ex.InnerException.Message;
        }

        static Repository Read(Stream stream, string strLocation)
        {
            Repository repository = (Repository)new XmlSerializer(typeof(Repository)).Deserialize(stream);
            repository.Location = strLocation;
            Uri baseUri = string.IsNullOrEmpty(repository.BaseLocation) ? new Uri(strLocation) : FolderUri(repository.BaseLocation);
            foreach (Component component in repository.Components)
            {
                Uri packageUri = new Uri(baseUri, component.RelativePath ?? component.FileName);
                component.PackagePath = packageUri.IsFile ? packageUri.LocalPath : packageUri.AbsoluteUri;
                component.Repository = repository;
            }
            foreach (Bundle bundle in repository.Bundles)
            {
                bundle.Repository = repository;
            }
            return repository;
        }

        static Uri FolderUri(string strFolder)
        {
            return new Uri(Path.GetFullPath(strFolder).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar);
        }

        public IStatus CreateEmptyRepository(ref IRepository repository, string strName)
        {
            repository = new Repository { Name = strName, Location = "" };
            return ControllerStatus.Ok();
        }

        /// <summary>
        /// Writes package paths relative to strBaseLocation, which is stored in the file, or to
        /// the file's own folder when strBaseLocation is empty.
        /// </summary>
        public IStatus SaveRepositoryXML(string strPath, string strBaseLocation, IRepository repository)
        {
            Repository repo = repository as Repository;
            if (repo == null)
            {
                return ControllerStatus.Fail("No repository to save");
            }
            try
            {
                string strFolder = string.IsNullOrEmpty(strBaseLocation) ? Path.GetDirectoryName(Path.GetFullPath(strPath)) : strBaseLocation;
                Uri baseUri = FolderUri(strFolder);
                repo.BaseLocation = string.IsNullOrEmpty(strBaseLocation) ? null : strBaseLocation;
                foreach (Component component in repo.Components)
                {
                    component.RelativePath = Uri.UnescapeDataString(baseUri.MakeRelativeUri(new Uri(component.PackagePath)).ToString());
                }
                using (Stream stream = File.Create(strPath))
                {
                    new XmlSerializer(typeof(Repository)).Serialize(stream, repo);
                }
                return ControllerStatus.Ok();
            }
            catch (Exception ex)
            {
                return ControllerStatus.Fail(string.Format("Cannot save the repository to {0}: {1}", strPath, Reason(ex)));
            }
        }

        #endregion

        #region Searches

        public IStatus CreateSearch(ref ISearch search)
        {
            search = new Search();
            return ControllerStatus.Ok();
        }

        /// <summary>
        /// The texts of a component that a criterion is matched with; null when the criterion
        /// does not narrow components.
        /// </summary>
        static List<string> Texts(eSearchCriteria criterion, Component component)
        {
            switch (criterion)
            {
                case eSearchCriteria.fileName:
                    return new List<string> { component.FileName };
                case eSearchCriteria.Version:
                    return new List<string> { component.Version };
                case eSearchCriteria.UpdateType:
                    return new List<string> { component.UpdateType };
                case eSearchCriteria.OperatingSystem:
                    return component.OperatingSystems.Select(os => os.Description).ToList();
                case eSearchCriteria.devices:
                    return component.Devices.Select(d => d.Name).Concat(component.Devices.SelectMany(d => d.PCIInfo)).ToList();
                case eSearchCriteria.SupportedPlatforms:
                    return Models(component.Platforms);
                default:
                    return null;
            }
        }

        /// <summary>
        /// A bundle is matched by its own name, version, OS type and platforms, and otherwise by
        /// the texts of its components.
        /// </summary>
        static List<string> Texts(eSearchCriteria criterion, Bundle bundle)
        {
            switch (criterion)
            {
                case eSearchCriteria.Name:
                    return new List<string> { bundle.Name };
                case eSearchCriteria.Version:
                    return new List<string> { bundle.Version };
                case eSearchCriteria.SupportedPlatforms:
                    return Models(bundle.Platforms);
                case eSearchCriteria.fileName:
                case eSearchCriteria.UpdateType:
                case eSearchCriteria.OperatingSystem:
                case eSearchCriteria.devices:
                    List<string> lstTexts = bundle.GetComponents().SelectMany(c => Texts(criterion, c)).ToList();
                    if (criterion == eSearchCriteria.OperatingSystem)
                    {
                        lstTexts.Add(bundle.OSType);
                    }
                    return lstTexts;
                default:
                    return null;
            }
        }

        /// <summary>
        /// The model names; an item with no platforms is generic and is not narrowed.
        /// </summary>
        static List<string> Models(List<Platform> lstPlatforms)
        {
            if (lstPlatforms.Count == 0)
            {
                return null;
            }
            return lstPlatforms.Select(p => p.ModelName).ToList();
        }

        /// <summary>
        /// Every criterion must be met; an empty text meets it. A text meets it when one of the
        /// item's texts contains it, any case; for the criteria that filters send as lists, any
        /// one of the comma-separated terms is enough.
        /// </summary>
        static bool Matches(ISearch search, Func<eSearchCriteria, List<string>> texts)
        {
            if (search == null)
            {
                return true;
            }
            foreach (KeyValuePair<eSearchCriteria, string> criterion in search.Criteria)
            {
                bool bList = criterion.Key != eSearchCriteria.Name && criterion.Key != eSearchCriteria.fileName
                    && criterion.Key != eSearchCriteria.Version;
                string[] arrTerms = (bList ? (criterion.Value ?? "").Split(',') : new string[] { criterion.Value ?? "" })
                    .Select(t => t.Trim()).Where(t => t != "").ToArray();
                List<string> lstTexts = texts(criterion.Key);
                if (arrTerms.Length == 0 || lstTexts == null)
                {
                    continue;
                }
                if (!arrTerms.Any(term => lstTexts.Any(text => text != null && text.IndexOf(term, StringComparison.OrdinalIgnoreCase) >= 0)))
                {
                    return false;
                }
            }
            return true;
        }

        static List<IBundle> Find(ISearch search, IEnumerable<IBundle> bundles)
        {
            return bundles.Where(b => Matches(search, criterion => Texts(criterion, (Bundle)b))).ToList();
        }

        static List<IComponent> Find(ISearch search, IEnumerable<IComponent> components)
        {
            return components.Where(c => Matches(search, criterion => Texts(criterion, (Component)c))).ToList();
        }

        static IEnumerable<Component> ComponentsOf(IEnumerable<IBundle> bundles)
        {
            return bundles.SelectMany(b => ((Bundle)b).GetComponents()).Distinct();
        }

        public IStatus SearchRepositoryForBundles(ISearch search, IRepository repository, ref List<IBundle> lstResults)
        {
            Repository repo = repository as Repository;
            if (repo == null)
            {
                return ControllerStatus.Fail("No repository to search");
            }
            lstResults = Find(search, repo.Bundles);
            return ControllerStatus.Ok();
        }

        public IStatus SearchRepositoryForComponents(ISearch search, IRepository repository, ref List<IComponent> lstResults)
        {
            Repository repo = repository as Repository;
            if (repo == null)
            {
                return ControllerStatus.Fail("No repository to search");
            }
            lstResults = Find(search, repo.Components);
            return ControllerStatus.Ok();
        }

        public IStatus SearchBundlesForBundles(ISearch search, List<IBundle> lstBundles, ref List<IBundle> lstResults)
        {
            if (lstBundles == null)
            {
                return ControllerStatus.Fail("No bundles to search");
            }
            lstResults = Find(search, lstBundles);
            return ControllerStatus.Ok();
        }

        public IStatus SearchBundlesForComponents(ISearch search, List<IBundle> lstBundles, ref List<IComponent> lstResults)
        {
            if (lstBundles == null)
            {
                return ControllerStatus.Fail("No bundles to search");
            }
            lstResults = Find(search, ComponentsOf(lstBundles));
            return ControllerStatus.Ok();
        }

        public IStatus SearchComponentsForComponents(ISearch search, List<IComponent> lstComponents, ref List<IComponent> lstResults)
        {
            if (lstComponents == null)
            {
                return ControllerStatus.Fail("No components to search");
            }
            lstResults = Find(search, lstComponents);
            return ControllerStatus.Ok();
        }

        /// <summary>
        /// Keeps the newest version of each group, in the order the groups first appear.
        /// </summary>
        static List<T> Latest<T>(List<T> lstItems, Func<T, string> key, Func<T, string> version)
        {
            return lstItems.GroupBy(key)
                .Select(g => g.Aggregate((a, b) => PDKVersioningUtilities.VersionStringCompareTo(version(b), version(a)) > 0 ? b : a))
                .ToList();
        }

        /// <summary>
        /// The newest version of each bundle name.
        /// </summary>
        public IStatus LatestVersions(List<IBundle> lstBundles, ref List<IBundle> lstResults)
        {
            if (lstBundles == null)
            {
                return ControllerStatus.Fail("No bundles given");
            }
            lstResults = Latest(lstBundles, b => b.Name, b => b.Version);
            return ControllerStatus.Ok();
        }

        /// <summary>
        /// The newest version of each package; the versions of one package share its description.
        /// </summary>
        public IStatus LatestVersions(List<IComponent> lstComponents, ref List<IComponent> lstResults)
        {
            if (lstComponents == null)
            {
                return ControllerStatus.Fail("No components given");
            }
            lstResults = Latest(lstComponents, c => c.Description, c => c.Version);
            return ControllerStatus.Ok();
        }

        #endregion

        #region Systems, operating systems and devices

        public IStatus GetSystemsForBundles(List<IBundle> lstBundles, ref List<IPlatform> lstPlatforms)
        {
            if (lstBundles == null)
            {
                return ControllerStatus.Fail("No bundles given");
            }
            lstPlatforms = lstBundles.SelectMany(b => ((Bundle)b).Platforms).Distinct().ToList<IPlatform>();
            return ControllerStatus.Ok();
        }

        public IStatus GetSystemsForComponents(List<IComponent> lstComponents, ref List<IPlatform> lstPlatforms)
        {
            if (lstComponents == null)
            {
                return ControllerStatus.Fail("No components given");
            }
            lstPlatforms = lstComponents.SelectMany(c => ((Component)c).Platforms).Distinct().ToList<IPlatform>();
            return ControllerStatus.Ok();
        }

        public IStatus GetOSesForBundles(List<IBundle> lstBundles, ref List<IOperatingSystem> lstOSes)
        {
            if (lstBundles == null)
            {
                return ControllerStatus.Fail("No bundles given");
            }
            lstOSes = ComponentsOf(lstBundles).SelectMany(c => c.OperatingSystems).Distinct().ToList<IOperatingSystem>();
            return ControllerStatus.Ok();
        }

        public IStatus GetOSesForComponents(List<IComponent> lstComponents, ref List<IOperatingSystem> lstOSes)
        {
            if (lstComponents == null)
            {
                return ControllerStatus.Fail("No components given");
            }
            lstOSes = lstComponents.SelectMany(c => ((Component)c).OperatingSystems).Distinct().ToList<IOperatingSystem>();
            return ControllerStatus.Ok();
        }

        public IStatus GetDevicesForComponents(List<IComponent> lstComponents, ref List<IDevice> lstDevices)
        {
            if (lstComponents == null)
            {
                return ControllerStatus.Fail("No components given");
            }
            lstDevices = lstComponents.SelectMany(c => ((Component)c).Devices).Distinct().ToList<IDevice>();
            return ControllerStatus.Ok();
        }

        #endregion

        #region Repositories of bundles and components

        public IStatus GetRepositoryForBundle(IBundle bundle, ref IRepository repository)
        {
            Bundle b = bundle as Bundle;
            if (b == null || b.Repository == null)
            {
                return ControllerStatus.Fail("The bundle is in no repository");
            }
            repository = b.Repository;
            return ControllerStatus.Ok();
        }

        public IStatus GetRepositoryForComponent(IComponent component, ref IRepository repository)
        {
            Component c = component as Component;
            if (c == null || c.Repository == null)
            {
                return ControllerStatus.Fail("The component is in no repository");
            }
            repository = c.Repository;
            return ControllerStatus.Ok();
        }

        /// <summary>
        /// The bundles that hold any of the components.
        /// </summary>
        public IStatus GetBundlesForComponents(List<IComponent> lstComponents, ref List<IBundle> lstBundles)
        {
            if (lstComponents == null)
            {
                return ControllerStatus.Fail("No components given");
            }
            lstBundles = lstComponents.Cast<Component>().Where(c => c.Repository != null)
                .SelectMany(c => c.Repository.Bundles.Where(b => b.Packages.Contains(c.FileName)))
                .Distinct().ToList<IBundle>();
            return ControllerStatus.Ok();
        }

        #endregion

        #region Adding and removing

        /// <summary>
        /// Puts a copy of the component into the repository, in place of one with the same file
        /// name.
        /// </summary>
        static void AddComponentCopy(Repository repository, Component component)
        {
            if (component.Repository == repository)
            {
                return;
            }
            int iIndex = repository.Components.FindIndex(c => c.FileName == component.FileName);
            if (iIndex >= 0)
            {
                repository.Components[iIndex] = component.Copy(repository);
            }
            else
            {
                repository.Components.Add(component.Copy(repository));
            }
        }

        /// <summary>
        /// Copies the bundles and their components into the repository; a bundle gets the ID
        /// that newID gives it, and replaces one of that ID.
        /// </summary>
        static IStatus CopyBundles(List<IBundle> lstBundles, IRepository repository, Func<Bundle, string> newID)
        {
            Repository repo = repository as Repository;
            if (repo == null || lstBundles == null)
            {
                return ControllerStatus.Fail("No repository or no bundles given");
            }
            foreach (Bundle bundle in lstBundles.Cast<Bundle>().ToList())
            {
                foreach (Component component in bundle.GetComponents())
                {
                    AddComponentCopy(repo, component);
                }
                Bundle copy = bundle.Copy(repo, newID(bundle));
                repo.Bundles.RemoveAll(b => b.ID == copy.ID);
                repo.Bundles.Add(copy);
            }
            return ControllerStatus.Ok();
        }

        public IStatus AddBundlesToRepository(List<IBundle> lstBundles, IRepository repository)
        {
            return CopyBundles(lstBundles, repository, b => b.ID);
        }

        public IStatus CloneBundlesInRepository(List<IBundle> lstBundles, IRepository repository)
        {
            return CopyBundles(lstBundles, repository, b => Guid.NewGuid().ToString());
        }

        public IStatus AddComponentsToRepository(List<IComponent> lstComponents, IRepository repository)
        {
            Repository repo = repository as Repository;
            if (repo == null || lstComponents == null)
            {
                return ControllerStatus.Fail("No repository or no components given");
            }
            foreach (Component component in lstComponents.Cast<Component>().ToList())
            {
                AddComponentCopy(repo, component);
            }
            return ControllerStatus.Ok();
        }

        static IStatus AddNewBundle(IRepository repository, ref IBundle bundle, string strOSType)
        {
            Repository repo = repository as Repository;
            if (repo == null)
            {
                return ControllerStatus.Fail("No repository given");
            }
            Bundle newBundle = new Bundle
            {
                ID = Guid.NewGuid().ToString(),
                Name = "",
                Version = "",
                Description = "",
                Date = DateTime.Now.ToString("yyyy-MM-dd"),
                OSType = strOSType,
                Repository = repo
            };
            repo.Bundles.Add(newBundle);
            bundle = newBundle;
            return ControllerStatus.Ok();
        }

        public IStatus AddNewWindowsBundle(IRepository repository, ref IBundle bundle)
        {
            return AddNewBundle(repository, ref bundle, PDKBundles.WindowsBundle);
        }

        public IStatus AddNewLinuxBundle(IRepository repository, ref IBundle bundle)
        {
            return AddNewBundle(repository, ref bundle, PDKBundles.LinuxBundle);
        }

        /// <summary>
        /// Adds a component for an existing package file, in place of one with the same file name.
        /// </summary>
        public IStatus ImportComponent(string strFileName, ref IRepository repository)
        {
            Repository repo = repository as Repository;
            if (repo == null)
            {
                return ControllerStatus.Fail("No repository given");
            }
            if (!File.Exists(strFileName))
            {
                return ControllerStatus.Fail("The package file " + strFileName + " does not exist");
            }
            Component component = new Component
            {
                FileName = Path.GetFileName(strFileName),
                PackagePath = Path.GetFullPath(strFileName),
                Date = File.GetLastWriteTime(strFileName).ToString("yyyy-MM-dd")
            };
            AddComponentCopy(repo, component);
            return ControllerStatus.Ok();
        }

        public IStatus RemoveBundleFromRepository(IBundle bundle, IRepository repository)
        {
            Repository repo = repository as Repository;
            if (repo == null || !repo.Bundles.Remove(bundle as Bundle))
            {
                return ControllerStatus.Fail("The bundle is not in the repository");
            }
            return ControllerStatus.Ok();
        }

        /// <summary>
        /// Removes the component from the repository and from its bundles there.
        /// </summary>
        public IStatus RemoveComponentFromRepository(IComponent component, IRepository repository)
        {
            Repository repo = repository as Repository;
            if (repo == null || !repo.Components.Remove(component as Component))
            {
                return ControllerStatus.Fail("The component is not in the repository");
            }
            foreach (Bundle bundle in repo.Bundles)
            {
                bundle.Packages.Remove(component.FileName);
            }
            return ControllerStatus.Ok();
        }

        public IStatus UpdateBundleID(string strBundleID, ref IBundle bundle)
        {
            Bundle b = bundle as Bundle;
            if (b == null || string.IsNullOrEmpty(strBundleID))
            {
                return ControllerStatus.Fail("No bundle or no ID given");
            }
            b.ID = strBundleID;
            return ControllerStatus.Ok();
        }

        #endregion

        #region Bundle contents

        /// <summary>
        /// A Windows (*.exe) package goes into no Linux bundle and a Linux one into no Windows
        /// bundle, and a package already in the bundle is reported. Returns the components that
        /// pass.
        /// </summary>
        static List<Component> Validate(List<IComponent> lstComponents, Bundle bundle, BundleValidation validation)
        {
            List<Component> lstPassed = new List<Component>();
            bool bWindowsBundle = string.Equals(bundle.OSType, PDKBundles.WindowsBundle, StringComparison.OrdinalIgnoreCase);
            foreach (Component component in lstComponents.Cast<Component>())
            {
                bool bWindowsPackage = component.FileName.EndsWith(PDKComponents.EnterpriseWindows, StringComparison.OrdinalIgnoreCase);
                if (bWindowsPackage != bWindowsBundle)
                {
                    validation.ValidationResults.Add(string.Format("{0} is a {1} package and cannot go into the {2} bundle {3}",
                        component.FileName, bWindowsPackage ? PDKBundles.WindowsBundle : PDKBundles.LinuxBundle, bundle.OSType, bundle.Name));
                }
                else if (bundle.Packages.Contains(component.FileName))
                {
                    validation.ValidationResults.Add(string.Format("{0} is already in the bundle {1}", component.FileName, bundle.Name));
                }
                else
                {
                    lstPassed.Add(component);
                }
            }
            return lstPassed;
        }

        public IStatus ValidateComponentsAsBundle(List<IComponent> lstComponents, IBundle bundle, ref IBundleValidation validation)
        {
            Bundle b = bundle as Bundle;
            if (b == null || lstComponents == null)
            {
                return ControllerStatus.Fail("No bundle or no components given");
            }
            BundleValidation result = new BundleValidation();
            Validate(lstComponents, b, result);
            validation = result;
            return ControllerStatus.Ok();
        }

        /// <summary>
        /// Adds the components that pass the validation, copying into the bundle's repository
        /// those it does not hold; fails when none passes.
        /// </summary>
        public IStatus CopyComponentsToBundle(List<IComponent> lstComponents, IBundle bundle, ref IBundleValidation validation)
        {
            Bundle b = bundle as Bundle;
            if (b == null || b.Repository == null || lstComponents == null)
            {
                return ControllerStatus.Fail("No bundle in a repository or no components given");
            }
            BundleValidation result = new BundleValidation();
            List<Component> lstPassed = Validate(lstComponents, b, result);
            validation = result;
            foreach (Component component in lstPassed)
            {
                AddComponentCopy(b.Repository, component);
                b.Packages.Add(component.FileName);
            }
            if (lstPassed.Count == 0)
            {
                return ControllerStatus.Fail("No package could be added to the bundle " + b.Name);
            }
            return ControllerStatus.Ok();
        }

        public IStatus RemoveComponentFromBundle(IComponent component, IBundle bundle)
        {
            Bundle b = bundle as Bundle;
            if (b == null || component == null)
            {
                return ControllerStatus.Fail("No bundle or no component given");
            }
            b.Packages.Remove(component.FileName);
            return ControllerStatus.Ok();
        }

        #endregion

        #region Inventory collectors and drivers

        /// <summary>
        /// A repository without collectors gives no list.
        /// </summary>
        public IStatus GetInventoryCollectorData(IRepository repository, ref List<IInventoryComponent> lstCollectors)
        {
            Repository repo = repository as Repository;
            if (repo == null)
            {
                return ControllerStatus.Fail("No repository given");
            }
            lstCollectors = repo.InventoryCollectors.Count > 0 ? repo.InventoryCollectors.ToList<IInventoryComponent>() : null;
            return ControllerStatus.Ok();
        }

        /// <summary>
        /// Puts a copy of each collector in place of the one of the same OS code, or adds it.
        /// </summary>
        public IStatus UpdateInventoryCollectors(IRepository repository, List<IInventoryComponent> lstCollectors)
        {
            Repository repo = repository as Repository;
            if (repo == null || lstCollectors == null)
            {
                return ControllerStatus.Fail("No repository or no collectors given");
            }
            foreach (IInventoryComponent collector in lstCollectors)
            {
                repo.InventoryCollectors.RemoveAll(c => c.OSCode == collector.OSCode);
                repo.InventoryCollectors.Add(new InventoryComponent { OSCode = collector.OSCode, VendorVersion = collector.VendorVersion });
            }
            return ControllerStatus.Ok();
        }

        /// <summary>
        /// Copies the package files of the bundles' driver components into the folder; a
        /// component whose file cannot be copied is left out of lstExported.
        /// </summary>
        public IStatus ExportDrivers(string strFolder, List<IBundle> lstBundles, ref List<IComponent> lstExported)
        {
            if (lstBundles == null)
            {
                return ControllerStatus.Fail("No bundles given");
            }
            lstExported = new List<IComponent>();
            try
            {
                Directory.CreateDirectory(strFolder);
            }
            catch (Exception ex)
            {
                return ControllerStatus.Fail("Cannot create the folder " + strFolder + ": " + ex.Message);
            }
            foreach (Component component in ComponentsOf(lstBundles))
            {
                if (!string.Equals(component.UpdateType, DriverUpdateType, StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }
                try
                {
                    File.Copy(component.PackagePath, Path.Combine(strFolder, component.FileName), true);
                    lstExported.Add(component);
                }
                catch (Exception ex)
                {
                    global::Utilities.Logger.WriteLine(ex.Message);
                }
            }
            return ControllerStatus.Ok();
        }

        #endregion
    }
}
