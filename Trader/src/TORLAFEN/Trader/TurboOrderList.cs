/*
 * Holds the batch of turbo orders loaded from the stored configuration and shows them in an
 * editable list view whose check state follows each order's Checked flag. The list loads at
 * construction when the client is already connected, and again on every completed login, since
 * orders only get drafts while connected. Dispose drops the login handler. The view toggles
 * Checked on a click left of an item's label, a double click or the space key, and skips the base
 * handling when it toggled.
 */
using System.Windows.Forms;
using TORLAFEN.API;
using TORLAFEN.UI.View;

namespace TORLAFEN.Trader
{
    public class TurboOrderList : BaseExtList<TurboOrder>
    {
        public TurboOrderList()
        {
            if (TORLAFENClient.Global != null)
            {
                TORLAFENClient.Global.OnLoginComplete += OnLoginComplete;
                if (TORLAFENClient.Global.CompleteConnected)
                {
                    Load(Config.Instance.TurboOrders);
                }
            }
        }

        public override void Dispose()
        {
            if (TORLAFENClient.Global != null)
            {
                TORLAFENClient.Global.OnLoginComplete -= OnLoginComplete;
            }
            base.Dispose();
        }

        private void OnLoginComplete()
        {
            Load(Config.Instance.TurboOrders);
        }
    }

    public class TurboOrderListView : EditableListView<TurboOrder, TurboOrderList, TurboOrderView>
    {
        public TurboOrderListView()
        {
            CustomColor = TORLAFEN.UI.View.CustomColor.Colorer;
        }

        protected override ListViewItem CreateItem(int index)
        {
            ListViewItem item = base.CreateItem(index);
            // Assigning the opposite value first makes the last assignment a real change of state,
            // ending at the order's flag.
            item.Checked = !List[index].Checked;
            item.Checked = List[index].Checked;
            return item;
        }

        private void CheckCheck(int Index)
        {
            TurboOrder order = List[Index];
            order.Checked = !order.Checked;
            List.Changed(order);
        }

        private bool CheckCheck()
        {
            if (SelectedIndices.Count > 0)
            {
                // Only the first selected item is toggled, even when several are selected.
                CheckCheck(SelectedIndices[0]);
                return true;
            }
            return false;
        }

        private bool CheckCheck(MouseEventArgs e)
        {
            ListViewItem item = GetItemAt(e.X, e.Y);
            if (item != null)
            {
                int index = item.Index;
                System.Drawing.Rectangle labelBounds = item.GetBounds(ItemBoundsPortion.Label);
                // The hit area runs from x = 0 to the label's left edge over the label's height.
                // Clicks on the label itself pass to the base handler.
                System.Drawing.Rectangle checkArea = new System.Drawing.Rectangle(0, labelBounds.Top, labelBounds.Left, labelBounds.Height);
                if (checkArea.Contains(e.Location))
                {
                    CheckCheck(index);
                    return true;
                }
            }
            return false;
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (!CheckCheck(e))
            {
                base.OnMouseDown(e);
            }
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            if (!CheckCheck())
            {
                base.OnMouseDoubleClick(e);
            }
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            if (e.KeyChar == ' ' && CheckCheck())
            {
                return;
            }
            base.OnKeyPress(e);
        }
    }
}
