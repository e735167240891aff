using System.Collections.Generic;
using Interfaces.Applications;
using Utilities.PDK;

namespace RepositoryManager.Utilities.Filters
{
    /// <summary>
    /// Items for one operating-system family, or for the operating systems chosen in it.
    /// </summary>
    public class OperatingSystems : SearchFilterBase
    {
        private bool m_bWindows;
        private bool m_bLinux;
        private bool m_bAll;
        private List<string> m_lstOperatingSystems;

        public OperatingSystems(bool bWindows, bool bLinux, bool bAll, List<string> lstOperatingSystems)
            : base(eSearchCriteria.OperatingSystem)
        {
            m_bWindows = bWindows;
            m_bLinux = bLinux;
            m_bAll = bAll;
            m_lstOperatingSystems = lstOperatingSystems ?? new List<string>();
        }

        public bool Windows
        {
            get { return m_bWindows; }
        }

        public bool Linux
        {
            get { return m_bLinux; }
        }

        /// <summary>
        /// The operating systems chosen, comma-separated; with none, the family, or "" for all
        /// </summary>
        public override string ToString()
        {
            if (m_lstOperatingSystems.Count > 0)
            {
                return Join(m_lstOperatingSystems.ToArray());
            }
            if (m_bAll)
            {
                return "";
            }
            return m_bLinux ? PDKBundles.LinuxBundle : (m_bWindows ? PDKBundles.WindowsBundle : "");
        }
    }
}
