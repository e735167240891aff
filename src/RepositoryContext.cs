/*
 * Keeps bundle and component lists, and the user's selection, separately for each repository in a
 * static dictionary keyed by LoadedRepositories.SelectedRepository. Every static accessor of
 * RepositoryContext looks up the currently selected repository at call time, so changing that
 * repository changes which RepositoryContextData all reads and writes reach. The list setters
 * create the per-repository entry on their first non-null write, and the getters return null (or
 * false) until that entry exists. Selections are stored as ID strings and resolved to bundle or
 * component objects on every read, which also drops IDs whose object is no longer in the list.
 */
using Interfaces.Applications.Objects;
using System.Collections.Generic;

namespace RepositoryManager.Utilities
{
    /// <summary>
    /// Per-repository holder. Each list field is created once in the constructor and never
    /// replaced: the setters refill it in place, so a list reference a caller got from a getter
    /// keeps following later sets. Getters hand out that live list, so Add or Remove on it changes
    /// the stored state directly.
    /// </summary>
    public class RepositoryContextData
    {
        private List<IBundle> m_lstBundles;
        private List<IComponent> m_lstComponents;
        private List<IComponent> m_lstSelectedComponents;
        private List<IBundle> m_lstSelectedBundles;
        private List<string> m_lstSelectedBundleIds;
        private List<string> m_lstSelectedComponentIds;
        /// <summary>
        /// Plain flags; nothing in this class ties them to the contents of the ID lists.
        /// </summary>
        private bool m_bAllBundlesSelected;
        private bool m_bAllComponentsSelected;

        public RepositoryContextData()
        {
            m_lstBundles = new List<IBundle>();
            m_lstComponents = new List<IComponent>();
            m_lstSelectedBundleIds = new List<string>();
            m_lstSelectedBundles = new List<IBundle>();
            m_lstSelectedComponentIds = new List<string>();
            m_lstSelectedComponents = new List<IComponent>();
        }

        public List<IBundle> Bundles
        {
            get
            {
                return m_lstBundles;
            }
            set
            {
                if (value != null)
                {
                    // The copy is taken before Clear because value may be the very list stored in
                    // m_lstBundles, for example a caller passing back what the getter returned;
                    // clearing first would empty the source, and AddRange would then add nothing.
                    // A null value is ignored and leaves the current contents.
                    List<IBundle> lstTempBundle = new List<IBundle>(value);
                    m_lstBundles.Clear();
                    m_lstBundles.AddRange(lstTempBundle);
                }
            }
        }

        public List<IComponent> Components
        {
            get
            {
                return m_lstComponents;
            }
            set
            {
                if (value != null)
                {
                    // Same copy-then-clear step as in Bundles; the pattern repeats in every list
                    // setter below.
                    List<IComponent> lstTempComponent = new List<IComponent>(value);
                    m_lstComponents.Clear();
                    m_lstComponents.AddRange(lstTempComponent);
                }
            }
        }

        public List<IComponent> SelectedComponents
        {
            get
            {
                return m_lstSelectedComponents;
            }
            set
            {
                if (value != null)
                {
                    List<IComponent> lstTempComponent = new List<IComponent>(value);
                    m_lstSelectedComponents.Clear();
                    m_lstSelectedComponents.AddRange(lstTempComponent);
                }
            }
        }

        public List<IBundle> SelectedBundles
        {
            get
            {
                return m_lstSelectedBundles;
            }
            set
            {
                if (value != null)
                {
                    List<IBundle> lstTempBundle = new List<IBundle>(value);
                    m_lstSelectedBundles.Clear();
                    m_lstSelectedBundles.AddRange(lstTempBundle);
                }
            }
        }

        public List<string> SelectedBundleIds
        {
            get
            {
                return m_lstSelectedBundleIds;
            }
            set
            {
                if (value != null)
                {
                    List<string> lstTempBundleId = new List<string>(value);
                    m_lstSelectedBundleIds.Clear();
                    m_lstSelectedBundleIds.AddRange(lstTempBundleId);
                }
            }
        }

