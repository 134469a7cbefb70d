/*
 * Shows the last 60 days of daily bars for one contract, plus a strip with today's activity.
 * OnShow attaches the global price and bar handlers and calls Resubscribe, and OnHide reverses
 * this. Picking a contract in the strip clears the list and resubscribes. Resubscribe drops the
 * old price feed, requests daily bars and subscribes to live prices. The bar handler adds matching
 * replies to _historyBars and reloads the list. _subscribedContract and _barSubscripion are the
 * shared state that every handler compares against.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BRIRETO.Filtering;
using TORLAFEN.API.UI.Controls;
using TORLAFEN.API.UI.Views;
using TORLAFEN.Data;
using TORLAFEN.UI;
using TORLAFEN.UI.Layout;
using TORLAFEN.UI.View;
using FontStyle = System.Drawing.FontStyle;

namespace TORLAFEN.API.UI
{
	[BusinessPanel("Daily OHLC History", MultipleMode = MultipleMode.WorkspaceOnly)]
	[EquityPanel]
	public class HistoricalQuotesDialog : SymbolPersistentPanel
	{
		/// <summary>
		/// Length of the requested window, counted back from the computed end time.
		/// </summary>
		private const int HistoryIntervalDays = 60;
		private Subscription _barSubscripion;
		private List<Bar> _historyBars;
		private Contract _subscribedContract;

		private IContainer components;
		private GroupBox groupBox1;
		private HistoricalPricesListView lvHistoricalPrices;
		private TodaysActivity todaysActivity;

		public HistoricalQuotesDialog()
		{
			InitializeComponent();

			todaysActivity.ContractSelector.ContractKindFilter = new[]
                                                                          {
                                                                              ContractKind.Normal,
                                                                              ContractKind.Index,
                                                                              ContractKind.Future,
                                                                              ContractKind.FutureOption,
                                                                              ContractKind.CFDFuture,
                                                                              ContractKind.CFDInverseFuture,
                                                                              ContractKind.CFDIndex
                                                                          };
		}

		[XmlSerializable]
		public bool LinkedToQuotes { get { return todaysActivity.LinkToQuotes; } set { todaysActivity.LinkToQuotes = value; } }

		public static void Execute(Contract contract)
		{
			Execute<HistoricalQuotesDialog>(contract);
		}

		protected internal override void OnShow()
		{
			base.OnShow();
			TORLAFENClient.Global.OnPriceChanged += GlobalOnPriceChanged;
			TORLAFENClient.Global.OnBarsReceived += GlobalOnBarsReceived;
			Resubscribe();
		}

		protected internal override void OnHide()
		{
			Unsubscribe();
			TORLAFENClient.Global.OnPriceChanged -= GlobalOnPriceChanged;
			TORLAFENClient.Global.OnBarsReceived -= GlobalOnBarsReceived;
			base.OnHide();
		}

		protected override void OnContractResolved(Contract contract)
		{
			todaysActivity.Contract = contract;
		}

		private void GlobalOnPriceChanged(Contract contract, Price price)
		{
			// Compares by reference against the contract subscribed in Resubscribe, so price
			// changes for other contracts are ignored.
			if (contract == _subscribedContract)
			{
				todaysActivity.UpdateBar();
			}
		}

		private void GlobalOnBarsReceived(Subscription subscription, Bar[] bars)
		{
			// Replies for other subscriptions are dropped by comparing against the current request
			// handle. Bars are appended, not replaced, so several replies to one request build a
			// single list. The formatter's contract is set before loading so that prices render
			// for this contract.
			if (subscription == _barSubscripion)
			{
				_historyBars.AddRange(bars);
				lvHistoricalPrices.ColumnView.Contract = _subscribedContract;
				lvHistoricalPrices.List.Load(_historyBars);
				lvHistoricalPrices.SortColumn = "Date";
				lvHistoricalPrices.Sorting = SortOrder.Descending;
			}
		}

		private void todaysActivity_SelectedContractChanged(object sender, EventArgs e)
		{
			try
			{
				var contract = todaysActivity.Contract;
				// Choosing the contract that is already subscribed does nothing, so no new request
				// is sent.
				if (contract == _subscribedContract)
				{
					return;
				}
				lvHistoricalPrices.List.Clear();
				Resubscribe();
				// After Resubscribe, a non-null _subscribedContract means a new contract was
				// chosen. A null one means the selection was cleared, so the bar handle is dropped
				// and late replies to it no longer match.
				if (_subscribedContract != null)
				{
					SetStoringContract(contract);
				}
				else
				{
					_barSubscripion = null;
				}
				HeaderText = contract != null ? Resources.Localize("Daily OHLC History for {0}", contract.Symbol) : Resources.Localize("Daily OHLC History");
			}
			catch
			{
				// Exceptions raised while the panel is being disposed are swallowed; all others
				// propagate.
				if (!(IsDisposed || Disposing))
				{
					throw;
				}
			}
		}

		private void Unsubscribe()
		{
			if (_subscribedContract != null)
			{
				// Only the live-price subscription is cancelled here; _barSubscripion keeps its
				// value.
				TORLAFENClient.Global.Unsubscribe(_subscribedContract);
				_subscribedContract = null;
			}
		}

		private void Resubscribe()
		{
			if (todaysActivity.Contract != _subscribedContract)
			{
				Unsubscribe();
				_subscribedContract = todaysActivity.Contract;
				if (_subscribedContract != null)
				{
					_historyBars = new List<Bar>();
					// Example: with StopTime 16:00 and the clock at 10:00, today 16:00 is still
					// ahead. The end moves back to yesterday 16:00, and the window starts 60 days
					// before that. After 16:00 the end stays at today 16:00.
					var to = DateTime.Today + _subscribedContract.StopTime;
					if (DateTime.Now < to)
						to = to.AddDays(-1);
					_barSubscripion = TORLAFENClient.Global.RequestBars(
						_subscribedContract,
						to.AddDays(-HistoryIntervalDays),
						to.ToUniversalTime(),
						SubscriptionType.Daily, 1);
					TORLAFENClient.Global.Subscribe(_subscribedContract, false);
				}
			}
		}

#region ComponentsDesigner

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(HistoricalQuotesDialog));
			groupBox1 = new GroupBox();
			lvHistoricalPrices = new HistoricalPricesListView();
			todaysActivity = new TodaysActivity();
			((ISupportInitialize)(actionList)).BeginInit();
			groupBox1.SuspendLayout();
			SuspendLayout();
			// 
			// groupBox1
			// 
			resources.ApplyResources(groupBox1, "groupBox1");
			groupBox1.Controls.Add(lvHistoricalPrices);
			groupBox1.Name = "groupBox1";
			groupBox1.TabStop = false;
			// 
			// lvHistoricalPrices
			// 
			lvHistoricalPrices.AllowColumnReorder = true;
			resources.ApplyResources(lvHistoricalPrices, "lvHistoricalPrices");
			lvHistoricalPrices.CustomColor = CustomColor.Foreground;
			lvHistoricalPrices.FullRowSelect = true;
			lvHistoricalPrices.Name = "lvHistoricalPrices";
			lvHistoricalPrices.SelectedObject = null;
			lvHistoricalPrices.SortColumn = "Bar";
			lvHistoricalPrices.SortReverse = true;
			lvHistoricalPrices.UseCompatibleStateImageBehavior = false;
			lvHistoricalPrices.View = System.Windows.Forms.View.Details;
			lvHistoricalPrices.VirtualMode = true;
			// 
			// todaysActivity
			// 
			resources.ApplyResources(todaysActivity, "todaysActivity");
			todaysActivity.Contract = null;
			todaysActivity.FlowDirection = FlowDirection.LeftToRight;
			todaysActivity.HeaderFont = new Font("Microsoft Sans Serif", 7.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
			todaysActivity.LinkToQuotes = false;
			todaysActivity.MinimumSize = new Size(225, 49);
			todaysActivity.Name = "todaysActivity";
			todaysActivity.SelectorVisible = true;
			todaysActivity.ShowOptionChainButton = true;
			todaysActivity.SpaceWidth = 10;
			todaysActivity.StorageName = null;
			todaysActivity.ValuesFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
			todaysActivity.WrapPrices = false;
			todaysActivity.SelectedContractChanged += todaysActivity_SelectedContractChanged;
			// 
			// HistoricalQuotesDialog
			// 
			resources.ApplyResources(this, "$this");
			Controls.Add(todaysActivity);
			Controls.Add(groupBox1);
			MinimumSize = new Size(276, 189);
			Name = "HistoricalQuotesDialog";
			((ISupportInitialize)(actionList)).EndInit();
			groupBox1.ResumeLayout(false);
			ResumeLayout(false);
		}

#endregion
	}
}
