using Interfaces.Applications;

namespace RepositoryManager.Utilities.Filters
{
    /// <summary>
    /// The base of every search filter: the criterion it searches by, and its text, which
    /// ToString gives and which the searches put into the criterion.
    /// </summary>
    public abstract class SearchFilterBase
    {
        private eSearchCriteria m_searchCriteria;

        protected SearchFilterBase(eSearchCriteria searchCriteria)
        {
            m_searchCriteria = searchCriteria;
        }

        /// <summary>
        /// Gets the criterion this filter searches by
        /// </summary>
        public eSearchCriteria SearchCriteria
        {
            get { return m_searchCriteria; }
        }

        /// <summary>
        /// Gets the criterion text of this filter
        /// </summary>
        public abstract override string ToString();

        /// <summary>
        /// Joins the chosen texts with commas, skipping the empty ones.
        /// </summary>
        protected static string Join(params string[] arrTexts)
        {
            return string.Join(",", System.Array.FindAll(arrTexts, s => !string.IsNullOrEmpty(s)));
        }
    }
}
