using System;
using System.Collections.Generic;
using System.Windows.Forms;
using RepositoryManager.Utilities.Filters;
using Interfaces.Applications.Objects;

namespace RepositoryManager.Utilities
{
    /// <summary>
    /// A class for implementing global actions for the repository manager.
    /// </summary>
    public static class SharedEvents
    {
        #region OnButtonClickDelegates
        /// <summary>
        /// An event that is raised when the OnSaveFilters button is clicked
        /// </summary>
        public static event ButtonClickDelegate OnSaveFilters;
        /// <summary>
        /// An event that is raised when the OnManageFilters button is clicked
        /// </summary>
        public static event ButtonClickDelegate OnManageFilters;
        /// <summary>
        /// An event that is raised when the OnClearFilter button is clicked
        /// </summary>
        public static event ButtonClickDelegate OnClearFilter;
        /// <summary>
        /// An event that is raised when the OnAddBundles button is clicked
        /// </summary>
        public static event ButtonClickDelegate OnAddBundles;
        /// <summary>
        /// An event that is raised when the OnAddComponents button is clicked
        /// </summary>
        public static event ButtonClickDelegate OnAddComponents;
        /// <summary>
        /// An event that is raised when the OnRemoveBundles button is clicked
        /// </summary>
        public static event ButtonClickDelegate OnRemoveBundles;
        /// <summary>
        /// An event that is raised when the OnRemoveComponents button is clicked
        /// </summary>
        public static event ButtonClickDelegate OnRemoveComponents;
        /// <summary>
        /// An event that is raised when the OnExportComponents button is clicked
        /// </summary>
        public static event ButtonClickDelegate OnExportComponents;
        /// <summary>
        /// An event that is raised when the OnDownloadComponents button is clicked
        /// </summary>
        public static event ButtonClickDelegate OnDownloadComponents;
        /// <summary>
        /// An event that is raised when the OnExportBundles button is clicked
        /// </summary>
        public static event ButtonClickDelegate OnExportBundles;
        /// <summary>
        /// An event that is raised when the OnBundleProperties button is clicked
        /// </summary>
        public static event ButtonClickDelegate OnBundleProperties;
        /// <summary>
        /// An event that is raised when the OnComponentProperties button is clicked
        /// </summary>
        public static event ButtonClickDelegate OnComponentProperties;
        /// <summary>
        /// An event that is raised when the OnCloneBundles button is clicked
        /// </summary>
        public static event ButtonClickDelegate OnCloneBundles;
        /// <summary>
        /// An event that is raised when the OnCompareBundles button is clicked
        /// </summary>
        public static event ButtonClickDelegate OnCompareBundles;
        #endregion

        #region OnButtonStateChanged
        /// <summary>
        /// An event that is raised when the state of the components buttons changes
        /// </summary>
        public static event ButtonStateChangedDelegate OnEnableComponentsButtons;
        /// <summary>
        /// An event that is raised when the state of the bundles buttons changes
        /// </summary>
        public static event ButtonStateChangedDelegate OnEnableBundlesButtons;
        #endregion

        #region OnButtonClickAddBundles        

        /// <summary>
        /// An event to handle the clicking of the next button on the Import Bundles view
        /// </summary>
        public static event ButtonClickDelegate OnImportBundleWindowNextClick;

        /// <summary>
        /// An event to handle the clicking of the next button on the Export Components view
        /// </summary>
        public static event ButtonClickDelegate OnExportComponentWindowNextClick;

        /// <summary>
        /// An event to handle the refreshing of the bundles view
        /// </summary>
        public static event RefreshContentViewDelegate OnRefreshBundlesView;

        /// <summary>
        /// An event to handle the refreshing of the BundlesToolBar
        /// </summary>
        public static event RefreshContentViewDelegate OnRefreshBundlesToolBar;

        /// <summary>
        /// An event handler for resetting the bundles toolbar
        /// </summary>
        public static event ResetToolBarDelegate OnResetBundlesToolBar;

        /// <summary>
        /// An event to handle the refreshing of the components view
        /// </summary>
        public static event RefreshContentViewDelegate OnRefreshComponentsViews;

        /// <summary>
        /// An event to handle the refreshing of the ComponentsToolBar
        /// </summary>
        public static event RefreshContentViewDelegate OnRefreshComponentsToolBar;

        /// <summary>
        /// An event handler for resetting the components toolbar
        /// </summary>
        public static event ResetToolBarDelegate OnResetComponentsToolBar;

