using Interfaces.Applications.Objects;

namespace RepositoryManager.Utilities
{
  //---------------------------------------------------------------------------
  public delegate void SetRepositorySummaryDelegate( RepositoryInformation info );

  //---------------------------------------------------------------------------
  public delegate void RepositoryAddedDelegate( string strRepositoryName, IRepository repository, bool bSelected );
}
