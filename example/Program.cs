/*
 * Loads one repository, registers it and refreshes its summary, then prints that summary followed
 * by a bundle table and a component list. The summary printed is whatever
 * RepositorySummaries.SelectedRepositorySummary holds once AddRepository and RefreshSummary have
 * run, so those two calls come first. Exit code 1 means the load failed; 0 means everything was
 * printed.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using Interfaces.Applications.Objects;
using RepositoryManager.Utilities.Filters;

namespace RepositoryManager.Utilities.Example
{
    /// <summary>
    /// Loads a repository file (by default the stand-in's sample), adds it to the loaded
    /// repositories, and prints its summary, its bundles and its components.
    /// </summary>
    static class Program
    {
        static int Main(string[] args)
        {
            // With no argument, the path is built from the application's base directory rather
            // than the current working directory, so the sample is found wherever the program is
            // started from.
            string strPath = args.Length > 0 ? args[0] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "sample", "Sample.xml");
            IRepository repository = null;
            string strError = "";
            // If loading fails, its reason is left in strError, written to standard error, and the
            // program stops before anything is registered.
            if (!Utility.LoadRepository(strPath, false, ref repository, ref strError))
            {
                Console.Error.WriteLine(strError);
                return 1;
            }
            LoadedRepositories.AddRepository(repository, true);
            RepositorySummaries.RefreshSummary(repository);

            RepositoryInformation info = RepositorySummaries.SelectedRepositorySummary;
            Console.WriteLine("Repository:        {0}", info.Name);
            Console.WriteLine("Bundles:           {0}", info.NumBundles);
            Console.WriteLine("Components:        {0}", info.NumComponents);
            Console.WriteLine("System models:     {0}", info.SystemModels);
            Console.WriteLine("Form factors:      {0}", info.FormFactor);
            Console.WriteLine("Line of business:  {0}", info.LineOfBusiness);
            Console.WriteLine("Operating systems: {0}", info.OperatingSystems);
            Console.WriteLine("Unassigned:        {0}", info.UnAssignedComponents ? "yes" : "no");

            Console.WriteLine();
            Console.WriteLine("Bundles (author, ID, name, version, OS):");
            List<IBundle> lstBundles = null;
            // The filter set passed here is empty, with no filters added. The bundle list argument
            // starts as null, and the rows are read by column name from the first table of the
            // returned DataSet.
            DataSet dsBundles = BundleOperations.GetBundlesData(new SearchFilters(), repository, ref lstBundles, ref strError);
            foreach (DataRow row in dsBundles.Tables[0].Rows)
            {
                // The first four columns are left-aligned in fields of 8, 36, 20 and 5 characters.
                // Longer values are not cut, so they push the later columns to the right.
                Console.WriteLine("  {0,-8} {1,-36} {2,-20} {3,-5} {4}", row["Author"], row["BundleId"], row["Name"], row["Version"], row["OS"]);
            }

            Console.WriteLine();
            Console.WriteLine("Components (* in no bundle):");
            List<IComponent> lstUnAssigned = new List<IComponent>();
            // lstUnAssigned starts empty and is passed by reference. The loop below marks a
            // component with * when List.Contains, which compares with Equals, finds it in this
            // list.
            ComponentOperations.GetUnAssignedComponentsForRepository(new SearchFilters(), repository, ref lstUnAssigned, ref strError);
            // Every component in the summary is listed, not only the unassigned ones. The first
            // column is either * or a space, so the other columns stay aligned.
            foreach (IComponent component in info.Components)
            {
                Console.WriteLine("  {0} {1,-18} {2,-5} {3,-9} {4}", lstUnAssigned.Contains(component) ? "*" : " ",
                                  component.FileName, component.Version, component.UpdateType, component.Description);
            }
            return 0;
        }
    }
}
