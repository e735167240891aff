/*
 * Delegate signatures for callbacks that carry a new bundle selection, a checkbox state or a bare
 * button click.
 */
using System.Collections.Generic;
using Interfaces.Applications.Objects;

namespace RepositoryManager.Utilities
{
    public delegate void BundleSelectionChangedDelegate(List<IBundle> lstBundles); 
    public delegate void CheckBoxClickedHandler(bool state); 
    public delegate void ButtonClickDelegate();
}
