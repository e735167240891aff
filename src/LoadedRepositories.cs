using Interfaces.Applications.Objects;
using System.Collections.Generic;

namespace RepositoryManager.Utilities
{
    /// <summary>
    /// Class that stores the Loaded Repositories information
    /// </summary>
    public static class LoadedRepositories
    {
       

        /// <summary>
        /// The loaded repositories information    
        /// </summary>
        static Dictionary<string, IRepository> m_hashRepositories;

        /// <summary>
        /// The repository that is currently selected from the list of loaded repositories
        /// </summary>
        static IRepository m_selectedRepository;

        /// <summary>
        /// Event raised when a new repository has been added to the list
        /// </summary>
        public static event RepositoryAddedDelegate RepositoryAdded;

        /// <summary>
        /// Event raised when the selected repository needs to be saved to the local xml file
        /// </summary>
        public static event SaveSelectedRepositoryDelegate SaveSelectedRepository;

        /// <summary>
        /// Constructor
        /// </summary>
        static LoadedRepositories()
        {
            // Keys are repository names compared case-sensitively with the default string
            // comparer.
            m_hashRepositories = new Dictionary<string, IRepository>();
        }

        /// <summary>
        /// Adds a new repository to the loaded repositories
        /// </summary>
        /// <param name="repository">the new repository that needs to be added</param>
        /// <param name="bSelected">True, if repository needs to be selected by default, false otherwise</param>
        /// <returns>False, if repository already exists in the list</returns>
        public static bool AddRepository(IRepository repository, bool bSelected)
        {
            // The key is the name that Utility.GetRepositoryName derives, which may differ from
            // repository.Name.
            string strName = Utility.GetRepositoryName(repository);
            return AddRepository(strName, repository, bSelected);
        }

        /// <summary>
        /// Adds a new repository to the loaded repositories
        /// </summary>
        /// <param name="strRepositoryName">Name of the repository that needs to be added</param>
        /// <param name="repository">the new repository that needs to be added</param>
        /// <param name="bSelected">True, if repository needs to be selected by default, false otherwise</param>
        /// <returns>False, if repository already exists in the list</returns>
        public static bool AddRepository(string strRepositoryName, IRepository repository, bool bSelected)
        {
            // An existing name leaves the stored repository, the selection and the recent list
            // untouched and raises no event.
            if (!m_hashRepositories.ContainsKey(strRepositoryName))
            {
                if (bSelected)
                {
                    // The selection is set before the add and before RepositoryAdded fires, so
                    // handlers already see the new selection.
                    m_selectedRepository = repository;
                }
                // Every successful add also writes the recent list to storage through
                // RecentRepositories.Save.
                m_hashRepositories.Add(strRepositoryName, repository);

                // Add this repository to the recent list
                RecentRepositories.AddRepository(repository);
                RecentRepositories.Save();

                if (RepositoryAdded != null)
                {
                    RepositoryAdded(strRepositoryName, repository, bSelected);
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Adds a new repository to the loaded repositories
        /// </summary>
        /// <param name="repository">the new repository that needs to be added</param>       
        /// <returns>None</returns>
        public static void AddNewRepository(IRepository repository)
        {
            // A null repository is ignored silently; a non-null one is always added as selected.
            if (repository != null)
            {
                AddRepository(repository, true);
            }
        }

        /// <summary>
        /// Gets the repository with this name from the loaded repositories list
        /// </summary>
        /// <param name="strRepositoryName">Repository name</param>        
        /// <returns>Null, if not found or the repository</returns>
        public static IRepository GetRepository(string strRepositoryName)
        {
            // A null name throws from ContainsKey rather than returning null.
            if (m_hashRepositories.ContainsKey(strRepositoryName))
            {
                return m_hashRepositories[strRepositoryName];
            }
            return null;
        }

        /// <summary>
        /// Removes the repository with the specified name from the loaded repositories list
        /// </summary>
        /// <param name="strRepositoryName">Repository name</param>        
        /// <returns>False, if not found</returns>
        public static bool RemoveRepository(string strRepositoryName)
        {
            // The selected repository and the recent list are left unchanged, so
            // SelectedRepository can still refer to a removed entry.
            return m_hashRepositories.Remove(strRepositoryName);
        }

        /// <summary>
        /// Returns the list of loaded repositories
        /// </summary>
        /// <returns>List of loaded repositories</returns>
        public static List<IRepository> GetLoadedRepositoriesList()
        {
            // A fresh copy, so callers may modify it without affecting the loaded set.
            List<IRepository> lstRepositories = new List<IRepository>();
            foreach (IRepository repo in m_hashRepositories.Values)
            {
                lstRepositories.Add(repo);
            }
            return lstRepositories;
        }

        /// <summary>
        /// Gets the list of currently loaded repositories
        /// </summary>
        public static Dictionary<string, IRepository> Repositories
        {
            get
            {
                // Returns the live dictionary; changes made through it skip the recent list and
                // RepositoryAdded.
                return m_hashRepositories;
            }
        }

        /// <summary>
        /// Gets or sets the currently selected repository.        
        /// </summary>
        public static IRepository SelectedRepository
        {
            get
            {
                return m_selectedRepository;
            }
            set
            {
                m_selectedRepository = value;
            }
        }

        /// <summary>
        /// Method to check if a repository by name/location  has been loaded already.
        /// A repository with the same name is considered loaded; if no name is given,
        /// a repository with the same location is considered loaded.
        /// </summary>
        /// <param name="strRepositoryName">Repository name</param>        
        /// <param name="strRepositoryLocation">Repository location</param>        
        /// <param name="repository">Set to the repository object if repository is loaded</param>
        /// <returns>True, if already loaded. False otherwise.</returns>
        public static bool IsLoaded(string strRepositoryName, string strRepositoryLocation, ref IRepository repository)
        {
            repository = null;
            if (strRepositoryName != null && m_hashRepositories.ContainsKey(strRepositoryName))
            {
                repository = m_hashRepositories[strRepositoryName];
                return true;
            }
            else
            {
                // The location search runs only when no name was given; a non-empty name that is
                // not loaded returns false even if its location matches.
                if (string.IsNullOrEmpty(strRepositoryName))
                {
                    foreach (KeyValuePair<string, IRepository> rep_pair in m_hashRepositories)
                    {
                        // Exact, case-sensitive string match; the first match in enumeration order
                        // wins.
                        if (rep_pair.Value.Location == strRepositoryLocation)
                        {
                            repository = rep_pair.Value;
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Gets the name of the selected repository
        /// </summary>
        public static string SelectedRepositoryName
        {
            get
            {
                return Utility.GetRepositoryName(m_selectedRepository);
            }
        }

        /// <summary>
        /// Raises the SaveSelectedRepository event method
        /// </summary>        
        public static bool SaveSelected()
        {
            // Stays false when there is no subscriber; handlers report changes through the ref
            // argument.
            bool bChanged = false;
            if (SaveSelectedRepository != null)
            {
                SaveSelectedRepository(ref bChanged);
            }
            return bChanged;
        }

        /// <summary>
        /// The Selected repository index from the dropdown list       
        /// </summary>        
        static int m_selectedIndex = -1;
        /// <summary>
        /// The Selected repository index from the dropdown list       
        /// </summary>
        public static int SelectedIndex
        {
            // -1 means no entry is selected in the dropdown.
            get { return m_selectedIndex; }
            set { m_selectedIndex = value; }
        }
    }
}
