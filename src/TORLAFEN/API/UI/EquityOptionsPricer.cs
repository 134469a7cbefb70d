using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using TORLAFEN.API.UI.Panels;
using TORLAFEN.Strategies;

namespace TORLAFEN.API.UI
{
	/// <summary>
	/// Shows the net bid and ask of the legs of an equity options strategy, figured from the legs'
	/// live prices by EquityOptionsPrices; a click on the bid or the ask hands that price on.
	/// </summary>
	public class EquityOptionsPricer : UserControl
	{
		private readonly Label lblBidCaption;
		private readonly Label lblAskCaption;
		private readonly Label lblBid;
		private readonly Label lblAsk;
		private List<PricerItem> _items = new List<PricerItem>();
		private IStrategyPolicy _strategy;
		private double _bid;
		private double _ask;

		public event EventHandler<BidAskClickedHandlerEventArgs> BidAskClicked;

		public EquityOptionsPricer()
		{
			lblBidCaption = new Label { Text = "Bid", AutoSize = true, Location = new Point(4, 4) };
			lblAskCaption = new Label { Text = "Ask", AutoSize = true, Location = new Point(104, 4) };
			lblBid = new Label { AutoSize = true, Location = new Point(4, 22), Cursor = Cursors.Hand, ForeColor = Color.DarkGreen };
			lblAsk = new Label { AutoSize = true, Location = new Point(104, 22), Cursor = Cursors.Hand, ForeColor = Color.Maroon };
			lblBid.Click += (s, e) => OnBidAskClicked(true);
			lblAsk.Click += (s, e) => OnBidAskClicked(false);
			Controls.AddRange(new Control[] { lblBidCaption, lblAskCaption, lblBid, lblAsk });
			Size = new Size(200, 44);
			ShowPrices();
		}

		public double Bid
		{
			get { return _bid; }
			set { _bid = value; ShowPrices(); }
		}

		public double Ask
		{
			get { return _ask; }
			set { _ask = value; ShowPrices(); }
		}

		/// <summary>Takes the strategy's legs and figures their prices.</summary>
		public void UpdatePricer(List<PricerItem> items, IStrategyPolicy strategy)
		{
			_items = items ?? new List<PricerItem>();
			_strategy = strategy;
			UpdatePricer();
		}

		/// <summary>Figures the prices of the last legs again, as their quotes change.</summary>
		public void UpdatePricer()
		{
			if (_items.Count == 0 || _items.TrueForAll(i => i.Qty <= 0 || i.Contract == null))
			{
				_bid = _ask = 0;
			}
			else
			{
				BidAskPrices prices = EquityOptionsPrices.CalculatePrices(_items.FindAll(i => i.Qty > 0));
				_bid = prices.Bid;
				_ask = prices.Ask;
			}
			if (InvokeRequired)
				BeginInvoke(new MethodInvoker(ShowPrices));
			else
				ShowPrices();
		}

		private string Format(double price)
		{
			return price.ToString("0.00##");
		}

		private void ShowPrices()
		{
			lblBid.Text = Format(_bid);
			lblAsk.Text = Format(_ask);
		}

		private void OnBidAskClicked(bool isBid)
		{
			BidAskClicked?.Invoke(this, new BidAskClickedHandlerEventArgs { IsBid = isBid, Price = isBid ? _bid : _ask });
		}
	}
}
