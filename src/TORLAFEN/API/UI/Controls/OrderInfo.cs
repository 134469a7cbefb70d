/*
 * Renders an order draft as one row of labels: a Send or Modify tag on the first row, a green or
 * red side label, and the draft text, with a question mark added on the last row. The constructor
 * builds the designer labels before Initialize fills them.
 */
using System.Drawing;
using System.Windows.Forms;
using TORLAFEN.API;

namespace TORLAFEN.API.UI.Controls
{
    public partial class OrderInfo : UserControl
    {
        public OrderInfo(OrderDraft draft, bool isFirst = true, bool isLast = true)
        {
            InitializeComponent();
            Initialize(draft, isFirst, isLast);
        }

        void Initialize(OrderDraft draft, bool isFirst, bool isLast)
        {
            // Send shows only on the first row of a new-order draft, Modify on any other first
            // row, and neither on later rows.
            lSend.Visible = isFirst && draft is NewOrderDraft;
            lModify.Visible = isFirst && !lSend.Visible;

            if (draft.CustomCompound != null)
            {
                // A custom compound draft gets its full text and no separate side label.
                lSide.Visible = false;
                lOrder.Text = APITools.DraftToString(draft);
            }
            else
            {
                lSide.Visible = draft.Contract != null;
                if (lSide.Visible)
                {
                    string side = Strings.FormatSide(draft.Contract, draft.Side);
                    lSide.Text = side.ToUpper();
                    lSide.ForeColor = draft.Side.IsBuySide() ? Color.Green : Color.Red;
                    // Every occurrence of the side word is cut, since lSide already shows it, and
                    // each remaining space is doubled.
                    lOrder.Text = APITools.DraftToString(draft).Replace(side, "").Replace(" ", "  ");
                }
                else
                {
                    lOrder.Text = APITools.DraftToString(draft);
                }
            }

            // Only the last row of a group ends with the question mark.
            if (isLast)
            {
                lOrder.Text += "?";
            }
        }
    }
}
