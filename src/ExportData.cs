using System.Collections.Generic;
using Interfaces.Applications.Objects;

namespace RepositoryManager.Utilities
{
    /// <summary>
    /// Object with Export Data
    /// </summary>
    public  class ExportData
    {
        /// <summary>
        /// Export With Driver Pack
        /// </summary>
        public  bool ExportDriverPack;
        /// <summary>
        /// Export to ISO
        /// </summary>
        public  bool ExportToISO;
        /// <summary>
        /// Export to New Repository
        /// </summary>
        public  bool ExportToNew;
                /// <summary>
        /// Export to New Bundle
        /// </summary>
        public bool ExportToNewBundle;
                 /// <summary>
        /// Export to Existing Bundle
        /// </summary>
        public  bool ExportToExistingBundle;
        /// <summary>
        /// Export to Lightweight DVD format
        /// </summary>
        public  bool ExportLightWeightDeploy;
        /// <summary>
        /// Export options for ISO creation
        /// </summary>
        public  bool ExportToSUUISO;
        /// <summary>
        /// Export options for Directory creation
        /// </summary>
        public  bool ExportToSUUDirectory;
        /// <summary>
        /// Export folder 
        /// </summary>
        public  string OutPutFolder;


        /// <summary>
        /// List of Selected Repositories to export to 
        /// </summary>
        public List<IRepository> SelectedRepositories = new List<IRepository>(); 
        
        /// <summary>
        /// List of Selected Bundles to export 
        /// </summary>
        public List<IBundle> SelectedBundles = new List<IBundle>();
        
        /// <summary>
        /// List of Selected Components to export 
        /// </summary>
        public List<IComponent> SelectedComponents = new List<IComponent>();

        /// <summary>
        /// List of Operating Systems
        /// </summary>
        public List<IOperatingSystem> lstOperatingSystems = new List<IOperatingSystem>();

        /// <summary>
        /// List of Platforms
        /// </summary>
        public List<IPlatform> lstPlatforms = new List<IPlatform>();

        /// <summary>
        /// Repository to export to
        /// </summary>
        public IRepository Repository;

        /// <summary>
        /// New Repository Name to export to
        /// </summary>
        public string strNewRepositoryName = "";

        /// <summary>
        /// New Repository Description
        /// </summary>
        public string strNewRepositoryDescription = "";

        /// <summary>
        /// Bundle Name to export to
        /// </summary>
        public string strBundleName = Utility.GetNewBundleName();

        /// <summary>
        /// Bundle Version to export to
        /// </summary>
        public string strBundleVersion = "1.0";

        /// <summary>
        /// Object with New Repository Settings
        /// </summary>
        public IRepository NewRepository;

         /// <summary>
        /// Append or Replace Script for a bundle
        /// </summary>
        bool bDoReplaceScript;

        /// <summary>
        /// Append or Replace Script for a bundle
        /// </summary>
        bool bDoAppendScript = false;

        /// <summary>
        /// Append or Replace Script for a bundle
        /// </summary>
        public bool ReplaceScript
        {
            // Nothing here stops ReplaceScript and AppendScript from both being true; callers
            // decide which wins.
            get { return bDoReplaceScript; }
            set { bDoReplaceScript = value; }
        }

         /// <summary>
        /// Append or Replace Script for a bundle
        /// </summary>
        public bool AppendScript
        {
            get { return bDoAppendScript; }
            set { bDoAppendScript = value; }
        }

        /// <summary>
        /// Custom script for the bundle
        /// </summary>
        string strCustomBundleScript = string.Empty;

        /// <summary>
        /// The custom bundle script
        /// </summary>
        public string CustomBundleScript
        {
            // Starts as string.Empty, not null.
            get { return strCustomBundleScript; }
            set { strCustomBundleScript = value; }
        }

        /// <summary>
        /// Flag to check whether Create/Modify Repository do we have to export to an existing Repository?
        /// </summary>
        public bool ExportToRepository = true;       

        /// <summary>
        /// Flag to check whether Create/Modify Repository do we have to export to a NEW/NON-existing Repository?
        /// </summary>
        public bool ExportToExisting = true;
        
        
       /// <summary>
       /// Flag to check if this is Windows
       /// </summary>
        public bool WindowsOS = true;

        /// <summary>
        /// List of all repositories to export to
        /// </summary>
        public List<IRepository> ExistingRepositories = new List<IRepository>();

        /// <summary>
        /// Boolean flag that will be set when a export object is created
        /// Once the export operation has happened, the flag is set to false indicating that
        /// this extract data cannot be reused.
        /// This was added to avoid double exports because of Modify Repository dialog box
        /// </summary>
        public bool DirtyFlag = true;
    }
}
