using System;
using System.Collections.Generic;
using Interfaces.Applications.Objects;

namespace RepositoryManager.Utilities
{
    /// <summary>
    /// Import Data object
    /// </summary>
    public class ImportData
    {

        /// <summary>
        /// Import Data attributes
        /// </summary>
        public string RepositorySource = Utility.RemoteRepositoryPath;
        /// <summary>
        /// Most flags here default to true, so a new object means "everything selected" until the
        /// dialog clears them.
        /// </summary>
        public bool AllSystemModels = true;
        public bool WindowsOS = true;
        public bool RackFormFactor = true;
        public bool TowerFormFactor = true;
        public bool BladeChassisFormFactor = true;
        public bool Optiplex = true;
        public bool Latitude = true;
        public bool Precision = true;
        public bool AdditionalComponents = true;
        public bool CreateEmpty = true;
        public bool ImportBundles = true;

        /// <summary>
        /// The lists start empty rather than null, so callers can add or enumerate without a null
        /// check.
        /// </summary>
        public List<IPlatform> SelectedSystemModels = new List<IPlatform>();
        public List<string> SelectedOperatingSystems = new List<string>();
        public List<IBundle> SelectedBundles = new List<IBundle>();
        public List<IBundle> Bundles = new List<IBundle>();

        /// <summary>
        /// These fields stay null or false until set by the caller.
        /// </summary>
        public string Name;
        public string Description;
        public string Location;
        public bool FtpTorritixCom;
        public bool LocalRepository;
        public bool RecentRepository;
        public bool LinuxOS;
        public bool BothOS;
        public bool MostRecentBundles;
        public bool LoadExisting;
        public bool ExportComponents;
        public bool ExportBundles;
        public IRepository Repository;
        public IRepository NewRepository;
        public IRepository SelectedRepository;


        /// <summary>
        /// Boolean flag that will be set when a import object is created
        /// Once the import operation has happened, the flag is set to false indicating that
        /// this extract data cannot be reused.
        /// </summary>
        public bool DirtyFlag = true;
    }
}
