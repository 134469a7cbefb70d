/*
 * Provides a quick-view panel for the strategy manager list. It also defines an accessibility
 * attribute whose Accessible value is the global configuration's LastEntitledServerStrategies
 * flag.
 */
using TORLAFEN.UI;
using TORLAFEN.UI.Layout;
using TORLAFEN.UI.Actions;
using TORLAFEN.UI.View;
using TORLAFEN.API;
using System.Windows.Forms;
using TORLAFEN.API.UI.Views;

namespace TORLAFEN.API.UI
{
    public class qvStrategyManagerPanel : QuickViewPanel<TORLAFEN.API.UI.Views.StrategyManagerListView>
    {
        public qvStrategyManagerPanel()
            : base()
        {
        }
    }

    public class StrategyManagerPanelAttribute : PanelAccessibilityAttribute
    {
        public override bool Accessible
        {
            get
            {
                return Global.GlobalConfig.LastEntitledServerStrategies;
            }
        }
    }
}
