/*
 * Shows a live time-and-sales list for the contract chosen in the todaysActivity control. OnShow
 * hooks the global tick and price events and subscribes, and OnHide undoes both. Each incoming
 * tick for the current subscription becomes a TrendTick linked to the previous tick. It is kept in
 * _fullList and copied into the visible list only if it passes the block-volume filter. Changing
 * the filter rebuilds the visible list from _fullList. The list font and column layout are
 * persisted with the panel state.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using TORLAFEN.API.UI.Controls;
using TORLAFEN.UI;
using TORLAFEN.UI.Layout;
using TORLAFEN.UI.Actions;
using TORLAFEN.UI.View;
using TORLAFEN.Data;

namespace TORLAFEN.API.UI
{
	public partial class TickStreamBasePanel : SymbolPersistentPanel, IColumnSetupListViewContainer
	{
		#region Values

		private const int PrefTodaysActivityWidth = 320;

		#endregion

		#region Fields

		/// <summary>
		/// Every tick received for the current subscription, in arrival order and unfiltered;
		/// Reload rebuilds the view from it, and its last entry is the trend predecessor of the
		/// next tick.
		/// </summary>
		private readonly List<TrendTick> _fullList = new List<TrendTick>();
		private readonly int prefWidth = PrefTodaysActivityWidth;
		private readonly int prefSelWidth = 196;

		#endregion

		#region Properties

		[XmlSerializable]
		public bool LinkedToQuotes
		{
			get
			{
				return todaysActivity.LinkToQuotes;
			}
			set
			{
				todaysActivity.LinkToQuotes = value;
			}
		}

		#endregion

		#region Constructors

		public TickStreamBasePanel(IEnumerable<ContractKind> supportedContractKinds)
		{
			InitializeComponent();

			// Limits the selector to the contract kinds the subclass supports.
			todaysActivity.ContractSelector.ContractKindFilter = supportedContractKinds;

			// Overrides the designer's sort so the newest tick by timestamp appears first.
			lvTimeAndSales.SortColumn = "Day/Time";
			lvTimeAndSales.Sorting = SortOrder.Descending;

			prefWidth = PrefTodaysActivityWidth;
			// Replaces the 196 initializer with the selector's own preferred width, measured once
			// InitializeComponent has built it.
			prefSelWidth = todaysActivity.ContractSelector.PreferredSize.Width;
		}

		#endregion

		#region Overrides

		protected internal override void OnShow()
		{
			base.OnShow();

			// Handlers added here are removed in OnHide, so show and hide must stay paired or
			// events would be handled twice.
			TORLAFENClient.Global.OnTicksReceived += Global_OnTicksReceived;
			TORLAFENClient.Global.OnPriceChanged += Global_OnPriceChanged;

			Resubscribe();
		}

		void Global_OnPriceChanged(Contract Contract, Price Price)
		{
			if (Contract == todaysActivity.Contract)
			{
				todaysActivity.UpdateBar();
			}
		}

		protected internal override void OnHide()
		{
			// Cancels the subscription before detaching handlers.
			Unsubscribe();

			TORLAFENClient.Global.OnTicksReceived -= Global_OnTicksReceived;
			TORLAFENClient.Global.OnPriceChanged -= Global_OnPriceChanged;

			base.OnHide();
		}

		void Global_OnTicksReceived(Subscription Subscription, Ticks Ticks)
		{
			// The global event fires for every subscription, so ticks belonging to other panels
			// are ignored.
			if (_subscription == Subscription)
			{
				// The view's Contract is read by the price column's formatter when cells are
				// drawn.
				lvTimeAndSales.ColumnView.Contract = _subscribedContract;

				// Prices, Timestamps, Volumes and Volumes32 are parallel arrays indexed together.
				for (int i = 0; i < Ticks.Prices.Length; i++)
				{
					Data.Tick tick = new Data.Tick
					{
						Price = Ticks.Prices[i],
						Timestamp = Ticks.Timestamps[i].ToLocalTime(),
						Volume = Ticks.Volumes[i],
						Volume32 = Ticks.Volumes32[i],
					};

					// The predecessor comes from the unfiltered list, so trends reflect every
					// trade and not only the visible ones.
					TrendTick trendTick = new TrendTick(tick, _fullList.Count > 0 ? _fullList[_fullList.Count - 1] : null);

					if (TestFilter(tick))
					{
						lvTimeAndSales.List.Add(trendTick);
					}

					_fullList.Add(trendTick);
				}
			}
		}

		bool TestFilter(Data.Tick tick)
		{
			// With the filter off every tick passes; with it on, volume must be strictly greater.
			// For example, with 10000 set, a 10000 tick is hidden and a 10001 tick is shown.
			return !chbBlockFilter.Checked ||
				edVolumeFilter.Value < tick.Volume;
		}

		protected override void OnContractResolved(Contract contract)
		{
			todaysActivity.Contract = contract;
		}

		private void todaysActivity_SelectedContractChanged(object sender, EventArgs e)
		{
			Contract last = todaysActivity.Contract;

			// Update subscription
			Resubscribe();

			// Update name displaying
			if (last != null)
			{
				SetStoringContract(last);

				lvTimeAndSales.ColumnView.ShowExchange = last.IsEquityAsset;
				lvTimeAndSales.ResetView();
			}
			// For example, a contract with symbol ABC gives "ABC " + Category; with no contract,
			// just Category.
			HeaderText = TabHeader = last != null ? last.Symbol + " " + Category : Category;
		}

		#endregion

		#region Subscription methods

		/// <summary>
		/// Current subscription
		/// </summary>
		Subscription _subscription;

		/// <summary>
		/// Current API Contract object
		/// </summary>
		Contract _subscribedContract;

		/// <summary>
		/// Resubscribes if needs
		/// </summary>
		void Resubscribe()
		{
			// Also returns when both are null, so an unset selector never subscribes.
			if (todaysActivity.Contract == _subscribedContract) return;

			Unsubscribe();

			// Subscribe
			Contract last = todaysActivity.Contract;
			_subscribedContract = last;

			// Clearing both lists keeps ticks of different contracts apart and restarts the trend
			// chain, so the next first tick is Flat.
			lvTimeAndSales.List.Clear();
			_fullList.Clear();

			if (last != null)
			{
				_subscription = TORLAFENClient.Global.SubscribeTicks(_subscribedContract, DateTime.UtcNow);
				TORLAFENClient.Global.Subscribe(_subscribedContract, false);
			}
		}

		/// <summary>
		/// Unsubscribes
		/// </summary>
		void Unsubscribe()
		{
			// Guarded on _subscription only; when nothing is subscribed, _subscribedContract is
			// left as it is.
			if (_subscription != null)
			{
				TORLAFENClient.Global.CancelSubscription(_subscription);
				TORLAFENClient.Global.Unsubscribe(_subscribedContract);
				_subscribedContract = null;
				_subscription = null;
			}
		}

		#endregion

		private void chbBlockFilter_CheckedChanged(object sender, EventArgs e)
		{
			Reload();
		}

		/// <summary>
		/// Trends were fixed when ticks arrived, so re-filtering changes which rows show but not
		/// their colours.
		/// </summary>
		void Reload()
		{
			lvTimeAndSales.List.Clear();

			foreach (TrendTick trendTick in _fullList)
			{
				if (TestFilter(trendTick.Tick))
				{
					lvTimeAndSales.List.Add(trendTick);
				}
			}
		}

		private void edVolumeFilter_ValueChanged(object sender, EventArgs e)
		{
			// The volume only affects the view while the filter is checked.
			if (chbBlockFilter.Checked)
			{
				Reload();
				// Puts the caret after the last digit, e.g. value 2500 gives text length 4.
				edVolumeFilter.Select(edVolumeFilter.Value.ToString().Length, 0);
			}
		}

		private void actExportToCSV_Click(object sender, EventArgs e)
		{
			lvTimeAndSales.ExportToCSV(true);
		}

		private void actFont_Click(object sender, EventArgs e)
		{
			using (FontDialogEx fontDialog = new FontDialogEx())
			{
				fontDialog.Font = lvTimeAndSales.Font;

				if (fontDialog.ShowDialog(null) == DialogResult.OK)
				{
					lvTimeAndSales.Font = fontDialog.Font;
					lvTimeAndSales.ResetView();

					List<TickStreamBasePanel> applyTo = new List<TickStreamBasePanel>();
					// The list includes this panel, so a count above one means other panels of the
					// same type are open.
					foreach (BasePanel panel in ViewManager.Manager.GetPanels(GetType()))
					{
						applyTo.Add((TickStreamBasePanel)panel);
					}

					if (applyTo.Count > 1 &&
						MessageDialog.Confirm(FindForm(),
						  Resources.Localize("Do you want apply font settings to all same views?"),
						  Resources.Localize("Save to All"), true))
					{
						foreach (TickStreamBasePanel panel in applyTo)
						{
							// This panel already received the font above.
							if (panel != this)
							{
								panel.lvTimeAndSales.Font = fontDialog.Font;
								panel.lvTimeAndSales.ResetView();
							}
						}
					}
				}
			}
		}

		[XmlSerializable]
		public TORLAFEN.UI.StoredFont ListFont
		{
			get
			{
				return lvTimeAndSales.Font;
			}
			set
			{
				lvTimeAndSales.Font = value;
			}
		}

		public override void ReadState(System.Xml.XmlElement state)
		{
			base.ReadState(state);

			// Column states are read after the base state, and ResetView then applies them.
			lvTimeAndSales.ColumnStates.ReadState(state);
			lvTimeAndSales.ResetView();
		}

		public override void WriteState(System.Xml.XmlWriter state)
		{
			base.WriteState(state);

			lvTimeAndSales.ColumnStates.WriteState(state);
		}

		private void actColSetup_Click(object sender, EventArgs e)
		{
			QuickViewPanel<TimeAndSalesListView>.ColumnSetup(this);
		}

		TORLAFEN.UI.View.IColumnSetupSupport IColumnSetupListViewContainer.ListView
		{
			get { return lvTimeAndSales; }
		}

		private void todaysActivity_Resize(object sender, EventArgs e)
		{
			// Resizing logic avoids setting contract selector size if it has required width
			int prefSelSize = 0;
			// Example: prefWidth 320 and a selector preferred width of 196 give extraSpace 124.
			// Width 400 keeps the selector at 196. Width 300 gives max(minimum, 176).
			int extraSpace = prefWidth - prefSelWidth;

			if (todaysActivity.Width >= prefWidth)
			{
				prefSelSize = prefSelWidth; // required size
			}
			else
			{
				prefSelSize = Math.Max(todaysActivity.ContractSelector.MinimumSize.Width, todaysActivity.Width - extraSpace);
			}

			// Width is assigned only on change, which avoids needless relayout.
			if (todaysActivity.ContractSelector.Width != prefSelSize)
			{
				todaysActivity.ContractSelector.Width = prefSelSize;
			}
		}
	}
}
