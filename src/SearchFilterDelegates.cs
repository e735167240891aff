using RepositoryManager.Utilities.Filters;

namespace RepositoryManager.Utilities
{
    // This delegate will used be when adding search filters to the search tab container
    public delegate void AddSearchFilterDelegate(SerializedFilter filter, bool bSavedAs);
}
