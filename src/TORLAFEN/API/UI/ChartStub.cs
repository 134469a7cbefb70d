using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using TORLAFEN.API.UI.Chart;
using TORLAFEN.API.UI.Classes;
using TORLAFEN.API.UI.Controls;
using TORLAFEN.Chart;
using TORLAFEN.UI.Layout;

namespace TORLAFEN.API.UI
{
    /// <summary>
    /// Opens charts for the panels and menus that offer a chart of a contract, and makes the
    /// chart of the performance analysis.
    /// </summary>
    public static class ChartStub
    {
        /// <summary>
        /// Charts can be opened: the chart data is available for this session.
        /// </summary>
        public static bool ChartsEnabled
        {
            get { return DataHub.Instance.ChartsEnabled; }
        }

        /// <summary>
        /// Shows the contract's chart (an open one, or a new one).
        /// </summary>
        public static void CreateChart(Contract contract)
        {
            if (contract != null)
                ChartPanel.CreatePopup(contract);
        }

        /// <summary>
        /// Makes the chart of the performance analysis panel.
        /// </summary>
        public static CreatePresentationChartDelegate CreateNewPresentationChart = parent => new PnLPresentationChart();
    }

    /// <summary>
    /// The running total of the closed trades' P/L over their close times, as a line.
    /// </summary>
    public class PnLPresentationChart : PresentationChartControlBase
    {
        public PnLPresentationChart()
        {
            DoubleBuffered = true;
            ResizeRedraw = true;
            BackColor = Color.White;
        }

        /// <summary>
        /// The running totals drawn, one a closed trade in close order.
        /// </summary>
        public IList<double> Totals { get; private set; } = new List<double>();

        public override void ReloadChart(IEnumerable<ITrade> trades)
        {
            var closed = (trades ?? Enumerable.Empty<ITrade>()).Where(t => t.Closed).OrderBy(t => t.CloseTimestamp).ToList();
            var totals = new List<double>(closed.Count);
            double total = 0;
            foreach (var trade in closed)
            {
                total += trade.PnL;
                totals.Add(total);
            }
            Totals = totals;
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (Totals.Count == 0)
                return;
            var area = ClientRectangle;
            area.Inflate(-10, -10);
            if (area.Width <= 0 || area.Height <= 0)
                return;
            double min = Math.Min(0, Totals.Min()), max = Math.Max(0, Totals.Max());
            if (max - min < double.Epsilon)
                max = min + 1;
            Func<double, float> y = v => (float)(area.Bottom - (v - min) / (max - min) * area.Height);
            using (var axis = new Pen(Color.Gray))
                e.Graphics.DrawLine(axis, area.Left, y(0), area.Right, y(0));
            var points = new PointF[Totals.Count + 1];
            points[0] = new PointF(area.Left, y(0));
            for (int i = 0; i < Totals.Count; i++)
                points[i + 1] = new PointF(area.Left + (float)area.Width * (i + 1) / Totals.Count, y(Totals[i]));
            using (var line = new Pen(Totals[Totals.Count - 1] >= 0 ? Color.Green : Color.Red, 2))
                e.Graphics.DrawLines(line, points);
        }
    }
}
