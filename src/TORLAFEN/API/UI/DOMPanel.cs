using System;
using System.Collections.Generic;
using System.Windows.Forms;
using TORLAFEN.API.UI.Controls;
using TORLAFEN.Data;
using TORLAFEN.UI;
using TORLAFEN.UI.Layout;

namespace TORLAFEN.API.UI
{
	/// <summary>
	/// The depth-of-market ticket: a price ladder of one contract with the book's bid and ask sizes
	/// (from the DOM subscription) and the working orders at each level. A click in the buy or sell
	/// column places an order at that price, dragging an order moves it, and a right-click marks
	/// orders to cancel.
	/// </summary>
	[BusinessPanel("DOM", MultipleMode = MultipleMode.Multiple, ActivateInForm = true, DefaultWidth = 320, DefaultHeight = 520, SuperCategory = "Order Tickets")]
	public class DOMPanel : BasePanel
	{
		private readonly FlowLayoutPanel pnTop;
		private readonly AccountOrBlockCombo accountCombo;
		private readonly ContractLookup contractLookup;
		private readonly QuantityEditor qtyEditor;
		private readonly DOMListBox ladder;
		private DOMOptionsControl optionsControl;
		private DomOptions _options = new DomOptions();
		private Contract _contract;
		private bool _chart;
		private bool _recenter;

		public DOMPanel()
		{
			pnTop = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true, WrapContents = true };
			accountCombo = new AccountOrBlockCombo { Width = 120 };
			contractLookup = new ContractLookup { Width = 110 };
			qtyEditor = new QuantityEditor { Width = 50, MaxValue = Hub.Instance.MaxOrderQty, Value = 1 };
			ladder = new DOMListBox { Dock = DockStyle.Fill, ShowPnLColumn = false };
			ladder.FormatPrice += FormatPrice;
			ladder.OnCellClicked += Ladder_OnCellClicked;
			ladder.OnCellSelecting += Ladder_OnCellSelecting;
			ladder.OnCellDragged += Ladder_OnCellDragged;
			ladder.OnCellsMarked += Ladder_OnCellsMarked;

			pnTop.Controls.AddRange(new Control[] { accountCombo, contractLookup, qtyEditor });
			Controls.Add(ladder);
			Controls.Add(pnTop);

			contractLookup.SelectedValueChanged += (s, e) => Contract = contractLookup.SelectedValue;

			if (TORLAFENClient.Global != null)
			{
				TORLAFENClient.Global.OnDOMChanged += Global_OnDOMChanged;
				TORLAFENClient.Global.OnPriceChanged += Global_OnPriceChanged;
				TORLAFENClient.Global.OnOrderStateChanged += Global_OnOrderStateChanged;
				TORLAFENClient.Global.OnOrderConfirmed += Global_OnOrderConfirmed;
				TORLAFENClient.Global.OnOrderFilled += Global_OnOrderFilled;
				TORLAFENClient.Global.OnLoginComplete += Global_OnLoginComplete;
			}
		}

		#region Properties

		/// <summary>The panel's options; a contract and account named in them are taken at once.</summary>
		[XmlSerializable]
		public DomOptions Options
		{
			get { return _options; }
			set
			{
				_options = value ?? new DomOptions();
				if (TORLAFENClient.Global != null && !string.IsNullOrEmpty(_options.StartupContract))
				{
					Contract contract = TORLAFENClient.Global.Contracts[_options.StartupContract];
					if (contract != null)
						Contract = contract;
				}
				if (!string.IsNullOrEmpty(_options.StartupAccount))
				{
					foreach (IAccountOrBlock accountOrBlock in Hub.Instance.AvailableAccountsNoDelimiters)
						if (accountOrBlock.Spec == _options.StartupAccount)
							accountCombo.SelectedValue = accountOrBlock;
				}
				ApplyOptions();
			}
		}

