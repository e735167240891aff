// Stand-in for the controller's shared utilities assembly (namespaces Utilities and
// Utilities.PDK), which is not available here: the logger, the package and bundle names of the
// two operating-system families, and the comparison of dotted version strings.
using System;
using System.Diagnostics;

namespace Utilities
{
    /// <summary>
    /// Writes log lines to the trace listeners.
    /// </summary>
    public static class Logger
    {
        public static void WriteLine(string strMessage)
        {
            Trace.WriteLine(strMessage);
        }
    }
}

namespace Utilities.PDK
{
    /// <summary>
    /// Package file name texts of each family: Windows packages are *.exe, Linux ones *.bin.
    /// </summary>
    public static class PDKComponents
    {
        public const string EnterpriseWindows = ".exe";
        public const string EnterpriseLinux = ".bin";
    }

    /// <summary>
    /// Operating-system types of bundles.
    /// </summary>
    public static class PDKBundles
    {
        public const string WindowsBundle = "Windows";
        public const string LinuxBundle = "Linux";
    }

    public static class PDKVersioningUtilities
    {
        /// <summary>
        /// Compares dotted version strings part by part, numerically where both parts are
        /// numbers, so "1.10" is newer than "1.9"; a missing part is older than any present one.
        /// Returns -1, 0 or 1.
        /// </summary>
        public static int VersionStringCompareTo(string strVersion1, string strVersion2)
        {
            string[] arrParts1 = (strVersion1 ?? "").Split('.');
            string[] arrParts2 = (strVersion2 ?? "").Split('.');
            for (int i = 0; i < Math.Max(arrParts1.Length, arrParts2.Length); i++)
            {
                if (i >= arrParts1.Length)
                {
                    return -1;
                }
                if (i >= arrParts2.Length)
                {
                    return 1;
                }
                long lPart1, lPart2;
                int iResult;
                if (long.TryParse(arrParts1[i], out lPart1) && long.TryParse(arrParts2[i], out lPart2))
                {
                    iResult = lPart1.CompareTo(lPart2);
                }
                else
                {
                    iResult = string.Compare(arrParts1[i], arrParts2[i], StringComparison.OrdinalIgnoreCase);
                }
                if (iResult != 0)
                {
                    return Math.Sign(iResult);
                }
            }
            return 0;
        }
    }
}
