/*
 * Holds the settings of a version search: whether all versions are wanted, and whether the version
 * must contain a given text. ToString gives that text only when the contains option is on;
 * otherwise it gives an empty text.
 */
using Interfaces.Applications;

namespace RepositoryManager.Utilities.Filters
{
    /// <summary>
    /// All versions, the versions containing a text, or, with neither, the latest versions.
    /// </summary>
    public class ComponentVersion : SearchFilterBase
    {
        private bool m_bAll;
        private bool m_bContains;
        private string m_strContainsString;

        public ComponentVersion(bool bAll, bool bContains, string strContainsString)
            : base(eSearchCriteria.Version)
        {
            m_bAll = bAll;
            m_bContains = bContains;
            // A null search text is stored as empty, so ContainsString and ToString never return
            // null.
            m_strContainsString = strContainsString ?? "";
        }

        public bool All
        {
            get { return m_bAll; }
        }

        public bool Contains
        {
            get { return m_bContains; }
        }

        public string ContainsString
        {
            get { return m_strContainsString; }
        }

        public override string ToString()
        {
            return m_bContains ? m_strContainsString : "";
        }
    }
}