        public List<string> SelectedComponentIds
        {
            get
            {
                return m_lstSelectedComponentIds;
            }
            set
            {
                if (value != null)
                {
                    List<string> lstTempComponentId = new List<string>(value);
                    m_lstSelectedComponentIds.Clear();
                    m_lstSelectedComponentIds.AddRange(lstTempComponentId);
                }
            }
        }

        public bool AllBundlesSelected
        {
            get
            {
                return m_bAllBundlesSelected;
            }
            set
            {
                m_bAllBundlesSelected = value;
            }
        }

        public bool AllComponentsSelected
        {
            get
            {
                return m_bAllComponentsSelected;
            }
            set
            {
                m_bAllComponentsSelected = value;
            }
        }
    }

    public static class RepositoryContext
    {
        /// <summary>
        /// One entry per repository, created lazily by the list setters. Lookups use the repository
        /// object's equality as the key, and a null SelectedRepository makes ContainsKey throw
        /// ArgumentNullException, so every accessor needs a repository to be selected.
        /// </summary>
        static Dictionary<IRepository, RepositoryContextData> m_hashSelections;

        static RepositoryContext()
        {
            m_hashSelections = new Dictionary<IRepository, RepositoryContextData>();
        }

        public static List<IBundle> Bundles
        {
            get
            {
                // Returns the stored live list, so callers may edit it in place; null means no
                // entry exists yet for this repository, not an empty list.
                if (m_hashSelections.ContainsKey(LoadedRepositories.SelectedRepository))
                {
                    return m_hashSelections[LoadedRepositories.SelectedRepository].Bundles;
                }
                return null;
            }
            set
            {
                if (value != null)
                {
                    // The first write for this repository creates its entry; later writes refill
                    // the existing lists through RepositoryContextData's copying setter. A null
                    // value creates nothing.
                    if (!m_hashSelections.ContainsKey(LoadedRepositories.SelectedRepository))
                    {
                        RepositoryContextData contextData = new RepositoryContextData();
                        contextData.Bundles = value;
                        m_hashSelections.Add(LoadedRepositories.SelectedRepository, contextData);
                    }
                    else
                    {
                        m_hashSelections[LoadedRepositories.SelectedRepository].Bundles = value;
                    }
                }
            }
        }

        /// <summary>
        /// Resolves each stored bundle ID through GetBundle. The loop runs backwards so that
        /// RemoveAt(i) only shifts entries already visited. IDs with no matching bundle are removed
        /// from the stored list, so reading SelectedBundles changes state. The result comes out in
        /// reverse ID order: with IDs [a, b, c] and only bundles a and c present, it returns [c, a]
        /// and leaves the IDs as [a, c].
        /// </summary>
        static List<IBundle> GetSelectedBundles()
        {
            List<IBundle> lstSelectedBundles = new List<IBundle>();
            for (int i = SelectedBundleIds.Count - 1; i >= 0; i--)
            {
                string strBundleId = SelectedBundleIds[i];
                IBundle bundle = GetBundle(strBundleId);
                if (bundle != null)
                {
                    lstSelectedBundles.Add(bundle);
                }
                else
                {
                    SelectedBundleIds.RemoveAt(i);
                }
            }
            return lstSelectedBundles;
        }

        /// <summary>
        /// Returns the current repository's bundles whose ID does not appear in lstBundles;
        /// matching is by ID, not by object. Dictionary.Add throws ArgumentException if two bundles
        /// in Bundles share an ID, and Bundles must not be null, since foreach over it would throw.
        /// The order of the result follows Dictionary.Values, which makes no ordering promise.
        /// </summary>
        public static List<IBundle> GetBundlesNotInList(List<IBundle> lstBundles)
        {
            Dictionary<string, IBundle> dictBundles = new Dictionary<string, IBundle>();
            foreach (IBundle bundle in Bundles)
            {
                dictBundles.Add(bundle.ID, bundle);
            }

            foreach (IBundle bundle in lstBundles)
            {
                if (dictBundles.ContainsKey(bundle.ID))
                {
                    dictBundles.Remove(bundle.ID);
                }
            }

            return new List<IBundle>(dictBundles.Values);
        }