		/// <summary>The contract of the ladder; setting it moves the price and book subscriptions.</summary>
		public Contract Contract
		{
			get { return _contract; }
			set
			{
				if (_contract == value)
					return;
				if (_contract != null && TORLAFENClient.Global != null)
				{
					TORLAFENClient.Global.UnsubscribeDOM(_contract);
					TORLAFENClient.Global.Unsubscribe(_contract);
				}
				_contract = value;
				if (contractLookup.SelectedValue != value)
					contractLookup.SelectedValue = value;
				ladder.Clean();
				ladder.LeftOrders.Clear();
				ladder.RightOrders.Clear();
				// The old contract's prices go too; the ladder centres on the new one's first price.
				ladder.LastPrice.Value = ladder.BidPrice.Value = ladder.AskPrice.Value = ladder.HighPrice.Value = ladder.LowPrice.Value = 0.0;
				_recenter = true;
				if (_contract != null)
				{
					_options.StartupContract = _contract.Symbol;
					ladder.Step = _contract.TickSize > 0 ? _contract.TickSize : 0.01;
					HeaderText = string.Concat(_contract.Symbol, " - ", Category);
					if (TORLAFENClient.Global != null)
					{
						TORLAFENClient.Global.Subscribe(_contract);
						TORLAFENClient.Global.SubscribeDOM(_contract);
					}
					if (optionsControl != null)
						optionsControl.Initialize(this, _options, _contract, false);
					UpdatePrices(_contract.CurrentPrice);
					UpdateBook();
					UpdateOrders();
				}
				ladder.Invalidate();
			}
		}

		/// <summary>The quantity a click orders.</summary>
		public int Quantity
		{
			get { return qtyEditor.Value; }
			set { qtyEditor.Value = value; }
		}

		#endregion

		/// <summary>
		/// Takes the options into the ladder (centring, histogram) and shows the options editor when
		/// they say so; the options of the symbol are stored.
		/// </summary>
		public void ApplyOptions()
		{
			ladder.AutoCenter = _options.AutoCenterPrice;
			ladder.HighlightLastPrice = _options.HighlightLastPrice;
			ladder.HistogramPosition = _options.HistogramPosition;
			ladder.ApplyOptions();
			if (_options.OptionsVisible && optionsControl == null && _contract != null)
			{
				optionsControl = new DOMOptionsControl { Dock = DockStyle.Right };
				Controls.Add(optionsControl);
				optionsControl.Initialize(this, _options, _contract, false);
			}
			if (optionsControl != null)
				optionsControl.Visible = _options.OptionsVisible;
			if (!string.IsNullOrEmpty(_options.StartupContract))
				DomOptions.Set(_options, _chart);
			if (ladder.AutoCenter)
				ladder.CenterPrice();
			ladder.Invalidate();
		}

		#region Market data and orders

		private void RunOnPanel(MethodInvoker action)
		{
			if (IsDisposed)
				return;
			if (IsHandleCreated && InvokeRequired)
				BeginInvoke(action);
			else
				action();
		}

		private string FormatPrice(double price)
		{
			return _contract != null ? _contract.PriceToString(price) : price.ToString();
		}

		private void Global_OnDOMChanged(Contract contract)
		{
			if (contract == _contract)
				RunOnPanel(UpdateBook);
		}

		private void Global_OnPriceChanged(Contract contract, Price price)
		{
			if (contract == _contract)
				RunOnPanel(() => UpdatePrices(price));
		}

		private void Global_OnOrderStateChanged(Order order, OrderState oldOrderState)
		{
			if (order.Contract == _contract)
				RunOnPanel(UpdateOrders);
		}

		private void Global_OnOrderConfirmed(Order order, int oldOrderID)
		{
			if (order.Contract == _contract)
				RunOnPanel(UpdateOrders);
		}

		private void Global_OnOrderFilled(Order order, Fill fill)
		{
			if (order.Contract == _contract)
				RunOnPanel(UpdateOrders);
		}

		private void UpdatePrices(Price price)
		{
			// A quote of the old contract can still be queued when the contract has changed.
			if (price == null || price.Contract != _contract)
				return;
			ladder.LastPrice.Value = price.LastPrice;
			ladder.HighPrice.Value = price.HighPrice;
			ladder.LowPrice.Value = price.LowPrice;
			ladder.LastVolume = price.LastVol;
			if (ladder.BidPrice == 0.0)
				ladder.BidPrice.Value = price.BidPrice;
			if (ladder.AskPrice == 0.0)
				ladder.AskPrice.Value = price.AskPrice;
			CenterOnFirstPrice();
		}

