using System;
using Interfaces.Applications.Objects;
using System.Collections.Generic;

namespace RepositoryManager.Utilities
{
    /// <summary>
    /// Class that stores the names of the repositories that must be refreshed
    /// </summary>
    public static class RepositoriesToRefresh
    {
       

        /// <summary>
        /// The Repositories List    
        /// </summary>
        static List<string> m_lstChangedRepositories;
        /// <summary>
        /// Constructor
        /// </summary>
        static RepositoriesToRefresh()
        {
            // Holds names, not repository objects, so matching depends on GetRepositoryName
            // returning the same name each time.
            m_lstChangedRepositories = new List<string>();
        }

        /// <summary>
        /// Adds a repository to the list of repositories to refresh
        /// </summary>
        /// <param name="repository">the repository that needs to be added</param>
        public static void AddRepository(IRepository repository)
        {
            string strName = Utility.GetRepositoryName(repository);
            // The Contains check keeps each name at most once, which lets a single Remove clear
            // it.
            if (!m_lstChangedRepositories.Contains(strName))
            {
                m_lstChangedRepositories.Add(strName);
            }
        }

      

        /// <summary>
        /// Removes the specified repository from the list of repositories to refresh
        /// </summary>
        /// <param name="repository">Repository</param>        
        public static void RemoveRepository(IRepository repository)
        {
            string strName = Utility.GetRepositoryName(repository);
            m_lstChangedRepositories.Remove(strName);
        }

        /// <summary>
        /// Removes the repository with the specified name from the list of repositories to refresh
        /// </summary>
        /// <param name="strName">Repository name</param>        
        public static void RemoveRepository(string strName)
        {
            m_lstChangedRepositories.Remove(strName);
        }

        /// <summary>
        /// Returns true, if the specified repository must be refreshed
        /// </summary>
        /// <param name="repository">Repository</param>        
        /// <returns>False, if not found</returns>
        public static bool DoRefresh(IRepository repository)
        {
            string strName = Utility.GetRepositoryName(repository);
            // Checking does not clear the entry; callers must call RemoveRepository once
            // refreshed.
            return m_lstChangedRepositories.Contains(strName);           
        }

        /// <summary>
        /// Returns true, if the specified repository must be refreshed
        /// </summary>
        /// <param name="strName">Repository name</param>        
        /// <returns>False, if not found</returns>
        public static bool DoRefresh(string strName)
        {            
            return m_lstChangedRepositories.Contains(strName);
        }     
    }
}
