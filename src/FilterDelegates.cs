using System.Collections.Generic;

using RepositoryManager.Utilities.Filters;

namespace RepositoryManager.Utilities
{
  //---------------------------------------------------------------------------
  public delegate void RemoveAtDelegate( int index );

  //---------------------------------------------------------------------------
  public delegate void SetSearchFiltersDelegate( List<object> lstSerializedFilters );

  //---------------------------------------------------------------------------
  public delegate void SetSearchFilterDelegate( SearchFilters searchFilters );

  //---------------------------------------------------------------------------
  public delegate void SelectionChangedDelegate( ListItem item, int index );

  //---------------------------------------------------------------------------
  public delegate void SetSelectedIndexDelegate( int index );

  //---------------------------------------------------------------------------
  public delegate void SetSelectedFilterDelegate( SerializedFilter selectedFilter );

  //---------------------------------------------------------------------------
  public delegate void RemoveSearchFilterDelegate( SerializedFilter filter );

  //---------------------------------------------------------------------------
  public delegate void SearchFilterChangedDelegate( SearchFilters searchFilters, SerializedFilter selectedFilter );
}