		/// <summary>
		/// Puts the book's levels into the bid and ask columns, by price; the best levels are also
		/// the ladder's bid and ask.
		/// </summary>
		private void UpdateBook()
		{
			if (_contract == null)
				return;
			DOM dom = _contract.DOM;
			ladder.Clean();
			for (int i = 0; i < dom.BidLevels.Length; i++)
				ladder.AddItem(ladder.Bids, dom.BidLevels[i], (int)dom.BidSizes[i]);
			for (int i = 0; i < dom.AskLevels.Length; i++)
				ladder.AddItem(ladder.Asks, dom.AskLevels[i], (int)dom.AskSizes[i]);
			if (dom.BidLevels.Length > 0)
				ladder.BidPrice.Value = dom.BidLevels[0];
			if (dom.AskLevels.Length > 0)
				ladder.AskPrice.Value = dom.AskLevels[0];
			CenterOnFirstPrice();
			ladder.Invalidate();
		}

		private void CenterOnFirstPrice()
		{
			if (ladder.AutoCenter || ladder.TopPrice == 0.0 || _recenter)
				ladder.CenterPrice();
			_recenter &= ladder.LastPrice == 0.0 && ladder.BidPrice == 0.0 && ladder.AskPrice == 0.0;
		}

		/// <summary>
		/// The working orders of the contract (of the chosen account, when one is chosen) in the buy
		/// and sell columns, one cell a price.
		/// </summary>
		private void UpdateOrders()
		{
			ladder.LeftOrders.Clear();
			ladder.RightOrders.Clear();
			if (_contract == null || TORLAFENClient.Global == null)
				return;
			foreach (Order order in WorkingOrders)
			{
				PricedCellList list = order.IsBuySide ? ladder.LeftOrders : ladder.RightOrders;
				int key = ladder.GetPriceIndex(order.Price);
				object cell;
				if (!list.TryGetValue(key, out cell))
				{
					cell = new OrderCell(order.Price, order.IsBuySide);
					list[key] = cell;
				}
				((OrderCell)cell).Orders.Add(order);
			}
			ladder.Invalidate();
		}

		private IEnumerable<Order> WorkingOrders
		{
			get
			{
				Account account = accountCombo.SelectedValue != null ? accountCombo.SelectedValue.Account : null;
				foreach (Order order in TORLAFENClient.Global.Orders)
					if (order.Contract == _contract && !order.IsFinalState && OrderDraft.GetPriceCount(order.Type) > 0
						&& (account == null || order.Account == account))
						yield return order;
			}
		}

		#endregion

		#region Ladder clicks

		/// <summary>
		/// A click in the buy column buys at that price, in the sell column sells: a limit order on
		/// the near side of the market, a stop order beyond it.
		/// </summary>
		private void Ladder_OnCellClicked(CellMouseEventArgs e)
		{
			if (e.Button != MouseButtons.Left || _contract == null)
				return;
			if (e.Column == DOMColumn.BuyOrder)
				PlaceOrder(OrderSide.Buy, e.Price);
			else if (e.Column == DOMColumn.SellOrder)
				PlaceOrder(OrderSide.Sell, e.Price);
		}

		private void PlaceOrder(OrderSide side, double price)
		{
			double ask = ladder.AskPrice != 0.0 ? (double)ladder.AskPrice : (double)ladder.LastPrice;
			double bid = ladder.BidPrice != 0.0 ? (double)ladder.BidPrice : (double)ladder.LastPrice;
			bool stop = side == OrderSide.Buy ? ask != 0.0 && price > ask : bid != 0.0 && price < bid;

			NewOrderDraft draft = TORLAFENClient.Global.CreateDraft();
			if (accountCombo.SelectedValue != null)
				Hub.Instance.SetAccount(draft, accountCombo.SelectedValue);
			else
				Hub.Instance.SetAccount(draft);
			draft.Contract = _contract;
			draft.Side = side;
			draft.Quantity = Quantity;
			draft.Type = stop ? OrderType.Stop : OrderType.Limit;
			draft.Price = price;
			draft.Flags = _options.Flags;
			Hub.Instance.SendOrder(draft);
		}

		private void Ladder_OnCellSelecting(CellMouseEventArgs e)
		{
			OrderCell cell = e.Cell as OrderCell;
			if (cell != null)
				ladder.AddToSelection(cell);
		}

