/*
 * Static helpers shared by the repository manager's forms. Several settings are stored as empty
 * marker files (AutoFtp.tmp, DoNotShow.tmp, ClientMode.tmp), and the recent-repository list is
 * stored as a binary file, all under the folder GetAppDir resolves. Each of those helpers calls
 * GetAppDir first. Repository, proxy, bundle and driver work goes through a controller from
 * CreateController, and failures come back as a false result plus a message passed by ref. Two
 * static values steer other helpers: the default catalog path given to setDefaultCatalogPath feeds
 * the read-only checks, and RMMode picks the help file.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Windows.Forms;
using RepositoryController;
using RepositoryManager.Utilities.Filters;
using Interfaces.Applications;
using Interfaces.Applications.Objects;
using Utilities;


namespace RepositoryManager.Utilities
{
    public static class Utility
    {
        /// <summary>
        /// Holds host and path without a scheme, so CheckFTPRepository can find it as a substring
        /// in either an HTTP or an FTP location.
        /// </summary>
        public static string RemoteRepositoryPath = "ftp.dell.com/catalog/Catalog.cab";
        public const string FTP_DELL_COM = "ftp.dell.com";
        /// <summary>
        /// GetHelpFileName compares this value case-insensitively with "CLIENT"; any other value,
        /// including this default, selects the server-mode help.
        /// </summary>
        public static string RMMode = "Server";

        /// <summary>
        /// Auto-FTP is on exactly when the empty marker file exists; SetAutoFtp creates or deletes
        /// that file.
        /// </summary>
        public static bool CheckAutoFtp()
        {
            string appDir = GetAppDir();
            string filePath = appDir + "\\AutoFtp.tmp";
            return System.IO.File.Exists(filePath); 
        }

        /// <summary>
        /// Null until setDefaultCatalogPath is called, and CheckDefaultRepository treats null or
        /// empty as "no default catalog".
        /// </summary>
        private static string strDefaultCatalogPath { get; set; }

        public static void setDefaultCatalogPath(string DefaultCatalogPath)
        {
            strDefaultCatalogPath = DefaultCatalogPath;
        }

        public static string getDefaultCatalogPath()
        {
            return strDefaultCatalogPath;
        }

        /// <summary>
        /// Returns true as soon as one catalog URL can be opened. It returns false with a message
        /// in strError when there is no network or no URL succeeds. It throws
        /// ConfigurationException when no proxy can be obtained, and UnauthorizedAccessException
        /// when the last failure looks like an authentication or access error.
        /// </summary>
        public static bool CheckConnection(ref string strError)
        {
            bool bReturn = NetworkInterface.GetIsNetworkAvailable();
            if (!bReturn)
            {
                strError = "No Network Connection Available!"; 
                return bReturn;
            }

            WebClient client = new WebClient();
            // GetProxy returns null and fills strError when the controller fails, and that message
            // then becomes the exception text below.
            client.Proxy = Utility.GetProxy(ref strError);
            if (client.Proxy == null)
            {
                throw new ConfigurationException(strError);
            }

            Stream stream = null; 
            try
            {
				// The HTTP URL is tried before the FTP one, and only the first success counts;
				// after two failures strError holds the second URL's error.
				string[] paths = new string[] { "http://ftp.dell.com/catalog/catalog.cab",
                                                "ftp://ftp.dell.com/catalog/catalog.cab" };

                foreach (string path in paths)
                {
                    try
                    {
                        // Only opening the stream matters; the finally block closes it after the
                        // early return.
                        stream = client.OpenRead(path);
                        return true;
                    }
                    catch (WebException wex)
                    {
                        /* Example messages:
                         *      The remote server returned an error: (401) Unauthorized
                         *      The remote server returned an error: (530) Not logged in
                         *      The remote server returned an error: (550) Requested action not taken. File unavailable (e.g., file not found, no access).
                         *      The remote server returned an error: (407) Proxy Authentication Required
                        */
                        string[] split = wex.Message.Split(new char[] {':'});
                        // The code is the text after the first colon. For "The remote server
                        // returned an error: (401) Unauthorized" it is " (401) Unauthorized".
                        // Messages without a colon keep it empty, and the fallback texts below
                        // fill it in.
                        string errCode = "";
                        string error = "";
                        if (split.Length > 1)
                        {
                            errCode = split[1];
                        }
						// The status is matched as a substring of the message, and 407 is tested
						// before the others; a proxy challenge reports the proxy host for this URL
						// rather than the server host.
						if (wex.Message.Contains("407"))
                        {
                            if (errCode == "")
                            {
                                errCode = "(407) Proxy Authentication";
                            }
							error = string.Format("The proxy server at ({0}) requires authentication: {1}",
									client.Proxy.GetProxy(new Uri(path)).Host, errCode);
                        }
                        else if (wex.Message.Contains("401"))
                        {
                            if (errCode == "")
                            {
                                errCode = "(401) Unauthorized";
                            }
                            error = string.Format("The remote server ({0}) requires authentication: {1}",
                                        wex.Response.ResponseUri.Host, errCode);
                        }
                        else if (wex.Message.Contains("403"))
                        {
                            if (errCode == "")
                            {
                                errCode = "(403) Unauthorized";
                            }
                            error = string.Format("The remote server ({0}) requires authentication: {1}",
                                        wex.Response.ResponseUri.Host, errCode);
                        }
                        else if (wex.Message.Contains("530"))
                        {
                            if (errCode == "")
                            {
                                errCode = "(530) Not logged in";
                            }
                            error = string.Format("The remote server ({0}) requires authentication: {1}",
                                        wex.Response.ResponseUri.Host, errCode);
                        }
                        else
                        {
                            // A 550 response has no branch of its own, so its raw message is kept
                            // here; the test after the loop still treats it as unauthorized.
                            error = wex.Message;
                        }
                        // Overwritten on each failed URL, so only the last failure reaches the
                        // caller.
                        strError = error;
                    }
                    catch (Exception ex)
                    {
                        strError = ex.Message;
                    }
                }

                // The same codes are tested again on the final message so that the caller can tell
                // access problems (exception) apart from plain unreachability (false).
                if ((strError.Contains("407")) || (strError.Contains("401")) ||
					(strError.Contains("403")) ||
                    (strError.Contains("530")) || (strError.Contains("550")))   // Unauthorized
                {
                    throw new UnauthorizedAccessException(strError);
                }
                return false;
            }
            finally
            {
                // Reached on every exit, including the success return inside the loop, so an
                // opened stream is always closed; a failure while closing is swallowed.
                if (stream != null)
                {
                    try
                    {
                        stream.Close();
                    }
                    catch (Exception){}
                }
            }
        }

        /// <summary>
        /// Returns the controller's proxy on success; otherwise returns null and copies the
        /// controller's status message into strError.
        /// </summary>
        public static IWebProxy GetProxy(ref string strError)
        {
            IController controller = CreateController();
            IWebProxy proxy = null;
            IStatus status = controller.GetProxy(ref proxy);
            if (status.Status == eStatus.Success)
            {
                return proxy;
            }
            
            strError = status.Message; 
            return null;
        }

        /// <summary>
        /// The proxy is handed to the controller only when one was created; otherwise the call does
        /// nothing.
        /// </summary>
        public static void SetProxy(IWebProxy proxy)
        {
            IController controller = CreateController();
            if (controller != null)
            {
                controller.SetProxy(proxy);
            }
        }

        /// <summary>
        /// The "do not show" choice is on exactly when the empty DoNotShow.tmp marker exists.
        /// </summary>
        public static bool CheckDoNotShow()
        {
            string appDir = GetAppDir();
            string filePath = appDir + "\\DoNotShow.tmp";
            return System.IO.File.Exists(filePath); 
        }
        
        /// <summary>
        /// Creates or removes the empty AutoFtp.tmp marker. Both directions first check whether it
        /// exists, so repeated calls change nothing, and file errors are not caught here.
        /// </summary>
        public static void SetAutoFtp(bool bAutoFtp)
        {
            string appDir = GetAppDir();
            string filePath = appDir + "\\AutoFtp.tmp";
            
            if (bAutoFtp)
            {
                if (!System.IO.File.Exists(filePath))
                {
                    // CreateNew together with the existence check leaves an existing marker
                    // untouched; the empty stream is closed at once because only the file's
                    // presence matters.
                    FileStream fs = new FileStream(filePath, FileMode.CreateNew, FileAccess.Write);
                    fs.Close(); 
                }
            }
            else
            {
                if (System.IO.File.Exists(filePath))
                {
                    System.IO.File.Delete(filePath);
                }
            }
        }

        /// <summary>
        /// Same create-or-delete scheme as SetAutoFtp, applied to DoNotShow.tmp.
        /// </summary>
        public static void SetDoNotShow(bool bDoNotShow)
        {
            string appDir = GetAppDir();
            string filePath = appDir + "\\DoNotShow.tmp";

            if (bDoNotShow)
            {
                if (!System.IO.File.Exists(filePath))
                {
                    FileStream fs = new FileStream(filePath, FileMode.CreateNew, FileAccess.Write);
                    fs.Close(); 
                }
            }
            else
            {
                if (System.IO.File.Exists(filePath))
                {
                    System.IO.File.Delete(filePath);
                }

            }
        }

        /// <summary>
        /// Written by GetAppDir only on the local-application-data branch; the relative fallback
        /// folder is returned without being stored here.
        /// </summary>
        private static string AppDirPath { get; set; }

        /// <summary>
        /// Builds the path with Path.DirectorySeparatorChar, where the other marker helpers use a
        /// literal backslash.
        /// </summary>
        public static bool IsInitClientMode()
        {
            string filePath = string.Format("{0}{1}ClientMode.tmp", GetAppDir(), Path.DirectorySeparatorChar);
            bool bExists = System.IO.File.Exists(filePath);

            return bExists;
        }

        /// <param name="bClientMode">true to tag, false to untag</param>
        /// <remarks>Sets or unsets a file to tag client mode</remarks>
        public static void SetInitClientMode(bool bClientMode)
        {
            // Unlike SetAutoFtp and SetDoNotShow, failures to create or delete the marker are
            // caught and written to the debug output instead of being thrown.
            string filePath = string.Format("{0}{1}ClientMode.tmp", GetAppDir(), Path.DirectorySeparatorChar);
            bool bExists = System.IO.File.Exists(filePath);

            if (bClientMode)
            {
                if (bExists)
                {
                    return;
                }

                try
                {
                    System.IO.File.Create(filePath).Close(); 
                }
                catch(Exception ex)
                {
                    System.Diagnostics.Debug.WriteLine(ex.ToString());  
                }
            }
            else
            {
                if (bExists)
                {
                    try
                    {
                        System.IO.File.Delete(filePath);
                    }
                    catch (Exception ex)
                    {
                        System.Diagnostics.Debug.WriteLine(ex.ToString());
                    }
                }
            }
        }

        /// <summary>
        /// Resolves the per-user data folder and creates it if it is missing. If the user's local
        /// application data folder is missing or the subfolder cannot be created, it falls back to
        /// a "RepositoryManager" folder relative to the current working directory. It returns ""
        /// when that also fails. The path is worked out again on every call.
        /// </summary>
        public static string GetAppDir()
        {
            DirectoryInfo directoryInfo = new DirectoryInfo(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData));
            if (directoryInfo.Exists)
            {
                // Backslash concatenation, so this path is Windows-style; for example a local data
                // folder of C:\Users\x\AppData\Local gives
                // C:\Users\x\AppData\Local\RepositoryManager.
                AppDirPath = directoryInfo.FullName + "\\RepositoryManager";
                if (!Directory.Exists(AppDirPath))
                {
                    try
                    {
                        Directory.CreateDirectory(AppDirPath);
                        return AppDirPath;
                    }
                    catch (Exception)
                    {
                        // The fallback is relative, so where it lands depends on the process's
                        // current directory at the time of the call.
                        try
                        {
                            Directory.CreateDirectory("RepositoryManager");
                            return "RepositoryManager";
                        }
                        catch (Exception)
                        {
                            return "";
                        }
                    }
                }
                else
                {
                    return AppDirPath;
                }
            }
            else
            {
                try
                {
                    Directory.CreateDirectory("RepositoryManager");
                    return "RepositoryManager";
                }
                catch (Exception)
                {
                    return "";
                }
            }
        }

        /// <summary>
        /// Builds an absolute path from the folder of the running assembly, so the help tree must
        /// sit beside the executable.
        /// </summary>
        public static string GetHelpFileName()
        {
            //Get the directory of the executing process
            string exeFile = System.Reflection.Assembly.GetExecutingAssembly().Location;
            exeFile = Path.GetDirectoryName(exeFile);
            string strHelpFile = string.Empty;
            // ToUpper makes the comparison case-insensitive, so "client" and "Client" both select
            // the client-mode pages.
            if (RMMode.ToUpper() == "CLIENT")
            {
                strHelpFile = Path.Combine(exeFile, @"Help\HtmlHelp\ClientMode\index.htm");
            }
            else
            {
                strHelpFile = Path.Combine(exeFile, @"Help\HtmlHelp\ServerMode\index.htm");
            }
            return strHelpFile;
        }

        public static string GetNewBundleName()
        {
            return "New Bundle";
        }

        /// <summary>
        /// DateTime.Now.Ticks grows with the clock, so later bundles get larger version strings,
        /// but two calls within the same tick return the same value.
        /// </summary>
        public static string GetNewBundleVersion()
        {
            return DateTime.Now.Ticks.ToString();
        }

        /// <summary>
        /// Writes the file as a 32-bit count followed by one key string and one value string per
        /// entry, using BinaryWriter's length-prefixed encoding; GetRecentRepositories reads back
        /// this exact layout. Any error is logged and not thrown.
        /// </summary>
        public static void SetRecentRepositories(Dictionary<string, string> hashRepositories)
        {
            string appDir = GetAppDir();
            string filePath = appDir + "\\RecentRepos.bin";
            Stream stream = null;

            try
            {
                // OpenOrCreate does not truncate, so bytes left over from a longer earlier file
                // can remain after the new data; the reader stops after count pairs and never
                // reaches them.
                stream = File.Open(filePath, FileMode.OpenOrCreate);
                BinaryWriter writer = new BinaryWriter(stream);
                writer.Write(hashRepositories.Count);
                foreach (KeyValuePair<string, string> pair in hashRepositories)
                {
                    writer.Write(pair.Key);
                    // A null value is stored as an empty string; a null key throws and is logged
                    // by the catch below.
                    writer.Write(pair.Value ?? string.Empty);
                }
                writer.Flush();
            }
            catch (Exception ex)
            {
                Logger.WriteLine(ex.Message);
            }
            finally
            {
                if (stream != null)
                {
                    stream.Close();
                }
            }
        }

        /// <summary>
        /// Paths on FTP_DELL_COM are probed over the network, and any exception counts as "not
        /// found". All other paths are checked on the local file system.
        /// </summary>
        public static bool FileExists(string strPath)
        {
            // Check if the file is on the FTP.
            if (strPath.Contains(FTP_DELL_COM))
            {
                // Opening the stream is the existence test; the proxy here uses the default
                // credentials rather than the controller's proxy from GetProxy.
                WebClient ftpClient = new WebClient(); 
                System.Net.WebProxy proxy = new System.Net.WebProxy(); 
                proxy.UseDefaultCredentials = true; 

                ftpClient.Proxy = proxy; 

                try
                {
                    Stream stream = ftpClient.OpenRead(strPath);
                    if (stream != null)
                    {
                        stream.Close();
                        return true;
                    }

                    return false;
                }
                catch (Exception)
                {
                    return false; 
                }
            }
            else
            {
                return System.IO.File.Exists(strPath.Replace("file://", ""));
            }
        }

        /// <summary>
        /// Reads the layout written by SetRecentRepositories and keeps only entries whose value is
        /// an existing file, at most 10 of them. A missing, truncated or unreadable file is logged
        /// and yields an empty dictionary.
        /// </summary>
        public static Dictionary<string, string> GetRecentRepositories()
        {
            string appDir = GetAppDir();
            string filePath = appDir + "\\RecentRepos.bin";
            Stream stream = null;
            Dictionary<string, string> hash = new Dictionary<string, string>();
            // Create a new dictionary that will contain only the valid repositories
            Dictionary<string, string> retDict = new Dictionary<string, string>();

            try
            {
                stream = File.Open(filePath, FileMode.Open);
                BinaryReader reader = new BinaryReader(stream);
                // The stored count drives the loop, so a file with fewer pairs than it claims
                // throws at the read that runs out of data, and the catch returns an empty result.
                int count = reader.ReadInt32();
                for (int i = 0; i < count; i++)
                {
                    string storedKey = reader.ReadString();
                    // Indexer assignment, so a key stored twice keeps its later value instead of
                    // throwing.
                    hash[storedKey] = reader.ReadString();
                }

                // Verify each item in the list to ensure that the file pointed to by the value
                // really does exist.  If not, then toss it.
                foreach(string key in hash.Keys)
                {
                    string value = hash[key];
                    // Values are treated as local paths here; an entry whose value is not an
                    // existing file is dropped.
                    if (System.IO.File.Exists(value))
                    {
                        retDict.Add(key, value);

                        // Stops after 10 valid entries; entries beyond that in enumeration order
                        // are not returned.
                        if (retDict.Count == 10)
                        {
                            break;
                        }
                    }
                }

                return retDict;
            }
            catch (Exception ex)
            {
                // The try block always returns retDict when it finishes, so the return of hash
                // below is reached only from here, and hash is then empty.
                Logger.WriteLine(ex.Message);
                hash = new Dictionary<string, string>();
            }
            finally
            {
                if (stream != null)
                {
                    stream.Close();
                }
            }

            return hash;
        }

        /// <summary>
        /// Returns appDir\Searches and creates the folder if needed. It returns "" when GetAppDir
        /// could not provide a folder.
        /// </summary>
        private static string CreateSearchDir()
        {
            string appDir = GetAppDir();
            if (!string.IsNullOrEmpty(appDir))
            {
                string searchDir = appDir + "\\Searches";
                DirectoryInfo directoryInfo = new DirectoryInfo(searchDir);
                if (!directoryInfo.Exists)
                {
                    directoryInfo.Create();
                    return searchDir;
                }
                return searchDir;
            }

            return "";
        }

        /// <summary>
        /// Falls back to the location when the name is null or empty.
        /// </summary>
        public static string GetRepositoryName(IRepository repository)
        {
            if (!string.IsNullOrEmpty(repository.Name))
            {
                return repository.Name; 
            }
            else
            {
                return repository.Location; 
            }
        }

        /// <summary>
        /// A location longer than 72 characters is shortened to 21 + 5 + 21 = 47 characters.
        /// </summary>
        private const int TOOLBARTITLEMAXLENGTH = 72;
        private const int TOOLBARTITLEPREFIXLENGTH = 21;
        private const int TOOLBARTITLEPOSTFIXLENGTH = 21;
        private const string TOOLBARTITLESEPARATOR = "<...>";

        /// <summary>
        /// A non-empty name is returned whole and never shortened; only the location fallback is
        /// cut down to the toolbar width.
        /// </summary>
        public static string GetRepositoryTitle(IRepository repository)
        {
            if (!string.IsNullOrEmpty(repository.Name))
            {
                return repository.Name; 
            }

            string strLocation = repository.Location;
            string strReturn;
            // For a 100-character location the title is characters 0 to 20, then "<...>", then
            // characters 79 to 99. A location of exactly 72 characters is returned unchanged.
            if (strLocation.Length > TOOLBARTITLEMAXLENGTH)
            {
                string prefix = strLocation.Substring(0, TOOLBARTITLEPREFIXLENGTH);
                string postfix = strLocation.Substring(strLocation.Length - TOOLBARTITLEPOSTFIXLENGTH, TOOLBARTITLEPOSTFIXLENGTH);
                strReturn = string.Format(CultureInfo.CurrentUICulture, "{0}{1}{2}", prefix, TOOLBARTITLESEPARATOR, postfix);
            }
            else
            {
                strReturn = strLocation;
            }
            return strReturn;
        }

        /// <summary>
        /// Returns false when the component query fails, finds nothing or nothing is exported. It
        /// returns true on full or partial success. lstComponentsFailed is reset on every call and
        /// lists the expected components that were not exported.
        /// </summary>
        public static bool ExtractDrivers(string strFolderPath, List<IBundle> lstBundles, 
                                                ref List<IComponent> lstComponentsFailed, ref string strMessage)
        {
            lstComponentsFailed = new List<IComponent>();
            List<IComponent> components = new List<IComponent>();
            List<IComponent> lstExportedComponents = new List<IComponent>();
            IController controller = CreateController();
            SearchFilters filters = new SearchFilters();      
            List<IBundle> lstSelectedBundles = new List<IBundle>();
            // only find the releases.
            ReleaseType releaseType = new ReleaseType(true, false, false, false, false); 
            // The filter restricts the query to components of the first release type, and that
            // result is the expected export list checked against the export below.
            filters.AddFilter(releaseType);

            // On failure strMessage keeps whatever message the component query set.
            if (!ComponentOperations.GetComponentsForBundles(filters, lstBundles, ref lstExportedComponents, 
                                                                            ref strMessage))
            {
                return false; 
            }
            else if (lstExportedComponents.Count == 0)
            {
                strMessage = "Export Unsuccessful - No drivers with INF/SYS files found in the selected bundle(s)...";
                return false ; 
            }

            // Export drivers to the selected folder
            controller.ExportDrivers(strFolderPath, lstBundles, ref components);
            // Only the counts are compared here; membership is checked only in the partial case.
            if (lstExportedComponents.Count == components.Count)
            {
                strMessage = "Drivers extracted successfully...";
                return true;
            }
            else if (components.Count == 0)
            {
                strMessage = "Export Unsuccessful - No drivers with INF/SYS files found in the selected bundle(s)...";
                lstComponentsFailed.AddRange(lstExportedComponents);
                return false;
            }
            else
            {
                strMessage = "Drivers extracted successfully with warnings...";
                // Partial export: each expected component that is not in the exported list, by
                // IComponent equality, is reported as failed.
                foreach (IComponent component in lstExportedComponents)
                {
                    if (!components.Contains(component))
                    {
                        lstComponentsFailed.Add(component);
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Sets DialogResult before Close, so a caller waiting on ShowDialog receives OK when the
        /// condition holds and Cancel otherwise.
        /// </summary>
        public static void CloseWaitWindow(Form form, bool bClosingCondition)
        {
            if (bClosingCondition)
            {
                form.DialogResult = DialogResult.OK;
            }
            else
            {
                form.DialogResult = DialogResult.Cancel;
            }

            form.Close();
        }

        /// <summary>
        /// Picks the local or remote loader on bRemoteRepository. It returns false with the
        /// controller's message in strError on any non-success status, and true otherwise, with
        /// repository filled through the ref argument.
        /// </summary>
        public static bool LoadRepository(string strRepositoryPath, bool bRemoteRepository, 
                                            ref IRepository repository, ref string strError)
        {
            IController controller = CreateController();
            IStatus status = null;
            if (!bRemoteRepository)
            {
                status = controller.LoadRepository(strRepositoryPath, ref repository);
            }
            else
            {
                status = controller.LoadRemoteRepository(strRepositoryPath, ref repository);
            }
            if (status.Status != eStatus.Success)
            {
                strError = status.Message;
                return false;
            }

            return true; 
        }

        /// <summary>
        /// Each controller-based helper in this class obtains its controller through this method.
        /// </summary>
        public static IController CreateController()
        {
            IController controller = RepositoryControllerFactory.CreateController();

            return controller;
        }

        /// <summary>
        /// Strips every repeated copy of strCompactValue from the end first and then from the
        /// start; for example "//a/b//" with "/" becomes "a/b". Null or empty input is returned as
        /// given.
        /// </summary>
        public static string CompactString(string strInput, string strCompactValue)
        {
            if(string.IsNullOrEmpty(strInput))
            {
                return strInput;
            }
            while(strInput.EndsWith(strCompactValue))
            {
                strInput = strInput.Remove(strInput.Length - strCompactValue.Length);
            }
            while(strInput.StartsWith(strCompactValue))
            {
                strInput = strInput.Remove(0, strCompactValue.Length);
            }

            return strInput;
        }
        
        /// <summary>
        /// Centers the child over the parent in screen coordinates using integer halves. For a
        /// parent at (100,100) sized 800x600 and a child sized 200x100, the child goes to
        /// (400,350). A null form makes the call do nothing.
        /// </summary>
        public static void SetChildWindowPosition(Form parent, Form child)
        {
            if ((parent == null)||(child == null))
            {
                return;
            }
            int x, y;

            Point pt = parent.Location;
            x = pt.X + (parent.Size.Width / 2) - (child.Size.Width / 2);
            y = parent.Location.Y + (parent.Size.Height / 2) - (child.Size.Height / 2);
            child.Location = new Point(x, y); 
        }

        public static bool CheckRepoTreatedAsReadOnly(IRepository repository)
        {
            bool bReadOnly = CheckFTPRepository(repository);
            // The default-catalog check runs only when the FTP check is false, so a remote catalog
            // is read-only regardless of the default path.
            bReadOnly = bReadOnly ? bReadOnly : CheckDefaultRepository(repository);

            return bReadOnly; 
        }

        public static bool CheckFTPRepository(IRepository repository)
        {
            // Case-sensitive substring test of the location against RemoteRepositoryPath.
            return repository.Location.Contains(RemoteRepositoryPath);
        }

        public static bool CheckDefaultRepository(IRepository repository)
        {
            string defaultCatalogPath = getDefaultCatalogPath();
            if (string.IsNullOrEmpty(defaultCatalogPath))
            {
                return false;
            }
            else
            {
                // Both sides are upper-cased, so the match ignores case but otherwise needs the
                // exact same path string.
                return (repository.Location.ToUpper().Equals(defaultCatalogPath.ToUpper()));
            }
        }

		/// <summary>
		/// Returns an empty filter set when both "all" flags are true. lstPlatforms is read only
		/// when bAllSystems is false and must then be non-null.
		/// </summary>
		public static SearchFilters CreateSearchFilterForOSAndSystems(bool bWindows, bool bAllOS,
									  bool bAllSystems, List<IPlatform> lstPlatforms)
		{
			SearchFilters filters = new SearchFilters();
			OperatingSystems oSFilter = null; 
			SupportedPlatforms systemsFilter = null;
			// With bAllOS false, exactly one OS filter is added: the Windows flag when bWindows is
			// true, otherwise the other OS flag.
			if (!bAllOS)
			{
				if (bWindows)
				{
					oSFilter = new OperatingSystems(true, false, false, null);
					filters.AddFilter(oSFilter);
				}
				else
				{
					oSFilter = new OperatingSystems(false, true, false, null);
					filters.AddFilter(oSFilter);
				}
			}

			// The platform filter matches on model names only, so platforms of different brands
			// that share a model name are not told apart.
			if (!bAllSystems)
			{
				List<string> list = new List<string>();
				foreach (IPlatform platform in lstPlatforms)
				{
					list.Add(platform.ModelName);
				}

				systemsFilter = new SupportedPlatforms(false, true, list);
				filters.AddFilter(systemsFilter);
			}

			return filters;
		}

		/// <summary>
		/// Sorts in place in two passes. The first orders by brand followed by model text. The
		/// second reorders platforms of the same brand by their numeric model number, so string
		/// order "1000" before "720" becomes 720 before 1000.
		/// </summary>
		public static void SortList(ref List<IPlatform> lstPlatforms)
		{
			// Sort the list of IPlatform instances
			for (int i = 0; i < lstPlatforms.Count; i++)
			{
				// Starting j at i and swapping whenever a later item compares smaller leaves the
				// smallest remaining item at position i after each outer step.
				for (int j = i; j < lstPlatforms.Count; j++)
				{
					string value1 = lstPlatforms[i].BrandName + lstPlatforms[i].ModelName;
					string value2 = lstPlatforms[j].BrandName + lstPlatforms[j].ModelName;
					// CompareTo is culture-sensitive string ordering; a concatenated brand and
					// model is compared as one string.
					if (value1.CompareTo(value2) > 0)
					{
						// Switch the positions
						IPlatform temp = lstPlatforms[i];
						lstPlatforms[i] = lstPlatforms[j];
						lstPlatforms[j] = temp;
					}
				}
			}

			// Re-Sort IPlatform instances of the same brand so that the IPlatform list is in the 
			// ascending order
			for (int i = 0; i < lstPlatforms.Count; i++)
			{
				// Same exchange scheme as the first pass, limited to pairs of the same brand,
				// which the first pass has already grouped together.
				for (int j = i; j < lstPlatforms.Count; j++)
				{
					string brand1 = lstPlatforms[i].BrandName;
					string brand2 = lstPlatforms[j].BrandName;
					if (brand1 == brand2)
					{
						int iValue1 = 0;
						int iValue2 = 0;
						// Pairs where either model does not start with a digit are left in their
						// string order.
						if (GetModelNumber(lstPlatforms[i].ModelName, ref iValue1)
							&& GetModelNumber(lstPlatforms[j].ModelName, ref iValue2))
						{
							if (iValue1 > iValue2)
							{
								// Switch the positions
								IPlatform temp = lstPlatforms[i];
								lstPlatforms[i] = lstPlatforms[j];
								lstPlatforms[j] = temp;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Reads a model number: either the whole string as an int, or the run of leading digits.
		/// "620" gives 620, "720xd" gives 720 and returns true, and "R720" returns false with 0. An
		/// empty string also returns true with 0.
		/// </summary>
		public static bool GetModelNumber(string strModel, ref int iModel)
		{
			iModel = 0;
			// TryParse sets iModel to 0 when it fails, so the digit loop below starts from 0.
			if (int.TryParse(strModel, out iModel))
			{
				return true;
			}

			// Each digit is appended in base 10: for "72x", 0*10+7 = 7, then 7*10+2 = 72, and the
			// 'x' ends the loop.
			for (int i = 0; i < strModel.Length; i++)
			{
				if (char.IsDigit(strModel[i]))
				{
					int curNumber = strModel[i] - '0';
					iModel = iModel * 10;
					iModel = iModel + curNumber;
				}
				else
				{
					// A non-digit after at least one digit ends a valid prefix; a non-digit first
					// character means there is no number at all.
					if (i > 0)
					{
						return true;
					}
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// OrderBy builds a new sorted list and replaces the caller's reference, so other
		/// references to the old list keep their original order. The device and bundle overloads
		/// below work the same way.
		/// </summary>
		public static void SortList(ref List<IOperatingSystem> lstOses)
		{
			// Sort only by description
			lstOses = lstOses.OrderBy(os => os.Description).ToList(); 
		}

		public static void SortList(ref List<IDevice> lstDevices)
		{
			// Sort only by device name
            lstDevices = lstDevices.OrderBy(d => d.Name).ToList(); 
		}

		public static void SortList(ref List<IBundle> lstBundles)
		{
			// Sort only by bundle name
            lstBundles = lstBundles.OrderBy(d => d.Name).ToList(); 
		}
        
        /// <summary>
        /// Keeps the values of "key=value" pairs joined by colons; for example "A=1234 B=ABCD"
        /// splits into A, 1234, B, ABCD, and the odd positions give "1234:ABCD". Extra spaces
        /// create empty tokens that shift which tokens are picked.
        /// </summary>
        public static string GetFormattedPCIInfo(string strPCIInfo)
		{
			// The PCI info is split on spaces and '=' and every second token
			// is joined with ':'
			string[] strInfo = strPCIInfo.Split(new char[] { ' ', '=' });
			string strRetVal = "";
			// Starting at index 1 and stepping by two takes the token after each separator; an
			// input without separators produces "".
			for (int i = 1; i < strInfo.Length; i += 2)
			{
				if (i == 1)
				{
					strRetVal = strInfo[i];
				}
				else
				{
					strRetVal = strRetVal + ":" + strInfo[i];
				}
			}

			return strRetVal;
		}

        /// <summary>
        /// Process.Start opens the help page with whatever program the system associates with .htm
        /// files; a failure is only logged.
        /// </summary>
        public static void LaunchHelp()
        {
            try
            {
                Process.Start(GetHelpFileName());
            }
            catch (Exception ex)
            {
                Logger.WriteLine(ex.Message);
            }
        }

		/// <summary>
		/// Returns false and leaves lstOSes untouched when no repository is selected. Otherwise it
		/// returns true even when both queries fail, and lstOSes then comes back empty.
		/// </summary>
		public static bool GetOSesForRepository(OperatingSystems filter, ref List<IOperatingSystem> lstOSes)
        {
            bool bProceed = false;
			// The selected repository comes from shared static state, so results depend on which
			// repository the UI has selected at call time.
			if (LoadedRepositories.SelectedRepository != null)
			{
				List<IOperatingSystem> bundleOSes = new List<IOperatingSystem>();
				List<IOperatingSystem> componentOSes = new List<IOperatingSystem>();
				lstOSes = new List<IOperatingSystem>();

				bProceed = true; 
				// Composing a where clause for the operating system filter
				Predicate<IOperatingSystem> filterExpression = os => true;

				// Windows is tested first and wins when both flags are set. Vendor names
				// containing "microsoft" in any case count as Windows. With neither flag set,
				// every OS passes.
				if (filter.Windows)
				{
                    filterExpression = os => os.Vendor.ToLower().Contains("microsoft");
				}
				else if (filter.Linux)
				{
                    filterExpression = os => !(os.Vendor.ToLower().Contains("microsoft")); 
				}


				List<IBundle> lstBundles = new List<IBundle>();
				string strError = string.Empty;
				// Bundle OSes are added only when both the bundle query and the OS query succeed;
				// the error text from these calls is not passed back.
				if (BundleOperations.GetBundlesForRepository(string.Empty, LoadedRepositories.SelectedRepository, 
                                                                    ref lstBundles, ref strError))
				{

					// Get a distinct list of OSes for the set of bundles
					if (BundleOperations.GetOSesForBundles(lstBundles, ref bundleOSes, ref strError))
					{
						// Filter the OSes
                        lstOSes.AddRange(bundleOSes.Where(os => filterExpression(os)).Distinct());
					}
				}

				// Get a distinct list of OSes for the set of components
				if (RepositoryOperations.GetOSesForComponents(LoadedRepositories.SelectedRepository, 
                                                                    ref componentOSes, ref strError))
				{
                    // Distinct runs separately on the bundle OSes and the component OSes, so an OS
                    // found in both sources can appear twice in the result.
                    lstOSes.AddRange(componentOSes.Where(os => filterExpression(os)).Distinct());
				}


				// Finally, sort the OS list before returning that data 
				SortList(ref lstOSes);
			}

            // The result only tells whether a repository was selected, not whether any OS was
            // found.
            return bProceed;
        }

		/// <summary>
		/// Name and version are set before the ID update, so when the ID update fails they stay
		/// changed on the bundle even though the method returns false.
		/// </summary>
		public static bool UpdateBundleInformation(string strBundleName, string strBundleVersion, string strBundleID, 
													ref IBundle bundle)
		{
			bool bReturn = true; 
			bundle.Name = strBundleName;
			bundle.Version = strBundleVersion;
			if (!UpdateBundleID(strBundleID, ref bundle))
			{
				bReturn = false; 
			}

			return bReturn;
		}

		/// <summary>
		/// The controller may change the bundle through the ref argument; only a Success status
		/// counts as success.
		/// </summary>
		public static bool UpdateBundleID(string strBundleID, ref IBundle bundle)
		{
			IController controller = CreateController();
			IStatus status = controller.UpdateBundleID(strBundleID, ref bundle);
			if (status.Status.Equals(eStatus.Success))
			{
				return true;
			}

			return false; 
		}
    }
}
