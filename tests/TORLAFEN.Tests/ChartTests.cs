/*
 * Exercises the chart against a logged-on client. The tests cover a history series filling with
 * bars, new panels filling with ticks on the default timeframe, the height of an indicator pane
 * when it is added and after a save and read back, a repaint requested during a paint, and the bar
 * alignment of a quote. Panels are placed on a shown form, and the tests pump messages through
 * TestServer.WaitFor until data or layout arrives. Each panel is then removed from the form and
 * CheckShowStatus is called, so it leaves the shared data hub before the client disconnects.
 * Contract data comes from that hub through ContractInfoOf.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using TORLAFEN.API;
using TORLAFEN.Chart;
using TORLAFEN.Chart.Details;
using Xunit;

namespace TORLAFEN.Tests
{
    public class ChartTests
    {
        [Fact]
        public void AHistorySeriesTakesTheBarsOfItsContract()
        {
            TORLAFENClient client = TestServer.LogOn();
            try
            {
                var contract = client.Contracts["ESZ5"];
                API.Bar[] first = null;
                // Only the first delivery with more than one bar is kept, and it is compared
                // against the series below.
                client.OnBarsReceived += (subscription, bars) => { if (first == null && bars.Length > 1) first = bars; };

                var profile = new ChartProfile();
                var series = new HistoryTimeSeries();
                // The series is added to a price area before its timeframe and contract are set.
                // RequestData then asks for the last hour of data.
                profile.Areas.CreateNew(AreaScale.Price).Add(series);
                series.CurrentTimeframe = Timeframe.FromMinutes(1);
                series.ContractInfo = ContractInfoOf(contract);
                series.RequestData(DateTime.Now.AddHours(-1));

                // Waits until the series holds at least as many points as that first delivery.
                Assert.True(TestServer.WaitFor(() => first != null && series.MainSeries.Count >= first.Length), "no bars in the series");
                // The first bars of the history are complete, so they stay as they came.
                for (int i = 0; i < first.Length - 1; i++)
                {
                    var point = (StockPoint)series.MainSeries[i];
                    // The delivered bars carry UTC times, while the series points are in local
                    // time.
                    Assert.Equal(first[i].Timestamp.ToLocalTime(), point.Timestamp);
                    Assert.Equal(first[i].Open, point.Open);
                    Assert.Equal(first[i].High, point.High);
                    Assert.Equal(first[i].Low, point.Low);
                    Assert.Equal(first[i].Close, point.Close);
                    Assert.Equal(first[i].Volume, point.Volume);
                    Assert.True(point.Low <= Math.Min(point.Open, point.Close) && Math.Max(point.Open, point.Close) <= point.High);
                }
                // The last bar is left out again here, because only the earlier ones are taken as
                // complete.
                Assert.True(first.Take(first.Length - 1).Sum(b => b.Volume) > 0, "the bars carry no volume");
            }
            finally
            {
                client.Disconnect();
            }
        }

        [Fact]
        public void ANewChartOnTheDefaultTimeframeFillsWithTicks()
        {
            TORLAFENClient client = TestServer.LogOn();
            try
            {
                using (var form = new Form())
                {
                    // As a chart opened from the menu: on the charts' default timeframe (a fresh setting).
                    var panel = new SimpleChartPanel { Dock = DockStyle.Fill };
                    panel.Profile = ChartProfile.Default();
                    // new ChartConfig() supplies the default timeframe of fresh settings, not the
                    // timeframe saved in ChartConfig.Instance.
                    panel.State = new ChartLoadState(new ChartConfig().DefaultTimeframe);
                    panel.Profile.MasterSeries.ContractInfo = ContractInfoOf(client.Contracts["ESZ5"]);
                    form.Controls.Add(panel);
                    form.Show();
                    Assert.True(TestServer.WaitFor(() => { Application.DoEvents(); return panel.Profile.MasterSeries.MainSeries.Count > 0; }), "no ticks in the chart");
                    // Removed and checked before the client disconnects, so the panel leaves the
                    // shared data hub first.
                    form.Controls.Remove(panel);
                    panel.CheckShowStatus();
                }
            }
            finally
            {
                client.Disconnect();
            }
        }

        [Fact]
        public void AnIndicatorInANewPaneTakesItsShareOfTheChart()
        {
            TORLAFENClient client = TestServer.LogOn();
            try
            {
                using (var form = new Form { Size = new System.Drawing.Size(800, 600) })
                {
                    var panel = new SimpleChartPanel { Dock = DockStyle.Fill };
                    panel.Profile = ChartProfile.Default();
                    panel.State = new ChartLoadState(new ChartConfig().DefaultTimeframe);
                    panel.Profile.MasterSeries.ContractInfo = ContractInfoOf(client.Contracts["ESZ5"]);
                    form.Controls.Add(panel);
                    form.Show();
                    Assert.True(TestServer.WaitFor(() => { Application.DoEvents(); return panel.Profile.MasterSeries.MainSeries.Count > 0; }), "no ticks in the chart");

                    // Indicators > RSI from the chart's menu, its dialog confirmed with "New area" checked.
                    var flags = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic;
                    // actIndicatorAdd is private and is read through reflection. Its Cases are the
                    // menu's indicator entries, and the RSI entry is found by the end of its text.
                    var add = (TORLAFEN.UI.Actions.Action)typeof(SimpleChartPanel).GetField("actIndicatorAdd", flags).GetValue(panel);
                    object rsi = add.Cases.Cast<object>().First(c => c.ToString().EndsWith("Relative Strength Index"));
                    // Invoking OnCaseClick shows the indicator's property dialog. The timer runs
                    // while that dialog is open and clicks its accept button, after which the
                    // invoke returns.
                    using (var ok = new Timer { Interval = 100 })
                    {
                        ok.Tick += (s, e) =>
                        {
                            foreach (Form open in Application.OpenForms)
                                if (open is TORLAFEN.Chart.Dialogs.PropertyDialog)
                                {
                                    // Stopped before clicking, so a later tick cannot click a
                                    // second dialog.
                                    ok.Stop();
                                    ((Button)open.AcceptButton).PerformClick();
                                    break;
                                }
                        };
                        ok.Start();
                        typeof(TORLAFEN.UI.Actions.Action).GetMethod("OnCaseClick", flags).Invoke(add, new object[] { null, rsi });
                    }
                    // The RSI's pane is the second area. A height of more than 50 px shows it
                    // received a real share of the 600 px form.
                    Assert.Equal(2, panel.chart.Areas.Count);
                    Assert.True(TestServer.WaitFor(() => { Application.DoEvents(); return panel.chart.Areas[1].PhisicalHeight > 50; }), "the new pane is " + panel.chart.Areas[1].PhisicalHeight + " px high");
                    form.Controls.Remove(panel);
                    panel.CheckShowStatus();
                }
            }
            finally
            {
                client.Disconnect();
            }
        }

        [Fact]
        public void AChartReadBackFromTheWorkspaceKeepsItsPaneHeights()
        {
            // A chart with an RSI in a new pane, saved and read back as the workspace saves and reads a panel.
            var panel = new SimpleChartPanel();
            panel.Profile = ChartProfile.Default();
            var indicator = new TORLAFEN.Chart.Indicators.RelativeStrengthIndex();
            panel.Profile.Areas.CreateNew(AreaScale.Percent).Add(indicator);
            // The RSI takes its input from the Close values of the master series.
            indicator.SourceSeriesRef = panel.Profile.MasterSeries.GetReference("Close");
            var saved = new System.IO.StringWriter();
            using (var writer = System.Xml.XmlWriter.Create(saved))
                panel.WriteState(writer);
            // The panel is written with WriteState and read back through the Serializer for
            // SimpleChartPanel, in the same way the workspace saves and restores a panel.
            var read = (SimpleChartPanel)TORLAFEN.UI.Storage.Serializer.Get(typeof(SimpleChartPanel)).Deserialize(new System.IO.StringReader(saved.ToString()));

            Assert.Equal(2, read.Profile.Areas.Count);
            // Heights are compared to six decimal places, because they are doubles that pass
            // through XML text and are parsed back.
            Assert.Equal(panel.Profile.Areas[0].Height, read.Profile.Areas[0].Height, 6);
            Assert.Equal(panel.Profile.Areas[1].Height, read.Profile.Areas[1].Height, 6);
        }

        [Fact]
        public void AChartInvalidatedDuringItsRefreshDrawsAgain()
        {
            using (var form = new Form { Size = new System.Drawing.Size(800, 600) })
            {
                var panel = new SimpleChartPanel { Dock = DockStyle.Fill };
                panel.Profile = ChartProfile.Default();
                form.Controls.Add(panel);
                form.Show();
                var chart = panel.chart;
                Assert.True(TestServer.WaitFor(() => { Application.DoEvents(); return chart.Areas[0].PhisicalHeight > 50; }), "the chart is not laid out");

                // As the chart panel does when its first paint after a log-on reads the account and reloads its traced orders.
                bool asked = false;
                // During the first paint only, the handler requests another full repaint. The new
                // area below must still reach its height, which would not happen if a request made
                // during the refresh were lost.
                chart.Paint += (s, e) => { if (!asked) { asked = true; chart.InvalidateAll(); } };
                chart.InvalidateAll();
                Assert.True(TestServer.WaitFor(() => { Application.DoEvents(); return asked; }), "the chart did not refresh");
                panel.Profile.Areas.CreateNew(AreaScale.Percent);
                Assert.True(TestServer.WaitFor(() => { Application.DoEvents(); return chart.Areas[1].PhisicalHeight > 50; }), "the new pane is " + chart.Areas[1].PhisicalHeight + " px high");
                form.Controls.Remove(panel);
            }
        }

        /// <summary>
        /// From the 16:00 anchor, 10:05 the next day is 1085 minutes later, which is 217 bars of 5
        /// minutes. A quote 5 ms before that boundary is therefore aligned up to 10:05.
        /// </summary>
        [Fact]
        public void AQuoteJustBeforeABarBoundaryGoesToTheNextBar()
        {
            // 5-minute bars from a 16:00 close: a quote at 10:04:59.995 is the first of the 10:05 bar.
            Assert.Equal(new DateTime(2025, 12, 2, 10, 5, 0),
                GeneralContractInfo.AlignTime(new DateTime(2025, 12, 2, 10, 4, 59, 995), 5, new DateTime(2025, 12, 1, 16, 0, 0)));
        }

        // The chart's data hub joins the client that is logged on when it is first asked.
        [MethodImpl(MethodImplOptions.NoInlining)]
        static GeneralContractInfo ContractInfoOf(Contract contract)
        {
            // The contract info comes from the shared DataHub instance, indexed by the client's
            // contract.
            return DataHub.Instance[contract];
        }
    }
}
