/*
 * Quick-view panel over TSMessageListView; its constructor adds nothing to the generic base.
 */
using System.Windows.Forms;
using TORLAFEN.UI;
using TORLAFEN.UI.View;
using TORLAFEN.UI.Layout;
using TORLAFEN.API;

namespace TORLAFEN.DalraTor.UI
{
    public class qvTSMessagesPanel : QuickViewPanel<TSMessageListView>
    {
        public qvTSMessagesPanel()
        {
        }
    }
}
