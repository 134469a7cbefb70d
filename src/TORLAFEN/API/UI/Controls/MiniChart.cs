/*
 * Shows a small line chart of a contract's prices, with its symbol and name in two labels above
 * it. Setting Contract clears the chart and asks the shared TORLAFENClient.Global for daily bars.
 * Only bar batches that match that request are turned into points and passed to MiniChartRenderer.
 * OnPaint then draws the points below the labels, using FormatX and FormatY to label the axes.
 * With no global client, fixed sample points are shown instead.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using TORLAFEN.API;
using TORLAFEN.Data;

namespace TORLAFEN.API.UI.Controls
{
    public sealed class MiniChart : UserControl
    {
        private Contract _contract;
        private readonly MiniChartRenderer _renderer;
        /// <summary>
        /// Holds the latest bar request, so GlobalOnBarsReceived can tell this chart's batches from
        /// the others raised by the shared client.
        /// </summary>
        private Subscription _subscription;
        private IContainer components;
        private Label lbSymbol;
        private Label lbDescription;

		/// <summary>
		/// Sample points drawn when no global client exists. FormatX reads each X as DateTime
		/// ticks.
		/// </summary>
		readonly PointF[] _testData =
			new[]
				{
					new PointF(633734733480000000, 333.560F),
					new PointF(6.337355e+17F, 346.500F),
					new PointF(6.337364e+17F, 350.400F),
					new PointF(6.337372e+17F, 353.130F),
					new PointF(6.337381e+17F, 350.000F),
					new PointF(6.337407e+17F, 342.548F),
					new PointF(6.337415e+17F, 348.934F),
					new PointF(6.337424e+17F, 343.780F),
					new PointF(6.337432e+17F, 363.310F),
					new PointF(6.337441e+17F, 364.500F),
					new PointF(6.337468e+17F, 367.000F),
					new PointF(6.337476e+17F, 362.600F),
					new PointF(6.337485e+17F, 363.500F),
					new PointF(6.337493e+17F, 369.500F),
					new PointF(6.337528e+17F, 371.330F),
					new PointF(6.337536e+17F, 376.940F),
					new PointF(6.337545e+17F, 367.100F),
					new PointF(6.337554e+17F, 381.500F),
					new PointF(6.337562e+17F, 386.020F),
					new PointF(6.337588e+17F, 386.150F),
					new PointF(6.337597e+17F, 376.170F),
					new PointF(6.337606e+17F, 381.750F),
					new PointF(6.337615e+17F, 387.510F),
					new PointF(6.337623e+17F, 386.050F),
					new PointF(6.337649e+17F, 384.340F),
					new PointF(6.337657e+17F, 383.750F),
					new PointF(6.337666e+17F, 385.970F),
					new PointF(6.337675e+17F, 395.760F),
					new PointF(6.337683e+17F, 395.030F),
					new PointF(6.337709e+17F, 398.170F),
					new PointF(6.337718e+17F, 399.980F),
					new PointF(6.337727e+17F, 406.790F),
					new PointF(6.337736e+17F, 404.100F),
					new PointF(6.337744e+17F, 402.850F),
					new PointF(6.337770e+17F, 402.800F),
					new PointF(6.337778e+17F, 410.010F),
					new PointF(6.337787e+17F, 394.090F),
					new PointF(6.337796e+17F, 388.800F),
					new PointF(6.337804e+17F, 391.100F),
					new PointF(6.337830e+17F, 394.730F),
					new PointF(6.337839e+17F, 396.100F),
					new PointF(6.337848e+17F, 402.090F),
					new PointF(6.337856e+17F, 396.300F),
					new PointF(6.337865e+17F, 396.660F),
					new PointF(6.337899e+17F, 391.9495F),
					new PointF(6.337908e+17F, 405.640F),
					new PointF(6.337917e+17F, 408.680F),
					new PointF(6.337925e+17F, 412.110F),
					new PointF(6.337951e+17F, 418.730F),
					new PointF(6.337960e+17F, 426.250F),
					new PointF(6.337968e+17F, 426.000F),
					new PointF(6.337977e+17F, 435.300F),
					new PointF(6.337986e+17F, 445.070F),
					new PointF(6.338012e+17F, 439.500F),
					new PointF(6.338020e+17F, 438.580F),
					new PointF(6.338029e+17F, 436.230F),
					new PointF(6.338038e+17F, 431.770F),
					new PointF(6.338046e+17F, 426.860F),
					new PointF(6.338072e+17F, 421.500F),
					new PointF(6.338080e+17F, 419.310F),
					new PointF(6.338089e+17F, 416.190F),
					new PointF(6.338098e+17F, 415.680F)
				};

		public MiniChart()
		{
			// Must run first, because the next line writes to the labels that it creates.
			InitializeComponent();

			lbDescription.Text = lbSymbol.Text = "";

			_renderer = new MiniChartRenderer(new Formater<double>(FormatX), new Formater<double>(FormatY));

			// Without a global client no bars can arrive, so the renderer gets the sample data
			// once here.
			if (TORLAFENClient.Global != null)
				TORLAFENClient.Global.OnBarsReceived += GlobalOnBarsReceived;
			else
				_renderer.SetData(_testData);

			// ResizeRedraw repaints the whole chart when the size changes, not just the newly
			// exposed strip. Double buffering stops flicker during those repaints.
			SetStyle(ControlStyles.ResizeRedraw, true);
			DoubleBuffered = true;
		}

        public Contract Contract
        {
            get { return _contract; }
            set
            {
                // Assigning the same contract again returns early, so no second bar request is
                // sent.
                if (value != _contract)
                {
                    _contract = value;
                    // Clearing first removes the old contract's line at once, before the new bars
                    // arrive.
                    Clear();

                    if (_contract != null)
                    {
                        // Requests 90 days of daily bars ending now. This needs
                        // TORLAFENClient.Global to be set whenever a non-null contract is assigned.
                        DateTime end = DateTime.Now;
                        DateTime start = end.AddDays(-90);
                        _subscription = TORLAFENClient.Global.RequestBars(_contract, start, end, SubscriptionType.Day, 1);
                    }

                    lbSymbol.Text = _contract == null ? "" : _contract.Symbol;
                    lbDescription.Text = _contract == null ? "" : _contract.Name;
                }
            }
        }

		void Clear()
		{
			_renderer.SetData(new PointF[] { });
			// false leaves the child labels out of the repaint, since their text is set
			// separately.
			Invalidate(false);
		}

		void GlobalOnBarsReceived(Subscription subscription, Bar[] bars)
		{
			// The client raises this event for every subscription. Other requests and empty
			// batches are skipped, which leaves the current line unchanged.
			if (_subscription == null || subscription.ID != _subscription.ID || bars.Length == 0)
				return;

            // Each bar becomes one point: its timestamp in ticks on X and its opening price on Y.
            var values = new PointF[bars.Length];
		    for (int i = 0; i < bars.Length; i++)
            {
                values[i].Y = (float)bars[i].Open;
                values[i].X = bars[i].Timestamp.Ticks;
			}

            _renderer.SetData(values);
			Invalidate(false);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
            // The chart starts 5 px below both stacked labels. With labels 13 px high, top is 31
            // and the drawing rectangle is (1, 31, Width-5, Height-31).
            int top = lbSymbol.Height + lbDescription.Height + 5;

            _renderer.Render(this, e.Graphics, new Rectangle(1, top, Width-5, Height-top));
		    base.OnPaint(e);
		}

        private string FormatY(double item)
        {
            // Without a contract, values use two decimals, so 3.14159 is shown as "3.14".
            return Contract != null ? Contract.PriceToString(item) : item.ToString("0.00");
        }

        private static string FormatX(double item)
        {
            // The float X value is cast back to ticks, giving a month-and-day label.
            return new DateTime((long)item).ToString("MMM dd");
        }

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null) { components.Dispose(); }
			// Detaching from the long-lived global client keeps it from holding this disposed
			// control through its event.
			if (disposing && TORLAFENClient.Global != null) { TORLAFENClient.Global.OnBarsReceived -= GlobalOnBarsReceived; }
			base.Dispose(disposing);
		}

		void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MiniChart));
			this.lbSymbol = new System.Windows.Forms.Label();
			this.lbDescription = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// lbSymbol
			// 
			resources.ApplyResources(this.lbSymbol, "lbSymbol");
			this.lbSymbol.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
			this.lbSymbol.Name = "lbSymbol";
			// 
			// lbDescription
			// 
			resources.ApplyResources(this.lbDescription, "lbDescription");
			this.lbDescription.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
			this.lbDescription.Name = "lbDescription";
			// 
			// $this
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.lbDescription);
			this.Controls.Add(this.lbSymbol);
			this.Name = "MiniChart";
			this.ResumeLayout(false);
		}
	}
}
