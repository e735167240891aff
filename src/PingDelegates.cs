/*
 * Delegate signature for reporting a ping's outcome as a success flag plus an error message.
 */
namespace RepositoryManager.Utilities
{
    public delegate void PingCompletedDelegate(bool bResult, string strError);
}
