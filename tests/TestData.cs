/*
 * Shared fixtures for the tests. It moves the application folder to a fresh temporary folder,
 * makes disposable copies of the sample repository, and loads repositories and fetches their
 * bundles and components through the library, asserting that each call succeeds. It also turns
 * results into sorted strings for comparison and runs a minimal loopback HTTP server. Each helper
 * that takes a ref error string passes it as the assertion message, so a failed call shows the
 * library's reason. The assembly attribute turns off parallel test runs because the tests share
 * static state such as the loaded repositories and the application folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Interfaces.Applications.Objects;
using RepositoryManager.Utilities.Filters;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RepositoryManager.Utilities.Tests
{
    /// <summary>
    /// The stand-in's sample repository, copied beside the tests, and temporary folders for what
    /// the code writes, the application folder among them.
    /// </summary>
    static class TestData
    {
        /// <summary>
        /// The sample folder is expected beside the test binaries, under the base directory.
        /// </summary>
        public static readonly string SampleFolder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "sample");
        public static readonly string SamplePath = Path.Combine(SampleFolder, "Sample.xml");
        public const string UserBundle = "6f1c2a3e-0b4d-4c5e-9a7f-1e2d3c4b5a69";

        /// <summary>
        /// Runs on the first use of any TestData member, so only code that runs after that sees the
        /// variable; the tests that write to the application folder read AppDir first.
        /// </summary>
        static TestData()
        {
            // Mono takes the local application data folder, and so Utility.GetAppDir, from here.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", NewFolder());
        }

        /// <summary>
        /// The application folder, under a temporary folder.
        /// </summary>
        public static string AppDir
        {
            get { return Utility.GetAppDir(); }
        }

        public static string NewFolder()
        {
            // Each call creates a new folder, named by a GUID without dashes, under one shared
            // parent in the temp directory, so copies never overwrite each other.
            string strFolder = Path.Combine(Path.GetTempPath(), "rm-utilities-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(strFolder);
            return strFolder;
        }

        /// <summary>
        /// A copy of the sample folder, whose files a test may change.
        /// </summary>
        public static string CopySample()
        {
            string strFolder = NewFolder();
            // File.Copy does not create target directories, so the packages subfolder is made
            // first; the loop below assumes it is the only subfolder of the sample.
            Directory.CreateDirectory(Path.Combine(strFolder, "packages"));
            foreach (string strFile in Directory.GetFiles(SampleFolder, "*", SearchOption.AllDirectories))
            {
                // Substring removes the sample folder and its separator, so sample/packages/a.exe
                // becomes packages/a.exe, which is then placed under the new folder.
                File.Copy(strFile, Path.Combine(strFolder, strFile.Substring(SampleFolder.Length + 1)));
            }
            return Path.Combine(strFolder, "Sample.xml");
        }

        /// <summary>
        /// With no path it loads the shared sample in place, which tests should only read.
        /// </summary>
        public static IRepository Load(string strPath = null)
        {
            IRepository repository = null;
            string strError = "";
            Assert.True(Utility.LoadRepository(strPath ?? SamplePath, false, ref repository, ref strError), strError);
            return repository;
        }

        public static List<IBundle> Bundles(IRepository repository, SearchFilters filters = null)
        {
            List<IBundle> lstBundles = null;
            string strError = "";
            Assert.True(BundleOperations.GetBundlesForRepository(filters ?? new SearchFilters(), repository, ref lstBundles, ref strError), strError);
            return lstBundles;
        }

        public static List<IComponent> Components(IRepository repository, SearchFilters filters = null)
        {
            List<IComponent> lstComponents = new List<IComponent>();
            string strError = "";
            Assert.True(ComponentOperations.GetComponentsForRepository(filters ?? new SearchFilters(), repository, ref lstComponents, ref strError), strError);
            return lstComponents;
        }

        public static IBundle Bundle(IRepository repository, string strID)
        {
            // Single throws unless exactly one bundle has the id, so a missing or duplicated id
            // fails the test.
            return Bundles(repository).Single(b => b.ID == strID);
        }

        public static IComponent Component(IRepository repository, string strFileName)
        {
            return Components(repository).Single(c => c.FileName == strFileName);
        }

        public static string ComponentsOf(IBundle bundle)
        {
            List<IComponent> lstComponents = null;
            string strError = "";
            Assert.True(ComponentOperations.GetComponentsForBundles(new SearchFilters(), new List<IBundle> { bundle }, ref lstComponents, ref strError), strError);
            return Names(lstComponents);
        }

        public static SearchFilters FiltersOf(params SearchFilterBase[] arrFilters)
        {
            SearchFilters filters = new SearchFilters();
            foreach (SearchFilterBase filter in arrFilters)
            {
                filters.AddFilter(filter);
            }
            return filters;
        }

        public static string Names(IEnumerable<IComponent> components)
        {
            // Ordinal ordering makes the string independent of culture and of the order the
            // library returns. For example "b.exe" and "A.exe" give "A.exe b.exe", because
            // uppercase sorts before lowercase.
            return string.Join(" ", components.Select(c => c.FileName).OrderBy(s => s, StringComparer.Ordinal));
        }

        public static string Ids(IEnumerable<IBundle> bundles)
        {
            return string.Join(" ", bundles.Select(b => b.ID).OrderBy(s => s, StringComparer.Ordinal));
        }

        /// <summary>
        /// Answers every HTTP request on 127.0.0.1, whatever host it names, with one body, until
        /// disposed, so it serves as a web server and as a proxy; Requests counts the requests.
        /// </summary>
        public sealed class Listener : IDisposable
        {
            /// <summary>
            /// Port 0 lets the operating system pick a free port, which the constructor reads back
            /// into Url.
            /// </summary>
            readonly TcpListener m_listener = new TcpListener(IPAddress.Loopback, 0);
            public readonly string Url;
            /// <summary>
            /// A public field, so that Interlocked.Increment can take it by ref from the server
            /// thread.
            /// </summary>
            public int Requests;

            public Listener(string strBody)
            {
                m_listener.Start();
                Url = "http://127.0.0.1:" + ((IPEndPoint)m_listener.LocalEndpoint).Port + "/";
                byte[] arrBody = Encoding.UTF8.GetBytes(strBody);
                // A background thread serves one connection at a time. It reads request lines up
                // to the blank line that ends the headers, ignores any body, counts the request
                // and writes a fixed HTTP/1.0 response with Connection: close. It answers whatever
                // URL was asked, so a proxy-style absolute URL gets the same body as a direct
                // request.
                new Thread(() =>
                {
                    try
                    {
                        while (true)
                        {
                            using (TcpClient client = m_listener.AcceptTcpClient())
                            using (NetworkStream stream = client.GetStream())
                            {
                                // ReadLine returns null at end of stream and an empty string for
                                // the blank line after the headers; either one ends the loop.
                                StreamReader reader = new StreamReader(stream, Encoding.ASCII);
                                while (!string.IsNullOrEmpty(reader.ReadLine()))
                                {
                                }
                                Interlocked.Increment(ref Requests);
                                byte[] arrHead = Encoding.ASCII.GetBytes("HTTP/1.0 200 OK\r\nContent-Length: " + arrBody.Length + "\r\nConnection: close\r\n\r\n");
                                stream.Write(arrHead, 0, arrHead.Length);
                                stream.Write(arrBody, 0, arrBody.Length);
                            }
                        }
                    }
                    catch (Exception)
                    {
                        // Stopped.
                    }
                }) { IsBackground = true }.Start();
            }

            public void Dispose()
            {
                // Stopping the listener makes the blocked AcceptTcpClient throw, and the catch
                // ends the thread. IsBackground keeps the thread from holding the process open.
                m_listener.Stop();
            }
        }
    }
}