        /// <summary>
        /// An event handler for deselecting all bundles from the BundleCart
        /// </summary>
        public static event ButtonClickDelegate OnDeSelectAllBundles;

        /// <summary>
        /// An event handler for deselecting all components from the ComponentCart
        /// </summary>
        public static event ButtonClickDelegate OnDeSelectAllComponents;

        /// <summary>
        /// An event handler for setting the current bundles from the bundle cart
        /// </summary>
        public static event SetBundlesDelegate OnSetBundles;

        /// <summary>
        /// An event handler for handling a double click on the bundle row
        /// </summary>
        public static event RowDoubleClickDelegate OnBundlesRowDoubleClick;

        /// <summary>
        /// An event handler for handling a double click on the component row
        /// </summary>
        public static event RowDoubleClickDelegate OnComponentsRowDoubleClick;

        /// <summary>
        /// An event handler for handling a click on the bundle count link label
        /// </summary>
        public static event ButtonClickDelegate OnBundlesCountLink;

        /// <summary>
        /// An event handler for handling a click on the components count link label
        /// </summary>
        public static event ButtonClickDelegate OnComponentsCountLink;

        /// <summary>
        /// An event handler for handling the clicking of the bundles tab
        /// </summary>
        public static event ButtonClickDelegate OnBundlesTabClick;

        /// <summary>
        /// An event handler for handling the clicking of the components tab
        /// </summary>
        public static event ButtonClickDelegate OnComponentsTabClick;

        /// <summary>
        /// An event handler to handle the selection of the Bundles tab on the toolbar
        /// </summary>
        public static event ButtonClickDelegate OnSelectBundlesTab;

        /// <summary>
        /// An event handler for handling the selection of the Components tab on the toolbar
        /// </summary>
        public static event ButtonClickDelegate OnSelectComponentsTab;

        /// <summary>
        /// An event handler for report the bundle disclaimer
        /// </summary>
        public static event ShowBundleDisclaimerDelegate OnShowBundleDisclaimer;
        #endregion

        #region OnRepositoryButtonClick
        /// <summary>
        /// An event handler when a repository is added to the list
        /// </summary>
        public static event ItemAddedDelegate OnRepositoryAdded;
        /// <summary>
        /// An event that is raised when the OnAddRepository button is clicked
        /// </summary>
        public static event ButtonClickDelegate OnAddRepository;
        /// <summary>
        /// An event handler when the repository list selection changes
        /// </summary>
        public static event SelectionChangedDelegate OnRepsitorySelectionChanged;
        /// <summary>
        /// An event handler when the remove repository button is clicked.
        /// </summary>
        public static event ButtonClickDelegate OnRemoveRepository; 
        /// <summary>
        /// An event handler when remove repository from list is clicked.
        /// </summary>
        public static event ButtonClickDelegate OnRemoveRepositoryFromList;
        /// <summary>
        /// An event handler when repository details button is clicked.
        /// </summary>
        public static event ButtonClickDelegate OnRepositoryDetails;
        /// <summary>
        /// An event handler when repository compare is clicked.
        /// </summary>
        public static event ButtonClickDelegate OnRepositoryCompare;
        /// <summary>
        /// An event handler when repository export xml button is clicked.
        /// </summary>
        public static event ButtonClickDelegate OnExportRepositoryXML;
        /// <summary>
        /// An event handler to handle a remove repository at index event.
        /// </summary>
        public static event RemoveAtDelegate OnRemoveRepositoryAt;
        /// <summary>
        /// An event to handle a repository selected index event.
        /// </summary>
        public static event SetSelectedIndexDelegate OnSelectedIndex;
        /// <summary>
        /// An event to handle the refreshment of the repository summary view.
        /// </summary>
        public static event SetRepositorySummaryDelegate OnRefreshRepositorySummary;
        #endregion       

        #region OnSearchFilterEvents
        /// <summary>
        /// An event handler for when the search filters component is initialized
        /// </summary>
        public static event SetSearchFiltersDelegate OnSetSearchFilters;
        /// <summary>
        /// An event handler for when the search filter component is initialized
        /// </summary>
        public static event SetSearchFilterDelegate OnSetSearchFilter;
        /// <summary>
        /// An event handler for when a search filter is selected
        /// </summary>
        public static event SetSelectedFilterDelegate OnSetSelectedFilter;
        /// <summary>
        /// An event handler for when the filter is changed
        /// </summary>
        public static event SearchFilterChangedDelegate OnSearchFilterChanged;
        /// <summary>
        /// An event handler for when a search filter is added
        /// </summary>
        public static event AddSearchFilterDelegate OnAddSearchFilter;
        /// <summary>
        /// An event handler for when a search filter is removed
        /// </summary>
        public static event RemoveSearchFilterDelegate OnRemoveSearchFilter;
        /// <summary>
        /// An event handler for when the set search button is pressed
        /// </summary>
        public static event ButtonClickDelegate OnSetSearch;
        #endregion