        /// <summary>
        /// Linear search with ordinal string equality; it returns the first bundle with that ID, or
        /// null. An entry must exist for the current repository, because foreach over a null
        /// Bundles throws.
        /// </summary>
        public static IBundle GetBundle(string strBundleId)
        {
            foreach (IBundle bundle in Bundles)
            {
                if (bundle.ID == strBundleId)
                {
                    return bundle;
                }
            }
            return null;
        }

        /// <summary>
        /// Goes through SelectedBundles, so each call rebuilds the selection and prunes stale IDs
        /// before searching it.
        /// </summary>
        public static IBundle GetSelectedBundle(string strBundleId)
        {
            foreach (IBundle bundle in SelectedBundles)
            {
                if (bundle.ID == strBundleId)
                {
                    return bundle;
                }
            }
            return null;
        }

        /// <summary>
        /// Read-only, and the list is rebuilt on every get, so adding to it changes nothing; change
        /// the selection through SelectedBundleIds or AddSelectedBundleId.
        /// </summary>
        public static List<IBundle> SelectedBundles
        {
            get
            {
                if (m_hashSelections.ContainsKey(LoadedRepositories.SelectedRepository))
                {
                    return GetSelectedBundles();
                }
                return null;
            }
        }

        /// <summary>
        /// These IDs are the stored selection. Setting them replaces the contents of the existing
        /// list, or creates the repository's entry if none exists.
        /// </summary>
        public static List<string> SelectedBundleIds
        {
            get
            {
                if (m_hashSelections.ContainsKey(LoadedRepositories.SelectedRepository))
                {
                    return m_hashSelections[LoadedRepositories.SelectedRepository].SelectedBundleIds;
                }
                return null;
            }
            set
            {
                if (value != null)
                {
                    if (!m_hashSelections.ContainsKey(LoadedRepositories.SelectedRepository))
                    {
                        RepositoryContextData contextData = new RepositoryContextData();
                        contextData.SelectedBundleIds = value;
                        m_hashSelections.Add(LoadedRepositories.SelectedRepository, contextData);
                    }
                    else
                    {
                        m_hashSelections[LoadedRepositories.SelectedRepository].SelectedBundleIds = value;
                    }
                }
            }
        }

        /// <summary>
        /// Same lazy-entry rules as Bundles. Throughout this class a component is identified by its
        /// FileName rather than by a separate ID.
        /// </summary>
        public static List<IComponent> Components
        {
            get
            {
                if (m_hashSelections.ContainsKey(LoadedRepositories.SelectedRepository))
                {
                    return m_hashSelections[LoadedRepositories.SelectedRepository].Components;
                }
                return null;
            }
            set
            {
                if (value != null)
                {
                    if (!m_hashSelections.ContainsKey(LoadedRepositories.SelectedRepository))
                    {
                        RepositoryContextData contextData = new RepositoryContextData();
                        contextData.Components = value;
                        m_hashSelections.Add(LoadedRepositories.SelectedRepository, contextData);
                    }
                    else
                    {
                        m_hashSelections[LoadedRepositories.SelectedRepository].Components = value;
                    }
                }
            }
        }

        /// <summary>
        /// Mirror of GetSelectedBundles for components: a backward loop, file names that no longer
        /// resolve are dropped from SelectedComponentIds, and the result comes out in reverse
        /// order.
        /// </summary>
        static List<IComponent> GetSelectedComponents()
        {
            List<IComponent> lstSelectedComponents = new List<IComponent>();
            for (int i = SelectedComponentIds.Count - 1; i >= 0; i--)
            {
                string strComponentId = SelectedComponentIds[i];
                IComponent component = GetComponent(strComponentId);
                if (component != null)
                {
                    lstSelectedComponents.Add(component);
                }
                else
                {
                    SelectedComponentIds.RemoveAt(i);
                }
            }
            return lstSelectedComponents;
        }

        /// <summary>
        /// Matches on FileName with ordinal equality and returns the first hit or null; the stored
        /// component IDs are these file names.
        /// </summary>
        public static IComponent GetComponent(string strComponentId)
        {
            foreach (IComponent component in Components)
            {
                if (component.FileName == strComponentId)
                {
                    return component;
                }
            }
            return null;
        }

