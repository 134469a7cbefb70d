/*
 * Builds the order panels for the main window: a completed-orders list, a working-orders list with
 * in-place editing and cancelling, a launcher for nine depth-of-market slots, and two plain
 * quick-view panels. Each order list supplies its row filter through GetOrderFilter; the completed
 * list starts from the shared filled-order filter and ORs in cancelled and rejected state filters.
 * A working-order edit starts with a click on a cell, opens an editor form, and its OnFinished
 * handler builds a modify draft that goes to Hub. The launcher reads slot options from
 * Config.Instance.DOMs on load and writes the filled slots back on hide.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;

using BRIRETO.Filtering.Filters;

using TORLAFEN.UI;
using TORLAFEN.UI.Actions;
using TORLAFEN.UI.Layout;
using TORLAFEN.UI.View;

using TORLAFEN.API;
using TORLAFEN.API.UI;
using TORLAFEN.Data;

// UI
using TORLAFEN.API.UI.Views;

using Action = TORLAFEN.UI.Actions.Action;
using Contract = TORLAFEN.API.Contract;
using Order = TORLAFEN.API.Order;

namespace TORLAFEN.Trader
{
	/// <summary>
	/// A application main window.
	/// </summary>
	public partial class MainForm : Form, IUpdateMinSize
	{
		/// <summary>
		/// Static readonly, so the localized text is captured once, when the type is first
		/// initialized.
		/// </summary>
		private static readonly string _CurrentWorkspacePrefix = Resources.Localize("Workspace") + ": ";
		private static readonly string _CurrentWorkspaceHint = "\r\n" + Resources.Localize("Double-click to copy the path to the clipboard.");
	}

	/// <summary>
	/// Represents a data list panel that contains all completed orders.
	/// </summary>
	[BusinessPanel("Completed Orders", MultipleMode = MultipleMode.Multiple)]
	public class CompletedOrderListPanel : OrderListPanel
	{
		#region Fields
		private bool _cancelledOrders;
		private bool _rejectedOrders;

		#region Components
		private IContainer components;
		public Action actCancelledOrders;
		public Action actRejectedOrders;
		#endregion
		#endregion
		#region Contructors
		/// <summary>
		/// Initializes a new instance of the <see cref="CompletedOrderListPanel"/> class.
		/// </summary>
		public CompletedOrderListPanel()
		{
			// Both extra states start enabled, so a new panel lists filled, cancelled and rejected
			// orders until the user unticks them.
			_cancelledOrders = true;
			_rejectedOrders = true;
			//
			InitializeComponent();
			// Two separate AddColumns calls, so the fill time column always comes before the
			// complete time column.
			ListView.ColumnView.AddColumns(new IColumn<AbstractOrderListItem>[] {
				new StandardOrderView.FillTimeColumn(ListView.ColumnView.TimeZoneProvider),
			});
			ListView.ColumnView.AddColumns(new IColumn<AbstractOrderListItem>[] {
				new StandardOrderView.CompleteTimeColumn(ListView.ColumnView.TimeZoneProvider),
			});
			// filters submenu
			groupFilters.Actions.AddRange(new Action[] { actCancelledOrders, actRejectedOrders });
		}
		#endregion
		#region Methods and properties
		public override string TabHeader
		{
			// The header is the localized panel name, a dot, and then whatever the base class
			// supplies.
			get { return Resources.Localize("Completed Orders") + "." + base.TabHeader; }
			set { base.TabHeader = value; }
		}

		[XmlSerializable]
		public bool CancelledOrders
		{
			get { return _cancelledOrders; }
			set
			{
				// The filter is rebuilt only on a real change, so assigning the current value
				// again does no work.
				if (_cancelledOrders != value)
				{
					_cancelledOrders = value;
					UpdateFilter();
				}
			}
		}

		[XmlSerializable]
		public bool RejectedOrders
		{
			get { return _rejectedOrders; }
			set
			{
				if (_rejectedOrders != value)
				{
					_rejectedOrders = value;
					UpdateFilter();
				}
			}
		}

		/// <summary>
		/// Starts from the shared filled-order filter and ORs in one state filter per enabled flag:
		/// with both flags true the result is Filled or Cancelled or Rejected; with both false,
		/// filled orders only. RetVal takes the result of each Or call.
		/// </summary>
		protected override Filter<AbstractOrderListItem> GetOrderFilter()
		{
			var RetVal = Singleton<CompleteOrderFilter>.Instance as Filter<AbstractOrderListItem>;
			if (CancelledOrders)
				RetVal = RetVal.Or(new OrderStateFilter(OrderState.Cancelled));
			if (RejectedOrders)
				RetVal = RetVal.Or(new OrderStateFilter(OrderState.Rejected));
			return RetVal;
		}
		#endregion
		#region Event handlers - Menu states.
		/// <summary>
		/// Keeps the menu check marks in step with the properties, which can also change through
		/// XML settings rather than clicks.
		/// </summary>
		private void actionList_Update(object sender, EventArgs e)
		{
			actCancelledOrders.Checked = CancelledOrders;
			actRejectedOrders.Checked = RejectedOrders;
		}

		private void actCancelledOrders_Click(object sender, EventArgs e)
		{
			// Toggles through the property, not the field, so the filter is rebuilt.
			CancelledOrders = !CancelledOrders;
		}

		private void actRejectedOrders_Click(object sender, EventArgs e)
		{
			RejectedOrders = !RejectedOrders;
		}
		#endregion
		#region Component Designer
		/// <summary>
		/// Clean all resources by using
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(CompletedOrderListPanel));
			this.actCancelledOrders = new TORLAFEN.UI.Actions.Action();
			this.actRejectedOrders = new TORLAFEN.UI.Actions.Action();
			((System.ComponentModel.ISupportInitialize)(this.actionList)).BeginInit();
			this.SuspendLayout();
			resources.ApplyResources(this.ListView, "ListView");
			this.actionList.Update += new System.EventHandler(this.actionList_Update);
			this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
			this.imageList.Images.SetKeyName(0, "Find.png");
			// 
			// actCancelledOrders
			// 
			this.actCancelledOrders.Name = "actCancelledOrders";
			resources.ApplyResources(this.actCancelledOrders, "actCancelledOrders");
			this.actCancelledOrders.Click += new System.EventHandler(this.actCancelledOrders_Click);
			// 
			// actRejectedOrders
			// 
			this.actRejectedOrders.Name = "actRejectedOrders";
			resources.ApplyResources(this.actRejectedOrders, "actRejectedOrders");
			this.actRejectedOrders.Click += new System.EventHandler(this.actRejectedOrders_Click);
			// 
			// CompletedOrderListPanel
			// 
			resources.ApplyResources(this, "$this");
			this.MinimumSize = new System.Drawing.Size(112, 57);
			this.Name = "CompletedOrderListPanel";
			((System.ComponentModel.ISupportInitialize)(this.actionList)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
	}
	#region CompleteOrderFilter
	/// <summary>
	/// Matches visible orders whose state is Filled or whose IsFilled flag is set; Negate hands
	/// back the open-order filter.
	/// </summary>
	internal class CompleteOrderFilter : Filter<AbstractOrderListItem>
	{
		public override bool Test(AbstractOrderListItem order)
		{
			return order.IsVisible && (order.CurrentState == OrderState.Filled || order.IsFilled);
		}

		public override string ToString()
		{
			return Resources.Localize("Filled Orders");
		}

		public override Filter<AbstractOrderListItem> Negate()
		{
			return new OpenOrderFilter();
		}
	}
	#endregion
	/// <summary>
	/// Matches visible orders in exactly one state. There is no ToString or Negate override here.
	/// </summary>
	internal class OrderStateFilter : Filter<AbstractOrderListItem>
	{
		private readonly OrderState _orderState;
		public OrderStateFilter(OrderState orderState)
		{
			_orderState = orderState;
		}

		public override bool Test(AbstractOrderListItem order)
		{
			return order.IsVisible && order.CurrentState == _orderState;
		}
	}

	[BusinessPanel("Depth Of Market Order Entry", MultipleMode = MultipleMode.Multiple, TabHeader = "DOM", SuperCategory = "Repeating Orders", Order = 4)]
	[DomEnabledPanel]
	public class DOMLauncher : BasePanel
	{
		#region Fields
		/// <summary>
		/// Number of launch slots; positions run from 0 to 8.
		/// </summary>
		private const int NumDoms = 9;

		#region Components
		private IContainer components;
		private System.Windows.Forms.FlowLayoutPanel flp;
		private ActionGroup agDefault;
		private Action actClearAll;
		#endregion

		/// <summary>
		/// Options created for slots that have neither an open DOM panel nor a persisted entry;
		/// they are shown but not added to DOMs.
		/// </summary>
		private readonly List<DomOptions> _emptyDOMs = new List<DomOptions>();
		#endregion
		#region Contructors
		public DOMLauncher()
		{
			InitializeComponent();
		}
		#endregion
		#region Methods and properties
		/// <summary>
		/// Returns the live list held by the config, so clearing or adding here changes the
		/// configuration itself.
		/// </summary>
		private List<DomOptions> DOMs { get { return Config.Instance.DOMs; } }

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			if (!DesignMode)
			{
				FillDOMs();
			}
		}

		protected override void OnHide()
		{
			base.OnHide();
			// DOMs is rebuilt from the item controls in display order, and only slots with a
			// startup contract are kept, so a cleared slot is not persisted. The Clear All button
			// fails the type check and is skipped.
			DOMs.Clear();
			foreach (var ctrl in flp.Controls)
				if (ctrl is DOMLauncherItemControl)
				{
					var domOptions = (ctrl as DOMLauncherItemControl).DomOptions;
					if (!string.IsNullOrEmpty(domOptions.StartupContract))
						DOMs.Add(domOptions);
				}
		}

		/// <summary>
		/// For each slot, an open DOMPanel with that launch position wins, then a persisted entry,
		/// then new empty options. Example: if slot 3 has an open panel and also a persisted entry,
		/// the panel's options are used and the persisted one is dropped.
		/// </summary>
		private void FillDOMs()
		{
			// A copy is taken first because DOMs is cleared on the next line and refilled as the
			// slots are resolved.
			var persistedDOMOpts = new List<DomOptions>(DOMs);
			DOMs.Clear();

			_emptyDOMs.Clear();

			int maxWidth = 0;
			for (int i = 0; i < NumDoms; i++)
			{
				DomOptions opts = null;
				// The first panel found with this position is used; any later ones are ignored.
				foreach (DOMPanel panel in ViewManager.Manager.GetPanels<DOMPanel>())
				{
					if (panel.Options.LaunchPosition == i)
					{
						opts = panel.Options;
						break;
					}
				}

				if (opts == null)
				{
					opts = persistedDOMOpts.Find(delegate(DomOptions opt) { return opt.LaunchPosition == i; });

					if (opts == null)
					{
						opts = new DomOptions();
						opts.LaunchPosition = i;

						// add to empty opts
						_emptyDOMs.Add(opts);
					}
					else
					{
						DOMs.Add(opts);
					}
				}
				else
				{
					DOMs.Add(opts);
				}

				var ctl = new DOMLauncherItemControl(opts);
				flp.Controls.Add(ctl);

				maxWidth = ctl.Width;
			}

			// The Clear All button is bound to actClearAll through the action list. Its left
			// margin pushes it right so its right edge lines up with an item: for an item 300 wide
			// and a button 75 wide, the margin is 225. Math.Max keeps the margin at zero when the
			// button is wider.
			var btn1 = new System.Windows.Forms.Button();
			btn1.Name = "btnClearAll";
			actionList.SetAction(btn1, "actClearAll");
			flp.Controls.Add(btn1);
			btn1.Margin = new Padding(Math.Max(0,maxWidth - btn1.Width), btn1.Margin.Top, btn1.Margin.Right, btn1.Margin.Bottom);
		}

		private void actClearAll_Click(object sender, EventArgs e)
		{
			// Clears each slot control; the button gives null from the as cast and is skipped.
			foreach (Control t in flp.Controls)
				(t as DOMLauncherItemControl)?.Clear();
		}
		#endregion
		#region Component Designer
		/// <summary>
		/// Clean all resources by using
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(DOMLauncher));
			this.flp = new System.Windows.Forms.FlowLayoutPanel();
			this.agDefault = new TORLAFEN.UI.Actions.ActionGroup();
			this.actClearAll = new TORLAFEN.UI.Actions.Action();
			((System.ComponentModel.ISupportInitialize)(this.actionList)).BeginInit();
			this.SuspendLayout();
			this.actionList.ActionGroups.Add(this.agDefault);
			// 
			// flp
			// 
			resources.ApplyResources(this.flp, "flp");
			this.flp.Name = "flp";
			// 
			// agDefault
			// 
			this.agDefault.Actions.AddRange(new TORLAFEN.UI.Actions.Action[] {
            this.actClearAll});
			this.agDefault.Name = "agDefault";
			resources.ApplyResources(this.agDefault, "agDefault");
			// 
			// actClearAll
			// 
			this.actClearAll.Name = "actClearAll";
			resources.ApplyResources(this.actClearAll, "actClearAll");
			this.actClearAll.Click += new System.EventHandler(this.actClearAll_Click);
			// 
			// DOMLauncher
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.flp);
			this.MinimumSize = new System.Drawing.Size(500, 200);
			this.Name = "DOMLauncher";
			((System.ComponentModel.ISupportInitialize)(this.actionList)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
	}

	/// <summary>
	/// Represents a data list panel that contains all working orders.
	/// </summary>
	[BusinessPanel("Working Orders", MultipleMode = MultipleMode.Multiple, SuperCategory = "Working Orders")]
	public class OpenedOrderListPanel : OrderListPanel
	{
		#region Fields
		#region Components
		private IContainer components;
		//
		private ActionGroup actOperations;
		private Action actCancel;
		private Action actCancelAll;
		#endregion
		#endregion
		#region Contructors
		/// <summary>
		/// Initializes a new instance of the <see cref="OpenedOrderListPanel"/> class.
		/// </summary>
		public OpenedOrderListPanel()
		{
			InitializeComponent();
			// Adds a Price column that reads the contract's current price, paired with the shared
			// OrderPriceView instance.
			ListView.ColumnView.AddView(new ExtView<AbstractOrderListItem>.Column<Price>("Price", o => o.Contract.CurrentPrice), Singleton<OrderPriceView>.Instance);
		}
		#endregion
		#region Methods and properties
		public override string TabHeader
		{
			get { return Resources.Localize("Working Orders") + "." + base.TabHeader; }
			set { base.TabHeader = value; }
		}

		/// <summary>
		/// Bound to Hub.CancelOrder only while the panel is shown; with no handler the cancel
		/// actions are disabled.
		/// </summary>
		public event CancelOrderEvent CancelOrder;

		/// <summary>
		/// Each subscription made here is undone in OnHide, so show and hide must pair up or
		/// handlers would be attached twice.
		/// </summary>
		protected override void OnShow()
		{
			base.OnShow();
			CancelOrder += Hub.CancelOrder;
			ListView.MouseClick += OnClick;
			TORLAFENClient.Global.OnPriceChanged += OnPriceChanged;
		}

		/// <summary>
		/// Flags every row for the changed contract so its cells, including the current price
		/// column, are redrawn. The rows are scanned one by one.
		/// </summary>
		private void OnPriceChanged(Contract contract, Price price)
		{
			for (int i = 0; i < ListView.List.Count; i++)
			{
				if (ListView.List[i].Contract == contract)
				{
					ListView.List.ChangedAt(i);
				}
			}
		}

		protected override void OnHide()
		{
			CancelOrder -= Hub.CancelOrder;
			ListView.MouseClick -= OnClick;
			TORLAFENClient.Global.OnPriceChanged -= OnPriceChanged;
			base.OnHide();
		}

		protected override Filter<AbstractOrderListItem> GetOrderFilter()
		{
			return Singleton<OpenOrderFilter>.Instance;
		}

		/// <summary>
		/// A left click on the Qty or Price cell opens an editor for the selected order. The column
		/// is found by mapping the clicked sub-item's index to the column name. The finished
		/// handlers read the selection again rather than keeping the order.
		/// </summary>
		private void OnClick(object sender, MouseEventArgs e)
		{
			Order order = ListView.SelectedObject?.Order;

			if (order != null && e.Button == MouseButtons.Left)
			{
                ListViewItem item = ListView.GetItemAt(e.X, e.Y);
				if (item == null)
				{
					return;
				}

                ListViewItem.ListViewSubItem subitem = item.GetSubItemAt(e.X, e.Y);
				if (subitem == null)
				{
					return;
				}

				int index = item.SubItems.IndexOf(subitem);
				if (index == -1)
				{
					return;
				}

				var assetPolicy = AssetClassConditions.GetPolicy(order.Contract);
				if (ListView.Columns[index].Name == "Qty")
				{
					// Use the allocation block's total lots as the step if the order has an allocation block
					int hugeQtyStepMultiplier = GetHugeQtyStepMultiplier(order);
					// An allocation block overrides the size-based step with its total lots, never
					// less than 1.
					if (order.AllocationBlock != null)
						hugeQtyStepMultiplier = Math.Max(1, order.AllocationBlock.TotalLots);

					// The maximum quantity comes from the asset policy and is cast to int.
					DOMQty qtyEditor = new DOMQty(order.Quantity, order, hugeQtyStepMultiplier , (int)assetPolicy.MaxSupportedQuantity);
					qtyEditor.OnFinished += QuantityEditor_OnFinished;
					AdjustEditor(qtyEditor, e.Location);
					qtyEditor.Run();
				}
				// The column names differ, so at most one editor opens per click. Market orders
				// get no price editor.
				if (ListView.Columns[index].Name == "Price" && !order.IsMarketOrder)
				{
					// The draft is used here only to learn whether the order carries a second
					// price.
					OrderDraft orderDraft = TORLAFENClient.Global.CreateDraft(order);
					PriceType type = GetPriceType(assetPolicy, order);

					PriceEditor priceEditor = new PriceEditor
					   (
						  order.Price, order.Price2,
						  orderDraft.GetPriceCount() > 1,
						  order, order.Contract.TickSize,
						  order.Contract, type
					   );
					priceEditor.OnFinished += PriceEditor_OnFinished;
					AdjustEditor(priceEditor, e.Location);
					priceEditor.Run();
				}
			}
		}

		/// <summary>
		/// Always returns Limit, whatever the policy and order.
		/// </summary>
		private PriceType GetPriceType(AssetClassConditions.IAssetPolicy policy, Order order)
		{
			return PriceType.Limit;
		}

		/// <summary>
		/// Step by order size: below 10,000 it is 1; from 10,000 to 99,999 it is 10,000; from
		/// 100,000 up it is 100,000. Example: 25,000 gives 10,000.
		/// </summary>
		private int GetHugeQtyStepMultiplier(Order order)
		{
			int hugeQtyStepMultiplier = 10000;
			if (order.Quantity < 10000)
				hugeQtyStepMultiplier = 1;
			else if (order.Quantity >= 100000)
				hugeQtyStepMultiplier = 100000;
			return hugeQtyStepMultiplier;
		}

		/// <summary>
		/// Copies TopMost from the host form so the editor is not hidden behind it, centers the
		/// editor vertically on the click point, then fits it onto the screen.
		/// </summary>
		private void AdjustEditor(Form editorForm, Point location)
		{
			Form form = this.FindForm();
			if (form != null)
			{
				editorForm.TopMost = form.TopMost;
			}

			var mousePos = PointToScreen(location);
			editorForm.SetDesktopLocation(mousePos.X, mousePos.Y - editorForm.Height / 2);

			// in the case it is overlayed by another display
			editorForm.Bounds = TORLAFEN.UI.Tools.FitToScreen(editorForm.Bounds);
		}

		private void QuantityEditor_OnFinished(int qty, int originalQty, Object tag)
		{
			Order order = ListView.SelectedObject?.Order;

			// Nothing is sent if there is no selection, the quantity is unchanged, or the editor
			// reports -1.
			if (order != null && qty != originalQty && qty != -1)
			{
				ModifyOrderDraft draft = TORLAFENClient.Global.CreateDraft(order);
				draft.Quantity = qty;

				// The same draft is sent and then passed with the original order to ModifyOrder.
				Hub.SendOrder(draft);
				Hub.ModifyOrder(order, draft);
			}
		}

		private delegate void PriceSetter(double newPrice, int? newDelta);

		private void PriceEditor_OnFinished(double? price, double originalPrice, double? price2, double originalPrice2, object tag)
		{
			Order order = ListView.SelectedObject?.Order;
			if (order == null)
				return;

			ModifyOrderDraft orderDraft = TORLAFENClient.Global.CreateDraft(order);
			bool changed = ModifyPrice
				(
				   price,
				   orderDraft.DeltaTicks,
				   order.Contract.TickSize,
				   originalPrice,
				   (newPrice, newDelta) =>
					 {
						orderDraft.Price = newPrice;
						orderDraft.DeltaTicks = newDelta;
					 }
				);

			// The second price is only handled when the draft reports more than one price; changed
			// stays true if either price moved.
			if (orderDraft.GetPriceCount() > 1)
				changed |= ModifyPrice
					(
					   price2,
					   orderDraft.DeltaTicks2,
					   order.Contract.TickSize,
					   originalPrice2,
					   (newPrice, newDelta) =>
						 {
							orderDraft.Price2 = newPrice;
							orderDraft.DeltaTicks2 = newDelta;
						 }
					);


			if (changed)
			{
				Hub.SendOrder(orderDraft);
				Hub.ModifyOrder(order, orderDraft);
			}
		}

		/// <summary>
		/// Returns false when no price was given or it equals the original. Otherwise the delta
		/// ticks shift by the price move in whole ticks: original 100.00, new 100.75, tick 0.25,
		/// delta 2 gives 2 + 3 = 5. A null delta stays null.
		/// </summary>
		private bool ModifyPrice(double? price, int? deltaTicks, double tickSize, double originalPrice, PriceSetter priceSetter)
		{
			if (!price.HasValue || price == originalPrice)
				return false;

			if (deltaTicks.HasValue)
				deltaTicks = deltaTicks + (int)Math.Round((price.Value - originalPrice) / tickSize);

			priceSetter(price.Value, deltaTicks);
			return true;
		}

		#region Event handlers - Buttons clicking
		private void actionList_Update(object sender, EventArgs e)
		{
			// We need to re-check the state of menu commands and
			// toolbar pushbuttons because something could change
			// (e.g. connection state) independently of a user event.

			bool connected = TORLAFENClient.Global.CompleteConnected;
			// Cancel All needs a cancel handler, a full connection and at least one row; Cancel
			// also needs a selected row that is not in a final state.
			bool selected = ListView.SelectedObject != null && !ListView.SelectedObject.IsFinalState;

			actCancelAll.Enabled = CancelOrder != null && connected	&& ListView.List.Count > 0;
			actCancel.Enabled = actCancelAll.Enabled && selected;
		}

		private void actCancel_Click(object sender, EventArgs e)
		{
			// The selection is copied before any dialog opens, so the list of orders to cancel is
			// fixed at that point.
			List<AbstractOrderListItem> objects = new List<AbstractOrderListItem>(ListView.SelectedObjects);

			if (objects.Count == 1)
			{
				// A single order is cancelled through the event, with no confirmation and no
				// final-state or read-only check.
				CancelOrder(objects[0].Order);
			}
			else if (MessageDialog.Confirm
				(FindForm(), Resources.Localize("Are you sure you want to cancel {0} orders?", objects.Count.ToString()),
				Resources.Localize("Warning!"), true))
			{
				foreach (AbstractOrderListItem item in objects)
				{
					// With several orders, final-state and read-only rows are skipped, and the
					// client is called directly rather than through the event.
					if (!(item.IsFinalState || item.ReadOnly))
					{
						TORLAFENClient.Global.CancelOrder(item.Order);
					}
				}
			}
		}

		private void actCancelAll_Click(object sender, EventArgs e)
		{
			// The count shown is every row in the list, including rows that the loop below will
			// skip.
			if (MessageDialog.Confirm
				(FindForm(), Resources.Localize("Are you sure you want to cancel {0} orders?", ListView.List.Count.ToString()),
				Resources.Localize("Warning!"), true))
			{
				foreach (AbstractOrderListItem item in ListView.List)
				{
					if (!(item.IsFinalState || item.ReadOnly))
					{
						TORLAFENClient.Global.CancelOrder(item.Order);
					}
				}
			}
		}
		#endregion
		#endregion
		#region Component Designer
		/// <summary>
		/// Clean all resources by using
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(OpenedOrderListPanel));
			this.actOperations = new TORLAFEN.UI.Actions.ActionGroup();
			this.actCancel = new TORLAFEN.UI.Actions.Action();
			this.actCancelAll = new TORLAFEN.UI.Actions.Action();
			((System.ComponentModel.ISupportInitialize)(this.actionList)).BeginInit();
			this.SuspendLayout();
			resources.ApplyResources(this.ListView, "ListView");
			this.actionList.ActionGroups.Add(this.actOperations);
			this.actionList.Update += new System.EventHandler(this.actionList_Update);
			this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
			this.imageList.Images.SetKeyName(0, "FIND.BMP");
			// 
			// actOperations
			// 
			this.actOperations.Actions.AddRange(new TORLAFEN.UI.Actions.Action[] {
            this.actCancel,
            this.actCancelAll});
			this.actOperations.Name = "actOperations";
			resources.ApplyResources(this.actOperations, "actOperations");
			// 
			// actCancel
			// 
			this.actCancel.Name = "actCancel";
			resources.ApplyResources(this.actCancel, "actCancel");
			this.actCancel.Click += new System.EventHandler(this.actCancel_Click);
			// 
			// actCancelAll
			// 
			this.actCancelAll.Name = "actCancelAll";
			resources.ApplyResources(this.actCancelAll, "actCancelAll");
			this.actCancelAll.Click += new System.EventHandler(this.actCancelAll_Click);
			// 
			// OpenedOrderListPanel
			// 
			resources.ApplyResources(this, "$this");
			this.MinimumSize = new System.Drawing.Size(200, 70);
			this.Name = "OpenedOrderListPanel";
			((System.ComponentModel.ISupportInitialize)(this.actionList)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
	}

	#region OpenOrderFilter
	internal class OpenOrderFilter : Filter<AbstractOrderListItem>
	{
		public override bool Test(AbstractOrderListItem order)
		{
			// Keeps visible, not-filled orders whose state comes before Filled in the enum order,
			// counts as working, or is Off. The result therefore depends on the OrderState
			// declaration order.
			return order.IsVisible && (
				order.CurrentState < OrderState.Filled || Tools.IsWorking(order.CurrentState) || order.CurrentState == OrderState.Off) && !order.IsFilled;
		}

		public override string ToString()
		{
			return Resources.Localize("Open Orders");
		}

		public override Filter<AbstractOrderListItem> Negate()
		{
			return new CompleteOrderFilter();
		}
	}
	#endregion
	/// <summary>
	/// All behaviour comes from QuickViewPanel with a ContractListView.
	/// </summary>
	[BusinessPanel("Contracts")]
	public class ContractListPanel : QuickViewPanel<ContractListView>
	{
	}

	/// <summary>
	/// Like the contracts panel, this uses an OrderDetailListView and allows several instances.
	/// </summary>
	[BusinessPanel("Order Details", MultipleMode=MultipleMode.Multiple)]
	public class OrderDetailListPanel : QuickViewPanel<OrderDetailListView>
	{
	}
}
