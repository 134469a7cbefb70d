namespace TORLAFEN.UI.Classes
{
  /// <summary>
  /// Extended styles of the native list view (LVS_EX_*).
  /// </summary>
  [System.Flags]
  public enum ListViewExtendedStyles
  {
    BorderSelect = 0x8000,
    DoubleBuffer = 0x10000,
  }

  /// <summary>
  /// Messages of the native list view (LVM_*).
  /// </summary>
  public enum ListViewMessages
  {
    SetExtendedStyle = 0x1036,
    GetExtendedStyle = 0x1037,
  }
}