        #region OnCLickEvents

        #region OnButtonClickEvents
        /// <summary>
        /// Execute the save filters click event on subscribers.
        /// </summary>
        public static void SaveFilters()
        {
            // Raising with no subscribers is a no-op. The same check-then-invoke pattern is used
            // by every raise method below. Handlers run synchronously on the calling thread in
            // subscription order, and nothing here marshals to the UI thread. An exception thrown
            // by one handler stops the remaining handlers and reaches the caller. The events are
            // static, so every subscribed handler keeps its target form alive until it
            // unsubscribes.
            if (OnSaveFilters != null)
                OnSaveFilters();
        }

        /// <summary>
        /// Execute the manage filters click event on subscribers.
        /// </summary>
        public static void ManageFilters()
        {
            if (OnManageFilters != null)
                OnManageFilters();
        }       

        /// <summary>
        /// Execute the clear filters click event on subscribers.
        /// </summary>
        public static void ClearFilters()
        {
            if (OnClearFilter != null)
                OnClearFilter();
        }

        /// <summary>
        /// Execute the add bundles click event on subscribers.
        /// </summary>
        public static void AddBundles()
        {
            if (OnAddBundles != null)
                OnAddBundles();
        }        

        /// <summary>
        /// Execute the add components click event on subscribers.
        /// </summary>
        public static void AddComponents()
        {
            if (OnAddComponents != null)
                OnAddComponents();
        }        

        /// <summary>
        /// Execute the export bundles on subscribers.
        /// </summary>
        public static void ExportBundles()
        {
            if (OnExportBundles != null)
                OnExportBundles();
        }

        /// <summary>
        /// Execute the export components on subscribers.
        /// </summary>
        public static void ExportComponents()
        {
            if (OnExportComponents != null)
                OnExportComponents();
        }

        /// <summary>
        /// Execute the download components event on subscribers
        /// </summary>
        public static void DownloadComponents()
        {
            if (OnDownloadComponents != null)
                OnDownloadComponents();
        }

        /// <summary>
        /// Execute the compare bundles on subscribers.
        /// </summary>
        public static void CompareBundles()
        {
            if (OnCompareBundles != null)
                OnCompareBundles();
        }

        /// <summary>
        /// Execute the clone bundles on subscribers.
        /// </summary>
        public static void CloneBundles()
        {
            if (OnCloneBundles != null)
                OnCloneBundles();
        }        

        /// <summary>
        /// Execute the properties data view on subscribers.
        /// </summary>
        public static void ComponentProperties()
        {
            if (OnComponentProperties != null)
                OnComponentProperties();
        }

        /// <summary>
        /// Execute the properties data view on subscribers.
        /// </summary>
        public static void BundleProperties()
        {
            if (OnBundleProperties != null)
                OnBundleProperties();
        }

        /// <summary>
        /// Get the bundle disclaimer
        /// </summary>
        /// <param name="strError">An error message if the user has no access</param>
        /// <returns>True if the user has access, false otherwise</returns>
        public static bool BundleDisclaimer(List<IBundle> lstBundles, ref string strError)
        {
            // The result starts as false, so with no disclaimer subscriber the caller is always
            // told that access was not granted.
            bool bRet = false;
            // When no handler is attached, strError is left exactly as the caller passed it in.
            if (OnShowBundleDisclaimer != null)
            {
                // If several handlers are attached, each one runs and receives the same ref
                // string, so a later handler sees whatever an earlier one wrote. Only the last
                // handler's return value reaches bRet. For example, handlers returning true and
                // then false give false.
                bRet = OnShowBundleDisclaimer(lstBundles, ref strError);
            }
            // The caller must look at strError only when the result is false, since a handler that
            // grants access may leave it untouched.
            return bRet;
        }

        /// <summary>
        /// Execute the remove bundles on subscribers.
        /// </summary>
        public static void RemoveBundles()
        {
            if (OnRemoveBundles != null)
                OnRemoveBundles();
        }

