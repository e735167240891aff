/*
 * Delegate signature for reporting a button's state as an integer.
 */
namespace RepositoryManager.Utilities
{
    public delegate void ButtonStateChangedDelegate(int iState);
}
