using System;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using TORLAFEN.API;
using TORLAFEN.API.UI;
using TORLAFEN.API.UI.Chart;
using TORLAFEN.Chart;
using TORLAFEN.Chart.Details;
using TORLAFEN.Data;
using Xunit;

namespace TORLAFEN.Tests
{
    public class ChartPanelTests
    {
        [Fact]
        public void TheTradingChartShowsItsContractsBarsAndSendsAnOrderToTheServer()
        {
            // As in the program, the client is made on the window thread: its order events change the traced
            // orders there, between paints (on its own thread they could while the chart paints them).
            TORLAFENClient client = TestServer.LogOnForPanels();
            bool confirm = Global.GlobalConfig.Alerts.ConfirmationOrder;
            var form = new Form();
            ChartPanel panel = null;
            try
            {
                Global.GlobalConfig.Alerts.ConfirmationOrder = false;
                var contract = client.Contracts["ESZ5"];
                ChartConfig.Instance.DefaultTimeframe = Timeframe.FromMinutes(1);
                // As the program makes a contract's chart.
                panel = ChartPanel.CreatePanel(contract, new DomOptions());
                panel.Dock = DockStyle.Fill;
                form.Controls.Add(panel);
                form.Show();
                panel.CheckShowStatus();
                Assert.True(TestServer.WaitFor(() => { Application.DoEvents(); return panel.Profile.MasterSeries.MainSeries.Count > 0; }), "no bars in the chart");
                var point = (StockPoint)panel.Profile.MasterSeries.MainSeries[0];
                Assert.True(point.Low > 0 && point.Low <= point.High);

                // A buy at the market from the trade toolbar, in trade mode, for the chart's account.
                panel.Account = (AccountOrBlock)Hub.Instance.FindAccount("DEMO1");
                panel.TradingMode = true;
                API.Order order = null;
                // The session also reports the orders other tests left; the chart's is the new one.
                var before = new System.Collections.Generic.List<API.Order>(client.Orders);
                client.OnOrderStateChanged += (o, old) => { if (order == null && !before.Contains(o)) order = o; };
                // The toolbar's actions follow the trade mode on the next update.
                panel.actionList.ForceUpdate();
                ToolStripItem buy = panel.HardCodedToolStrip.Items["tsbBuyMKT"];
                Assert.True(buy.Enabled, "buying is not enabled in trade mode");
                buy.PerformClick();

                Assert.True(TestServer.WaitFor(() => { Application.DoEvents(); return order != null; }), "no order from the chart");
                Assert.Same(contract, order.Contract);
                Assert.Equal(OrderSide.Buy, order.Side);
                Assert.Equal("DEMO1", order.Account.Spec);
                Assert.True(TestServer.WaitFor(() => { Application.DoEvents(); return order.IsFilled; }), "the chart's order did not fill");

                // With a strategy on (the session offers GL), a buy whose confirmation is turned down sends nothing,
                // whatever a later confirmation would answer.
                var strategy = (TORLAFEN.UI.Actions.Action)typeof(ChartPanel).GetField("actStrategy", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(panel);
                strategy.Checked = true;
                panel.actionList.ForceUpdate();
                Assert.True(strategy.Enabled, "no strategy on the chart");
                Global.GlobalConfig.Alerts.ConfirmationOrder = true;
                order = null;
                before = new System.Collections.Generic.List<API.Order>(client.Orders);
                int asked = 0;
                using (var answer = new System.Windows.Forms.Timer { Interval = 100 })
                {
                    answer.Tick += (s, e) =>
                    {
                        foreach (var dialog in Application.OpenForms.OfType<TORLAFEN.API.UI.Dialogs.OrderConfirmationDialog>().Where(d => d.DialogResult == DialogResult.None).ToList())
                            dialog.DialogResult = asked++ == 0 ? DialogResult.Cancel : DialogResult.OK;
                    };
                    answer.Start();
                    buy.PerformClick();
                }
                DateTime until = DateTime.UtcNow.AddSeconds(2);
                TestServer.WaitFor(() => { Application.DoEvents(); return order != null || DateTime.UtcNow > until; });
                Assert.Null(order);
                Assert.Equal(1, asked);
            }
            finally
            {
                Global.GlobalConfig.Alerts.ConfirmationOrder = confirm;
                client.Disconnect();
                // Taken off first, as a closed panel is: the panel leaves the shared data hub.
                if (panel != null)
                {
                    form.Controls.Remove(panel);
                    panel.CheckShowStatus();
                }
                form.Dispose();
            }
        }

        [Fact]
        public void TheChartsDockContainerShowsItsTradingBar()
        {
            TORLAFENClient client = TestServer.LogOn();
            var form = new Form { Size = new System.Drawing.Size(800, 600) };
            ChartPanel panel = null;
            TORLAFEN.UI.Layout.DockContainer container = null;
            try
            {
                panel = ChartPanel.CreatePanel(client.Contracts["ESZ5"], new DomOptions());
                // As the program holds a view: in a dock container, its bars shown.
                container = new TORLAFEN.UI.Layout.DockContainer(panel) { Dock = DockStyle.Fill, ShowToolBars = true };
                form.Controls.Add(container);
                form.Show();
                Application.DoEvents();
                ToolStripItem buy = panel.HardCodedToolStrip.Items["tsbBuyMKT"];
                Assert.True(buy.Visible && container.RectangleToScreen(container.ClientRectangle).Contains(buy.Owner.RectangleToScreen(buy.Bounds)),
                    "the chart's trading bar is not shown");
            }
            finally
            {
                client.Disconnect();
                if (panel != null)
                {
                    form.Controls.Clear();
                    panel.CheckShowStatus();
                }
                // Disposed here, not by Mono's finalizers at the runner's exit, which fail on its bars.
                container?.Dispose();
                form.Dispose();
            }
        }
    }
}
