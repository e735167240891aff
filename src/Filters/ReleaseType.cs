/*
 * Records which of five update types a search should include, and turns the chosen ones into the
 * text for the UpdateType criterion.
 */
using Interfaces.Applications;

namespace RepositoryManager.Utilities.Filters
{
    /// <summary>
    /// Items of the chosen update types: drivers, applications, BIOS, firmware, utilities.
    /// </summary>
    public class ReleaseType : SearchFilterBase
    {
        private bool m_bDrivers;
        private bool m_bApplications;
        private bool m_bBIOS;
        private bool m_bFirmware;
        private bool m_bUtilities;

        public ReleaseType(bool bDrivers, bool bApplications, bool bBIOS, bool bFirmware, bool bUtilities)
            : base(eSearchCriteria.UpdateType)
        {
            m_bDrivers = bDrivers;
            m_bApplications = bApplications;
            m_bBIOS = bBIOS;
            m_bFirmware = bFirmware;
            m_bUtilities = bUtilities;
        }

        /// <summary>
        /// The chosen update types, comma-separated
        /// </summary>
        public override string ToString()
        {
            // Join drops the nulls left by unchosen types and keeps a fixed order (Driver,
            // Application, BIOS, Firmware, Utility). So choosing drivers and BIOS gives
            // "Driver,BIOS", and choosing none gives an empty text.
            return Join(m_bDrivers ? "Driver" : null, m_bApplications ? "Application" : null, m_bBIOS ? "BIOS" : null,
                        m_bFirmware ? "Firmware" : null, m_bUtilities ? "Utility" : null);
        }
    }
}
