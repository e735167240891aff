/*
 * Declares delegate signatures for repository, bundle, row, toolbar and wait-window callbacks,
 * which hold no behavior of their own. Two of them pass results back through ref parameters: the
 * disclaimer callback returns a bool and may fill the error string, and the save callback sets a
 * flag the caller reads after invoking it.
 */
using System.Collections.Generic;
using System.Windows.Forms;

using Interfaces.Applications.Objects;

using RepositoryManager.Utilities.Filters;

namespace RepositoryManager.Utilities
{
  //---------------------------------------------------------------------------
  public delegate void RepositoryChangedDelegate( IRepository repository );

  //---------------------------------------------------------------------------
  public delegate bool ShowBundleDisclaimerDelegate( List<IBundle> lstBundles, ref string strError );

  //---------------------------------------------------------------------------
  public delegate void RefreshRepositoryInfoDelegate( IRepository repository );

  //---------------------------------------------------------------------------
  public delegate void RowDoubleClickDelegate( string strId );

  //---------------------------------------------------------------------------
  public delegate void SaveSelectedRepositoryDelegate( ref bool bSaved );

  /// <summary>
  /// A handler gets the search filters, the repository and the dirty flag together in a single
  /// call.
  /// </summary>
  public delegate void RefreshContentViewDelegate( SearchFilters filters, IRepository repository, bool bDirtyFlag );

  public delegate void ResetToolBarDelegate();

  public delegate void SetBundlesDelegate( bool bRefresh );

  /// <summary>
  /// The handler receives the Form instance itself, along with the closing-condition flag.
  /// </summary>
  public delegate void WaitWindowCloseDelegate( Form form, bool bClosingCondition );
}
