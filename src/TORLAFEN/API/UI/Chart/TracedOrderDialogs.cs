using System;
using System.Drawing;
using System.Windows.Forms;
using TORLAFEN.Chart;
using TORLAFEN.UI;
using Contract = TORLAFEN.API.Contract;

namespace TORLAFEN.API.UI.Chart
{
    /// <summary>
    /// Edits a traced order: the expression of the chart its price follows, and whether it
    /// follows it.
    /// </summary>
    public class TracedOrderForm : DialogBase
    {
        private readonly TextBox _expression = new TextBox { Dock = DockStyle.Top };
        private readonly CheckBox _tracing = new CheckBox { Dock = DockStyle.Top, Text = Resources.Localize("Price follows the expression") };

        private TracedOrderForm(TracedOrder order)
        {
            Text = order.ToString();
            ClientSize = new Size(360, 110);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            _expression.Text = order.Expression.Text;
            _tracing.Checked = order.Tracing;
            AddButtons(this);
            Controls.Add(_tracing);
            Controls.Add(_expression);
            Controls.Add(new Label { Dock = DockStyle.Top, Text = Resources.Localize("Expression"), AutoSize = true });
        }

        /// <summary>
        /// Returns true when the order was changed; its price is traced again at once.
        /// </summary>
        public static bool Execute(ChartProfile profile, TracedOrder order)
        {
            if (order == null)
                return false;
            using (var form = new TracedOrderForm(order))
            {
                if (form.ShowDialog() != DialogResult.OK)
                    return false;
                if (order.Expression.Text != form._expression.Text)
                {
                    order.Expression.Text = form._expression.Text;
                    order.Expression.Reset();
                }
                order.Tracing = form._tracing.Checked && !string.IsNullOrEmpty(order.Expression.Text);
                if (order.Tracing && profile != null)
                    order.TracePrice(profile);
                return true;
            }
        }

        internal static void AddButtons(Form form)
        {
            var panel = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 32 };
            var cancel = new Button { Text = Resources.Localize("Cancel"), DialogResult = DialogResult.Cancel };
            var ok = new Button { Text = Resources.Localize("OK"), DialogResult = DialogResult.OK };
            panel.Controls.Add(cancel);
            panel.Controls.Add(ok);
            form.AcceptButton = ok;
            form.CancelButton = cancel;
            form.Controls.Add(panel);
        }
    }

    /// <summary>
    /// Confirms sending the orders previewed on a chart, listing them with their quantities; the
    /// quantities can be changed before they go.
    /// </summary>
    public class ConfirmTracedOrderForm : DialogBase
    {
        private readonly ChartPanel _chart;
        private readonly NumericUpDown[] _quantities;

        private ConfirmTracedOrderForm(ChartPanel chart, string orderType)
        {
            _chart = chart;
            Text = Resources.Localize("Send ") + orderType;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            var table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, AutoSize = true };
            _quantities = new NumericUpDown[chart.TradingPreviewOrders.Count];
            for (int i = 0; i < _quantities.Length; i++)
            {
                TracedOrder order = chart.TradingPreviewOrders[i];
                table.Controls.Add(new Label { Text = order.ToString(), AutoSize = true, Anchor = AnchorStyles.Left }, 0, i);
                _quantities[i] = new NumericUpDown { Minimum = 1, Maximum = 1000000, Value = Math.Max(1, order.OrderDraft.Quantity), Width = 80 };
                table.Controls.Add(_quantities[i], 1, i);
            }
            ClientSize = new Size(420, 50 + 30 * Math.Max(1, _quantities.Length));
            Controls.Add(table);
            TracedOrderForm.AddButtons(this);
        }

        public static bool Execute(ChartPanel chart, string orderType)
        {
            using (var form = new ConfirmTracedOrderForm(chart, orderType))
            {
                if (form.ShowDialog() != DialogResult.OK)
                    return false;
                for (int i = 0; i < form._quantities.Length; i++)
                    chart.TradingPreviewOrders[i].OrderDraft.Quantity = (int)form._quantities[i].Value;
                return true;
            }
        }
    }

    /// <summary>
    /// Edits the extended order options of a chart (brackets, trailing stop, stop-limit offset)
    /// in a property grid.
    /// </summary>
    public class ExtOrderOptionsForm : DialogBase
    {
        private ExtOrderOptionsForm(DomOptions options, Contract contract)
        {
            Text = Resources.Localize("Order options") + (contract != null ? ": " + contract.Symbol : string.Empty);
            ClientSize = new Size(380, 460);
            StartPosition = FormStartPosition.CenterParent;
            Controls.Add(new System.Windows.Forms.PropertyGrid { Dock = DockStyle.Fill, SelectedObject = options, ToolbarVisible = false });
            TracedOrderForm.AddButtons(this);
        }

        /// <summary>
        /// The options are edited in place, so pass a copy: true means OK was pressed.
        /// </summary>
        public static bool Execute(DomOptions options, Contract contract)
        {
            using (var form = new ExtOrderOptionsForm(options, contract))
                return form.ShowDialog() == DialogResult.OK;
        }
    }
}
