using System;

namespace RepositoryManager.Utilities.Filters
{
    /// <summary>
    /// A saved search filter, handed between the screens through SharedEvents and CurrentFilters.
    /// </summary>
    [Serializable]
    public class SerializedFilter
    {
    }
}