        /// <summary>
        /// Execute the remove components on subscribers.
        /// </summary>
        public static void RemoveComponents()
        {
            if (OnRemoveComponents != null)
                OnRemoveComponents();
        }
        #endregion

        #region OnButtonStateChangedEvents
        /// <summary>
        /// Execute the enable buttons event.
        /// </summary>
        public static void EnableBundlesButtons(int iState)
        {
            // iState is forwarded unchanged to every subscriber. Bundles and components have
            // separate events, so raising one never affects the buttons of the other.
            if (OnEnableBundlesButtons != null)
                OnEnableBundlesButtons(iState);
        }

        /// <summary>
        /// Execute the enable buttons event.
        /// </summary>
        public static void EnableComponentsButtons(int iState)
        {
            // This mirrors the bundles case. Only the components buttons listeners are called.
            if (OnEnableComponentsButtons != null)
                OnEnableComponentsButtons(iState);
        }
        #endregion

        #region OnSearchFilterEvents
        /// <summary>
        /// Execute the clicking of bundles count link event on subscribers.
        /// </summary>
        public static void BundlesCountClick()
        {
            // The count link and the tab click are separate events, so a handler subscribed to one
            // does not run for the other.
            if (OnBundlesCountLink != null)
                OnBundlesCountLink();
        }

        /// <summary>
        /// Execute the clicking of components count link event on subscribers.
        /// </summary>
        public static void ComponentsCountClick()
        {
            if (OnComponentsCountLink != null)
                OnComponentsCountLink();
        }

        /// <summary>
        /// Execute the OnSetSearch event
        /// </summary>
        public static void SetSearch()
        {
            // This carries no filter data. Subscribers must already hold the filter state, for
            // example from an earlier SearchFilterChanged.
            if (OnSetSearch != null)
                OnSetSearch();
        }
        #endregion
        #endregion

        #region Repository Detail Window
        /// <summary>
        /// An event subscriber that handles report the added repository on the list required by Repository Detail events.
        /// </summary>
        public static void AddRepositoryToList(ListItem item, bool bSelected)
        {
            // The item and flag are forwarded as given, so adding the same item twice raises the
            // event twice.
            if (OnRepositoryAdded != null)
                OnRepositoryAdded(item, bSelected);
        }

        /// <summary>
        /// execute the Add Repository event
        /// </summary>
        public static void AddRepository()
        {
            if (OnAddRepository != null)
                OnAddRepository();
        }

        /// <summary>
        /// An event subscriber that handles report the repository list selection changed event required by RepositoryDetails.
        /// </summary>
        public static void RepositorySelectionChanged(ListItem item, int index)
        {
            // The raise goes through OnRepsitorySelectionChanged, so a subscriber must attach to
            // that exact member name.
            if (OnRepsitorySelectionChanged != null)
                OnRepsitorySelectionChanged(item, index);
        }

        /// <summary>
        /// An event subscriber that handles report the remove repository button click required by RepositoryDetails.
        /// </summary>
        public static void RemoveRepository()
        {
            // RemoveRepository and RemoveRepositoryFromList are distinct events, and raising one
            // never triggers the other.
            if (OnRemoveRepository != null)
                OnRemoveRepository();
        }

        /// <summary>
        /// Execute the remove repository from list event.
        /// </summary>
        public static void RemoveRepositoryFromList()
        {
            if (OnRemoveRepositoryFromList != null)
                OnRemoveRepositoryFromList();
        }

        /// <summary>
        /// Execute the repository details event.
        /// </summary>
        public static void OpenRepositoryDetails()
        {
            if (OnRepositoryDetails != null)
                OnRepositoryDetails();
        }

        /// <summary>
        /// Execute the repository compare event.
        /// </summary>
        public static void OpenRepositoryCompare()
        {
            if (OnRepositoryCompare != null)
                OnRepositoryCompare();
        }

        /// <summary>
        /// Execute the export repository xml event.
        /// </summary>
        public static void ExportRepositoryXML()
        {
            if (OnExportRepositoryXML != null)
                OnExportRepositoryXML();
        }

        /// <summary>
        /// An event subscriber that handles report the remove repository at index event required by RepositoryDetails.
        /// </summary>
        public static void RemoveRepositoryAt(int index)
        {
            // The index is not range-checked before it is forwarded.
            if (OnRemoveRepositoryAt != null)
                OnRemoveRepositoryAt(index);
        }

        /// <summary>
        /// Execute the set selected index event.
        /// </summary>
        public static void SetSelectedIndex(int index)
        {
            // This forwards only an index. Subscribers that also need the item must look it up
            // themselves.
            if (OnSelectedIndex != null)
                OnSelectedIndex(index);
        }

