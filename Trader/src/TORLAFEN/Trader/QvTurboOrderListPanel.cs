/*
 * Binds QuickViewPanel to TurboOrderListView; the constructor only calls the base constructor.
 */
using TORLAFEN.UI.Layout;

namespace TORLAFEN.Trader
{
    public class qvTurboOrderListPanel : QuickViewPanel<TurboOrderListView>
    {
        public qvTurboOrderListPanel()
            : base()
        { }
    }
}
