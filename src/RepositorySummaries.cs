using System.Collections.Generic;
using Interfaces.Applications.Objects;

namespace RepositoryManager.Utilities
{
    /// <summary>
    /// Shared table of repository summaries keyed by repository name; the dictionary is not
    /// synchronized, so callers must serialize access across threads.
    /// </summary>
    public static class RepositorySummaries
    {
        public static event RefreshRepositoryInfoDelegate RefreshRepositorySummary;

        static  Dictionary<string, RepositoryInformation> m_hashRepositorySummaries;

        /// <summary>
        /// Static constructor
        /// </summary>
        static RepositorySummaries()
        {
            m_hashRepositorySummaries = new Dictionary<string, RepositoryInformation>();
        }

        /// <summary>
        /// Add to or replace a value to our collection of summaries
        /// </summary>
        /// <param name="strRepositoryName">Key into our dictionary of repository summaries</param>
        /// <param name="Info">Meta data for this repository</param>
        public static void AddSummary(string strRepositoryName, RepositoryInformation info)
        {
            // Adds a new key or overwrites an existing one; a null name makes the dictionary
            // throw.
            if(!m_hashRepositorySummaries.ContainsKey(strRepositoryName)){
                m_hashRepositorySummaries.Add(strRepositoryName, info);
            }else{
                m_hashRepositorySummaries[strRepositoryName] = info;
            } // if we already have a summary, replace it
        }

        public static RepositoryInformation GetSummary(string strRepositoryName)
        {
            if(m_hashRepositorySummaries.ContainsKey(strRepositoryName)){
                return m_hashRepositorySummaries[strRepositoryName];
            }else{
                // Null means no summary is stored for this name.
                return null;
            }
        }

        public static RepositoryInformation GetSummary(IRepository repository)
        {
            string strRepositoryName = Utility.GetRepositoryName(repository);
            return GetSummary(strRepositoryName);
        }

        /// <summary>
        /// The summary associated with the selected repository
        /// </summary>
        public static RepositoryInformation SelectedRepositorySummary
        {
            // Unlike GetSummary, this indexer throws KeyNotFoundException when the selected
            // repository has no summary yet.
            get {return m_hashRepositorySummaries[LoadedRepositories.SelectedRepositoryName];}
        } // SelectedRepositorySummary()

        /// <summary>
        /// All of the summaries
        /// </summary>
        public static Dictionary<string, RepositoryInformation> Summaries
        {
            // Returns the live dictionary, not a copy, so callers can change the table directly.
            get {return m_hashRepositorySummaries;}
        }

        /// <summary>
        /// Do you have a summary?
        /// </summary>
        /// <param name="strRepositoryName">Name of the repository of our interests</param>
        /// <returns></returns>
        public static bool FindSummary(string strRepositoryName)
        {
            return m_hashRepositorySummaries.ContainsKey(strRepositoryName);
        }

        /// <summary>
        /// Force a refresh of the repository summary
        /// </summary>
        public static void RefreshSummary(IRepository repository)
        {
            // get repository information
            RepositoryInformation info = new RepositoryInformation();
            string strRepositoryName = Utility.GetRepositoryName(repository);
            // Passed by reference to RefreshRepositoryInfo; its value afterwards is not used here.
            string strError = "";
            // Only a successful re-read replaces the stored summary; on failure the previous
            // summary, if any, stays in the table.
            if(info.RefreshRepositoryInfo(repository, ref strError)){
                AddSummary(strRepositoryName, info);
            }

            // The event is raised whether or not the re-read succeeded, so handlers cannot assume
            // the summary changed.
            if(RefreshRepositorySummary!= null){
                RefreshRepositorySummary(repository);
            }

        } // RefreshSummary()
    }
}
