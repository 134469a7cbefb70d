using TORLAFEN.API.UI.Views;
using TORLAFEN.UI;
using TORLAFEN.UI.Layout;

namespace TORLAFEN.API.UI
{
    public partial class qvAccountSummaryListPanel : QuickViewPanel<BalanceListView>
    {
    }
}