		/// <summary>The orders of the dragged cells move to the price they are dropped at.</summary>
		private void Ladder_OnCellDragged(CellMouseEventArgs e)
		{
			foreach (OrderCell cell in ladder.Selection)
				foreach (Order order in cell.Orders)
				{
					ModifyOrderDraft draft = TORLAFENClient.Global.CreateDraft(order);
					draft.Price = e.Price;
					Hub.Instance.SendOrder(draft);
				}
		}

		/// <summary>The orders of the cells marked with the right button are cancelled.</summary>
		private void Ladder_OnCellsMarked(CellMouseEventArgs e)
		{
			var orders = new List<Order>();
			foreach (OrderCell cell in ladder.Selection)
				orders.AddRange(cell.Orders);
			if (orders.Count == 0 || !Confirm(FindForm(), orders.Count))
				return;
			foreach (Order order in orders)
				TORLAFENClient.Global.CancelOrder(order);
		}

		#endregion

		#region Static

		/// <summary>
		/// Opens the DOM of the options' contract. Unless a new panel is asked for, an open DOM of
		/// the same contract is brought forward instead. Chart DOMs keep their options apart.
		/// </summary>
		public static DOMPanel CreatePopup(DomOptions options, bool chart, bool newPanel)
		{
			if (options == null)
				return null;
			if (!newPanel)
			{
				foreach (DOMPanel open in ViewManager.Manager.GetPanels<DOMPanel>())
				{
					if (open.Options.StartupContract == options.StartupContract)
					{
						ViewManager.Manager.Activate(open, false);
						return open;
					}
				}
			}
			var panel = new DOMPanel { _chart = chart };
			panel.Options = options;
			ViewManager.Manager.CreateContainer(panel).Popup(true);
			return panel;
		}

		public static DOMPanel CreatePopup(Contract contract, int qty)
		{
			if (contract == null)
				return null;
			DomOptions options = DomOptions.Get(contract.Symbol, false);
			options.StartupContract = contract.Symbol;
			DOMPanel panel = CreatePopup(options, false, false);
			if (panel != null && qty > 0)
				panel.Quantity = qty;
			return panel;
		}

		/// <summary>Asks before cancelling so many working orders, while cancel confirmation is on.</summary>
		public static bool Confirm(Form owner, int count)
		{
			return count == 0 || MessageDialog.Confirm(owner, ref Global.GlobalConfig.Alerts.CancelOrder,
				Resources.Localize("Are you sure you want to cancel {0} working order(s)?", count), Resources.Localize("Warning!"), true);
		}

		public static bool Confirm(int count)
		{
			return count == 0 || MessageDialog.Confirm(OwnerStyle.Default, ref Global.GlobalConfig.Alerts.CancelOrder,
				Resources.Localize("Are you sure you want to cancel {0} working order(s)?", count), Resources.Localize("Warning!"), true);
		}

		/// <summary>Asks before exiting at market (and cancelling the working orders), while that confirmation is on.</summary>
		public static bool ConfirmExitAtMktandCxl(Form owner, bool cancelWorking)
		{
			string text = cancelWorking
				? Resources.Localize("Exit the position at market and cancel its working orders?")
				: Resources.Localize("Exit the position at market?");
			return MessageDialog.Confirm(owner, ref Global.GlobalConfig.Alerts.ExitAtMkt, text, Resources.Localize("Warning!"), true);
		}

		#endregion

		protected override void Dispose(bool disposing)
		{
			if (disposing && TORLAFENClient.Global != null)
			{
				TORLAFENClient.Global.OnDOMChanged -= Global_OnDOMChanged;
				TORLAFENClient.Global.OnPriceChanged -= Global_OnPriceChanged;
				TORLAFENClient.Global.OnOrderStateChanged -= Global_OnOrderStateChanged;
				TORLAFENClient.Global.OnOrderConfirmed -= Global_OnOrderConfirmed;
				TORLAFENClient.Global.OnOrderFilled -= Global_OnOrderFilled;
				TORLAFENClient.Global.OnLoginComplete -= Global_OnLoginComplete;
				if (_contract != null)
				{
					TORLAFENClient.Global.UnsubscribeDOM(_contract);
					TORLAFENClient.Global.Unsubscribe(_contract);
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// A panel restored before log-on takes the contract and account its options name once the
		/// log-on completes and the contracts and accounts are known.
		/// </summary>
		private void Global_OnLoginComplete()
		{
			RunOnPanel(() => Options = _options);
		}
	}
}
