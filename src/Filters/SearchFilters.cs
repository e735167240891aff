using System.Collections.Generic;

namespace RepositoryManager.Utilities.Filters
{
    /// <summary>
    /// A set of search filters, applied one after another in the order they were added.
    /// </summary>
    public class SearchFilters
    {
        private List<SearchFilterBase> m_lstFilters = new List<SearchFilterBase>();

        /// <summary>
        /// Gets the filters in the order added
        /// </summary>
        public List<SearchFilterBase> Filters
        {
            get { return m_lstFilters; }
        }

        /// <summary>
        /// Adds a filter after the ones already in the set
        /// </summary>
        public void AddFilter(SearchFilterBase filter)
        {
            m_lstFilters.Add(filter);
        }
    }
}
