using System.Windows.Forms;

using Interfaces.Applications.Objects;

using RepositoryManager.Utilities.Filters;

namespace RepositoryManager.Utilities
{
  /// <summary>
  /// Values are single bits so buttons can be combined and tested with bitwise operations. Bit
  /// 0x0001 is never assigned, so no button maps to it. Remove is written 0x004, which still equals
  /// 0x0004.
  /// </summary>
  public enum eActionButtons
  { Add = 0x0002, Remove = 0x004, Clone = 0x0008, Export = 0x0010, Properties = 0x0020, Compare = 0x0040, Download = 0x0080 }

  //-----------------------------------------------------------------------------
  /// <summary>
  /// To show results, need to know if showing any or only unassigned
  /// </summary>
  public enum eCurrentSelection
  { AllComponents = 0, UnAssignedComponents };

  //-----------------------------------------------------------------------------
  /// <summary>
  /// Download contents to a folder.
  /// Whether
  /// 1. Save as repository.
  /// 2. Export as Deployment Pack.
  /// 3. Download to a destination
  /// </summary>
  public enum eDownloadOptions
  {  SaveRepository = 0, ExportDeploymentPack, DownloadComponent }; // Order is important.

  //---------------------------------------------------------------------------
  /// <summary>
  /// Options in report
  /// </summary>
  public enum eDiffReportOptions
  { NewerVersions = 0x0001, ChangedFiles = 0x0002, AddedUpdates = 0x0004, RemovedUpdates = 0x0008 };
}
