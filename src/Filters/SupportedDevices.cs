using System.Collections.Generic;
using Interfaces.Applications;

namespace RepositoryManager.Utilities.Filters
{
    /// <summary>
    /// Items for hard drives, found by name, or for any of the named devices.
    /// </summary>
    public class SupportedDevices : SearchFilterBase
    {
        private bool m_bHardDisk;
        private List<string> m_lstDevices;

        public SupportedDevices(bool bHardDisk, List<string> lstDevices)
            : base(eSearchCriteria.devices)
        {
            m_bHardDisk = bHardDisk;
            m_lstDevices = lstDevices ?? new List<string>();
        }

        public bool HardDisk
        {
            get { return m_bHardDisk; }
        }

        /// <summary>
        /// "hard drive" when that is the choice, else the device names, comma-separated
        /// </summary>
        public override string ToString()
        {
            return m_bHardDisk ? "hard drive" : Join(m_lstDevices.ToArray());
        }
    }
}
