/*
 * Holds a release-date search: an exact-date flag, an on-or-before flag and the date itself.
 * ToString gives the date as the text for the ReleaseDate criterion, whichever flag is set and
 * even when neither is.
 */
using System;
using System.Globalization;
using Interfaces.Applications;

namespace RepositoryManager.Utilities.Filters
{
    /// <summary>
    /// Items released on a date, on or before it, or, with neither, the latest versions.
    /// </summary>
    public class ReleaseDate : SearchFilterBase
    {
        private bool m_bExactDate;
        private bool m_bPriorTo;
        private DateTime m_dtComponentReleaseDate;

        public ReleaseDate(bool bExactDate, bool bPriorTo, DateTime dtComponentReleaseDate)
            : base(eSearchCriteria.ReleaseDate)
        {
            m_bExactDate = bExactDate;
            m_bPriorTo = bPriorTo;
            m_dtComponentReleaseDate = dtComponentReleaseDate;
        }

        public bool ExactDate
        {
            get { return m_bExactDate; }
        }

        public bool PriorTo
        {
            get { return m_bPriorTo; }
        }

        public DateTime ComponentReleaseDate
        {
            get { return m_dtComponentReleaseDate; }
        }

        public override string ToString()
        {
            // The fixed pattern and the invariant culture give the same text on any machine and in
            // any culture setting. The year, month and day are zero-padded, and the time of day is
            // dropped.
            return m_dtComponentReleaseDate.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
        }
    }
}
