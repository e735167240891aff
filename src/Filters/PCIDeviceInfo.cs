/*
 * Carries a search text for the devices criterion. Unlike ComponentVersion, its ToString returns
 * the text whether or not Contains is set.
 */
using Interfaces.Applications;

namespace RepositoryManager.Utilities.Filters
{
    /// <summary>
    /// Items with a device whose formatted PCI information contains a text.
    /// </summary>
    public class PCIDeviceInfo : SearchFilterBase
    {
        private bool m_bContains;
        private string m_strPCIDeviceInfoString;

        public PCIDeviceInfo(bool bContains, string strPCIDeviceInfoString)
            : base(eSearchCriteria.devices)
        {
            m_bContains = bContains;
            // A null text is stored as empty, so PCIDeviceInfoString and ToString never return
            // null.
            m_strPCIDeviceInfoString = strPCIDeviceInfoString ?? "";
        }

        public bool Contains
        {
            get { return m_bContains; }
        }

        public string PCIDeviceInfoString
        {
            get { return m_strPCIDeviceInfoString; }
        }

        public override string ToString()
        {
            return m_strPCIDeviceInfoString;
        }
    }
}
