using System.Collections.Generic;
using Interfaces.Applications;

namespace RepositoryManager.Utilities.Filters
{
    /// <summary>
    /// Keeps the items with a platform of one of the chosen form factors; the searches check each
    /// item against the text, any case.
    /// </summary>
    public class FormFactor : SearchFilterBase
    {
        private List<string> m_lstFormFactors;

        public FormFactor(List<string> lstFormFactors)
            : base(eSearchCriteria.FormFactor)
        {
            m_lstFormFactors = lstFormFactors ?? new List<string>();
        }

        /// <summary>
        /// The chosen form factors, comma-separated
        /// </summary>
        public override string ToString()
        {
            return Join(m_lstFormFactors.ToArray());
        }
    }
}
