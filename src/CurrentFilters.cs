/*
 * Holds two separate pairs of search filters and selected filter, one pair per tab, and exposes
 * the active pair through Filters and SelectedFilter. A click on either tab swaps the active pair
 * and raises OnToggleFilters.
 */
using RepositoryManager.Utilities.Filters;


namespace RepositoryManager.Utilities
{
	public static class CurrentFilters
	{
		/// <summary>
		/// The tab-click subscriptions exist only once the class is first used, since the static
		/// constructor runs then.
		/// </summary>
		static CurrentFilters()
		{
			SharedEvents.OnBundlesTabClick += new ButtonClickDelegate(ToggleActiveFilter);
			SharedEvents.OnComponentsTabClick += new ButtonClickDelegate(ToggleActiveFilter);

			m_Filters = _filters1;
			m_selectedFilter = _selectedFilter1;
			
		}

		private static SearchFilters m_Filters;

		private static SearchFilters _filters1 = new SearchFilters();
		private static SearchFilters _filters2 = new SearchFilters();
		private static SerializedFilter m_selectedFilter;

		private static SerializedFilter _selectedFilter1 = new SerializedFilter();
		private static SerializedFilter _selectedFilter2 = new SerializedFilter();
	
		public static event ButtonClickDelegate OnToggleFilters;
		
		private static void AssignFilter(SearchFilters filter)
		{
			if (filter == null) filter = new SearchFilters();
			// The slot to replace is found by reference comparison with the active filters. For
			// example, after one toggle a set replaces _filters2. A null value becomes an empty
			// SearchFilters.
			if (m_Filters == _filters1)
			{
				_filters1 = filter;
			}
			else
			{
				_filters2 = filter;
			}
			m_Filters = filter;
		}

		private static void AssignSerializedFilter(SerializedFilter filter)
		{
			if (filter == null) filter = new SerializedFilter();
			if (m_selectedFilter == _selectedFilter1)
			{
				_selectedFilter1 = filter;
			}
			else
			{
				_selectedFilter2 = filter;
			}
			m_selectedFilter = filter;
		}
		
		/// <summary>
		/// Both tab clicks call this method, so two clicks on the same tab bring the first pair
		/// back.
		/// </summary>
		private static void ToggleActiveFilter()
		{
			if (m_Filters == _filters1)
			{
				m_Filters = _filters2;
				m_selectedFilter = _selectedFilter2;
			}
			else
			{
				m_Filters = _filters1;
				m_selectedFilter = _selectedFilter1;
			}		
		
			if (OnToggleFilters != null) OnToggleFilters();
		}
		
		// Properties
		public static SearchFilters Filters
		{
			get {return m_Filters;}
			set { AssignFilter(value);}
		}
		
		public static SerializedFilter SelectedFilter
		{
			get { return m_selectedFilter; }
			set { AssignSerializedFilter(value); }
		}

	}
}
