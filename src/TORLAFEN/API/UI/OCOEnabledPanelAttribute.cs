/*
 * Marks a panel as accessible only when the global asset-class policy enables OCO.
 */
using TORLAFEN.UI.Layout;

namespace TORLAFEN.API.UI
{
    internal class OCOEnabledPanelAttribute : PanelAccessibilityAttribute
    {
        public override bool Accessible
        {
            // The policy is looked up again on every read, not cached here.
            get { return AssetClassConditions.GetGlobalPolicy().OCO; }
        }
    }
}