        /// <summary>
        /// Execute the refresh repository summary event.
        /// </summary>
        public static void RefreshRepositorySummary(RepositoryInformation info)
        {
            // info is forwarded without a null check, so a subscriber receives whatever the caller
            // supplied.
            if (OnRefreshRepositorySummary != null)
                OnRefreshRepositorySummary(info);
        }
        #endregion

        #region Search Filter EventSubscribers
        /// <summary>
        /// A subscriber for message SearchFilters required serialized filters list.
        /// </summary>
        public static void SetSearchFilters(List<object> lstFilters)
        {
            // The list reference itself is handed to every subscriber. A subscriber that changes
            // it changes what later subscribers see.
            if (OnSetSearchFilters != null)
                OnSetSearchFilters(lstFilters);
        }

        /// <summary>
        /// A subscriber for message SearchFilter required changed search filter.
        /// </summary>
        public static void SearchFilterChanged(SearchFilters searchFilters, SerializedFilter selectedFilter)
        {
            // Subscribers receive the same instances the caller holds, so edits made by one
            // handler are visible to the rest and to the caller.
            if (OnSearchFilterChanged != null)
                OnSearchFilterChanged(searchFilters, selectedFilter);
        }

        /// <summary>
        /// A subscriber for message SearchFilters required add filter.
        /// </summary>
        public static void AddSearchFilter(SerializedFilter selectedFilter, bool bSavedAs)
        {
            // The filter is forwarded as given, and nothing here prevents adding a duplicate.
            if (OnAddSearchFilter != null)
                OnAddSearchFilter(selectedFilter, bSavedAs);
        }

        /// <summary>
        /// A subscriber for message SearchFilters required remove search filter.
        /// </summary>
        public static void RemoveSearchFilter(SerializedFilter filter)
        {
            // Whether removing an unknown filter is an error is left to the subscriber.
            if (OnRemoveSearchFilter != null)
                OnRemoveSearchFilter(filter);
        }

        /// <summary>
        /// A subscriber for message SearchFilter required set search filter.
        /// </summary>
        public static void SetSearchFilter(SearchFilters searchFilters)
        {
            // This sets the whole filter set, while SetSelectedFilter sets only the chosen filter.
            // Callers that need both must raise both.
            if (OnSetSearchFilter != null)
                OnSetSearchFilter(searchFilters);
        }

        /// <summary>
        /// A subscriber for message SearchFilters required set selected serialized filter.
        /// </summary>
        public static void SetSelectedFilter(SerializedFilter serializedFilter)
        {
            // The filter is forwarded without a null check, so a null may reach subscribers.
            if (OnSetSelectedFilter != null)
                OnSetSelectedFilter(serializedFilter);
        }

        #endregion

        #region Bundle Events delegates
        /// <summary>
        /// Execute the refresh bundles view event on subscribers.
        /// </summary>
        public static void RefreshBundlesView(SearchFilters filters, IRepository repository, bool bDirtyFlag)
        {
            // View and toolbar refreshes are separate events, so a caller wanting both must raise
            // RefreshBundlesView and RefreshBundlesToolBar.
            if (OnRefreshBundlesView != null)
                OnRefreshBundlesView(filters, repository, bDirtyFlag);
        }

        /// <summary>
        /// Execute the refresh bundles toolbar event on subscribers.
        /// </summary>
        public static void RefreshBundlesToolBar(SearchFilters filters, IRepository repository, bool bDirtyFlag)
        {
            // The toolbar receives the same filters, repository and dirty flag as the view, so the
            // two can stay consistent.
            if (OnRefreshBundlesToolBar != null)
                OnRefreshBundlesToolBar(filters, repository, bDirtyFlag);
        }

        /// <summary>
        /// Execute the hide bundles toolbar event on subscribers.
        /// </summary>
        public static void ResetBundlesToolBar()
        {
            // Reset carries no data, so the toolbar returns to whatever default its subscriber
            // defines.
            if (OnResetBundlesToolBar != null)
                OnResetBundlesToolBar();
        }

        /// <summary>
        /// Execute the refresh components view event on subscribers.
        /// </summary>
        public static void RefreshComponentsView(SearchFilters filters, IRepository repository, bool bDirtyFlag)
        {
            // The raise goes through OnRefreshComponentsViews, which is plural unlike the bundles
            // event, so subscribers must attach to that name.
            if (OnRefreshComponentsViews != null)
                OnRefreshComponentsViews(filters, repository, bDirtyFlag);
        }

