using System.Collections.Generic;
using Interfaces.Applications;

namespace RepositoryManager.Utilities.Filters
{
    /// <summary>
    /// Items for all systems, or for the chosen system models.
    /// </summary>
    public class SupportedPlatforms : SearchFilterBase
    {
        private bool m_bAll;
        private bool m_bSelected;
        private List<string> m_lstModels;

        public SupportedPlatforms(bool bAll, bool bSelected, List<string> lstModels)
            : base(eSearchCriteria.SupportedPlatforms)
        {
            m_bAll = bAll;
            m_bSelected = bSelected;
            m_lstModels = lstModels ?? new List<string>();
        }

        /// <summary>
        /// The chosen model names, comma-separated, or "" for all systems
        /// </summary>
        public override string ToString()
        {
            return (m_bSelected && !m_bAll) ? Join(m_lstModels.ToArray()) : "";
        }
    }
}
