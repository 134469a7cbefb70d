/*
 * Marks a panel as accessible only while the global client properties CustomCompounds, Options and
 * Compounds each equal "1"; the check runs again on every read of Accessible.
 */
using TORLAFEN.API.Bases;
using static TORLAFEN.API.TORLAFENClient;
using TORLAFEN.UI.Layout;

namespace TORLAFEN.API.UI
{
  public sealed class CustomCompoundOrderPanelAttribute : PanelAccessibilityAttribute
  {
    public override bool Accessible { get { return IsAccessible(); } }

    public static bool IsAccessible()
    {
      return
        TORLAFENClient.Global.Properties["CustomCompounds"] == "1" &&
        TORLAFENClient.Global.Properties["Options"] == "1" &&
        TORLAFENClient.Global.Properties["Compounds"] == "1";
    }
  }
}
