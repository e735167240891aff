using Interfaces.Applications.Objects;
using System.Collections.Generic;

namespace RepositoryManager.Utilities
{
    /// <summary>
    /// The class that stores the recently opened repositories
    /// </summary>
    public static class RecentRepositories
    {
        /// <summary>
        /// The dictionary object that has startup repositories info   
        /// </summary>
        static Dictionary<string, string> m_hashRecentRepos;

        /// <summary>
        /// Constructor
        /// </summary>
        static RecentRepositories()
        {
            // Maps repository name to location; Load replaces this dictionary entirely.
            m_hashRecentRepos = new Dictionary<string, string>();
        }

        /// <summary>
        /// Add the repository to the recent list
        /// </summary>
        /// <param name="repository">The repository information</param>
        public static void AddRepository(IRepository repository)
        {
            string strName = Utility.GetRepositoryName(repository);
            if (!m_hashRecentRepos.ContainsKey(strName))
            {
                // A new entry is added only when it has a location; an existing entry is
                // overwritten even with a null or empty location.
                if (!string.IsNullOrEmpty(repository.Location))
                {
                    m_hashRecentRepos.Add(strName, repository.Location);
                }
            }
            else
            {
                // Existing names keep their key and only have the location replaced.
                SetRepositoryLocation(strName, repository.Location);
            }
        }

        /// <summary>
        /// Sets the repository location for the specified repository
        /// </summary>
        /// <param name="strName">repository name</param>
        /// <param name="strLocation">repository location</param>
        public static void SetRepositoryLocation(string strName, string strLocation)
        {
            if (m_hashRecentRepos.ContainsKey(strName))
            {
                m_hashRecentRepos[strName] = strLocation;
            }
        }

        /// <summary>
        /// Removes a repository from the recently added list
        /// </summary>
        /// <param name="repository">repository that needs to be removed</param>
        public static void RemoveRepository(IRepository repository)
        {
            string strName = Utility.GetRepositoryName(repository);
            m_hashRecentRepos.Remove(strName);
        }

        /// <summary>
        /// Removes a repository from the recently added list
        /// </summary>
        /// <param name="strName">repository name that needs to be removed</param>
        public static void RemoveRepository(string strName)
        {
            m_hashRecentRepos.Remove(strName);
        }

        /// <summary>
        /// Loads the recently added repositories list
        /// </summary>        
        public static void Load()
        {
            // Reading and writing straight back rewrites the stored list in the form
            // SetRecentRepositories produces.
            m_hashRecentRepos = Utility.GetRecentRepositories();
            // Also set it back to the local xml element
            Utility.SetRecentRepositories(m_hashRecentRepos);
        }
 
        /// <summary>
        /// Saves the recently added repositories list
        /// </summary>        
        public static void Save()
        {
            // Saves the whole dictionary, so removals take effect only after the next Save.
            Utility.SetRecentRepositories(m_hashRecentRepos);
        }

        /// <summary>
        /// Gets the list of recently added repositories        
        /// </summary>
        public static Dictionary<string, string> Repositories
        {
            get
            {
                return m_hashRecentRepos;
            }
        }
    }
}