        /// <summary>
        /// Execute the refresh components toolbar event on subscribers.
        /// </summary>
        public static void RefreshComponentsToolBar(SearchFilters filters, IRepository repository, bool bDirtyFlag)
        {
            // This uses the same argument set as the view refresh, so both components listeners
            // see one consistent state.
            if (OnRefreshComponentsToolBar != null)
                OnRefreshComponentsToolBar(filters, repository, bDirtyFlag);
        }

        /// <summary>
        /// Execute the hide components toolbar event on subscribers.
        /// </summary>
        public static void ResetComponentsToolBar()
        {
            // Reset takes no arguments, unlike the refresh events.
            if (OnResetComponentsToolBar != null)
                OnResetComponentsToolBar();
        }

        /// <summary>
        /// Execute the deselect all bundles on subscribers.
        /// </summary>
        public static void DeSelectAllBundles()
        {
            // Bundles and components deselection are separate events, so this one never clears the
            // components cart.
            if (OnDeSelectAllBundles != null)
                OnDeSelectAllBundles();
        }

        /// <summary>
        /// Execute the deselect all components on subscribers.
        /// </summary>
        public static void DeSelectAllComponents()
        {
            // This clears only the components cart listeners.
            if (OnDeSelectAllComponents != null)
                OnDeSelectAllComponents();
        }

        /// <summary>
        /// Execute the setbundles event on subscribers.
        /// </summary>
        public static void SetBundles(bool bRefresh)
        {
            // bRefresh is forwarded unchanged to OnSetBundles.
            if (OnSetBundles != null)
                OnSetBundles(bRefresh);
        }

        /// <summary>
        /// Execute the double click event on subscribers.
        /// </summary>
        public static void BundlesRowDoubleClick(String strBundleId)
        {
            // The bundle id and the component id below go to separate events, so a handler on one
            // never receives ids of the other kind.
            if (OnBundlesRowDoubleClick != null)
                OnBundlesRowDoubleClick(strBundleId);
        }

        /// <summary>
        /// Execute the double click event on subscribers.
        /// </summary>
        public static void ComponentsRowDoubleClick(String strComponentId)
        {
            // The component id is forwarded without validation.
            if (OnComponentsRowDoubleClick != null)
                OnComponentsRowDoubleClick(strComponentId);
        }        
        #endregion

        #region ColapsableTab Events
        /// <summary>
        /// Execute the clicking of bundles tab event on subscribers.
        /// </summary>
        public static void BundlesTabClick()
        {
            // Tab click and tab selection are distinct events. Raising one does not raise the
            // other, so callers choose which listeners run.
            if (OnBundlesTabClick != null)
                OnBundlesTabClick();
        }

        /// <summary>
        /// Execute the clicking of components tab event on subscribers.
        /// </summary>
        public static void ComponentsTabClick()
        {
            // This mirrors BundlesTabClick for the components tab.
            if (OnComponentsTabClick != null)
                OnComponentsTabClick();
        }

        /// <summary>
        /// Execute the selection of bundles tab event on subscribers.
        /// </summary>
        public static void SelectBundlesTab()
        {
            // Only subscribers to OnSelectBundlesTab run. Tab click handlers are not called.
            if (OnSelectBundlesTab != null)
                OnSelectBundlesTab();
        }

        /// <summary>
        /// Execute the selection of components tab event on subscribers.
        /// </summary>
        public static void SelectComponentsTab()
        {
            // Only subscribers to OnSelectComponentsTab run.
            if (OnSelectComponentsTab != null)
                OnSelectComponentsTab();
        }        
        #endregion

        #region Add Import Bundles and Export Component Windows

        /// <summary>
        /// This raises the next-step event for the import wizard. Every subscriber runs, so a
        /// wizard open more than once would advance each open copy.
        /// </summary>
        public static void ImportBundleWindowNextClick()
        {
            // With no open wizard subscribed, the click is silently ignored.
            if (OnImportBundleWindowNextClick != null)
            {
                OnImportBundleWindowNextClick();
            }
        }

        /// <summary>
        /// This raises the next-step event for the export components wizard, and it is independent
        /// of the import wizard event.
        /// </summary>
        public static void ExportComponentWindowNextClick()
        {
            // With no subscriber attached, nothing happens.
            if (OnExportComponentWindowNextClick != null)
            {
                OnExportComponentWindowNextClick();
            }
        }
        #endregion       
    }
}