        public static IComponent GetSelectedComponent(string strComponentId)
        {
            foreach (IComponent component in SelectedComponents)
            {
                if (component.FileName == strComponentId)
                {
                    return component;
                }
            }
            return null;
        }

        /// <summary>
        /// Rebuilt on every get, like SelectedBundles, so edits to the returned list are not kept.
        /// </summary>
        public static List<IComponent> SelectedComponents
        {
            get
            {
                if (m_hashSelections.ContainsKey(LoadedRepositories.SelectedRepository))
                {
                    return GetSelectedComponents();
                }
                return null;
            }
        }

        public static List<string> SelectedComponentIds
        {
            get
            {
                if (m_hashSelections.ContainsKey(LoadedRepositories.SelectedRepository))
                {
                    return m_hashSelections[LoadedRepositories.SelectedRepository].SelectedComponentIds;
                }
                return null;
            }
            set
            {
                if (value != null)
                {
                    if (!m_hashSelections.ContainsKey(LoadedRepositories.SelectedRepository))
                    {
                        RepositoryContextData contextData = new RepositoryContextData();
                        contextData.SelectedComponentIds = value;
                        m_hashSelections.Add(LoadedRepositories.SelectedRepository, contextData);
                    }
                    else
                    {
                        m_hashSelections[LoadedRepositories.SelectedRepository].SelectedComponentIds = value;
                    }
                }
            }
        }

        /// <summary>
        /// Unlike the list setters, this setter never creates an entry: before any list has been
        /// set for the repository, the value is dropped and the getter keeps returning false.
        /// </summary>
        public static bool AllBundlesSelected
        {
            get
            {
                if (m_hashSelections.ContainsKey(LoadedRepositories.SelectedRepository))
                {
                    return m_hashSelections[LoadedRepositories.SelectedRepository].AllBundlesSelected;
                }
                return false;
            }
            set
            {
                if (m_hashSelections.ContainsKey(LoadedRepositories.SelectedRepository))
                {
                    m_hashSelections[LoadedRepositories.SelectedRepository].AllBundlesSelected = value;
                }
            }
        }

        public static bool AllComponentsSelected
        {
            get
            {
                if (m_hashSelections.ContainsKey(LoadedRepositories.SelectedRepository))
                {
                    return m_hashSelections[LoadedRepositories.SelectedRepository].AllComponentsSelected;
                }
                return false;
            }
            set
            {
                if (m_hashSelections.ContainsKey(LoadedRepositories.SelectedRepository))
                {
                    m_hashSelections[LoadedRepositories.SelectedRepository].AllComponentsSelected = value;
                }
            }
        }

        /// <summary>
        /// Keeps the ID list free of duplicates with a linear Contains check. An entry must exist,
        /// otherwise SelectedBundleIds is null and the call throws NullReferenceException.
        /// </summary>
        public static void AddSelectedBundleId(string strBundleId)
        {
            if (!SelectedBundleIds.Contains(strBundleId))
            {
                SelectedBundleIds.Add(strBundleId);
            }
        }

        public static void AddSelectedComponentId(string strComponentId)
        {
            if (!SelectedComponentIds.Contains(strComponentId))
            {
                SelectedComponentIds.Add(strComponentId);
            }
        }

        /// <summary>
        /// Adds the ID of every current bundle to the selection without clearing it first, so IDs
        /// already selected stay and duplicates are skipped. The AllBundlesSelected flag is not
        /// touched.
        /// </summary>
        public static void SelectAllBundles()
        {
            foreach (IBundle bundle in Bundles)
            {
                AddSelectedBundleId(bundle.ID);
            }
        }

        /// <summary>
        /// Same as SelectAllBundles, selecting each component by its FileName;
        /// AllComponentsSelected is left unchanged.
        /// </summary>
        public static void SelectAllComponents()
        {
            foreach (IComponent component in Components)
            {
                AddSelectedComponentId(component.FileName);
            }
        }
    }
}
