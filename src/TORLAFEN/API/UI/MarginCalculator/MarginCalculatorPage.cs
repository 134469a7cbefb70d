/*
 * Hosts a margin calculator where the user builds a list of hypothetical positions and orders,
 * sends the enabled ones as a margin request for the selected account's FORTS entry, and shows the
 * initial and maintenance totals that come back through FillCalculationResults. The list can be
 * filled by hand through an inline editor, imported from the account's positions and working
 * orders, or changed by turning selected orders into fills. Named portfolios are kept in the
 * shared MarginCalculatorConfig list, and _Current holds the name and contents of the one being
 * edited. Many actions end by executing actRequestCalculations, and actionList_Update recomputes
 * which actions are enabled from the connection, the selection and view mode.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using TORLAFEN.API.MarginCalculator;
using TORLAFEN.Data;
using TORLAFEN.UI;
using TORLAFEN.UI.Actions;
using TORLAFEN.UI.View;
using TORLAFEN.API.UI.Views;
using TORLAFEN.API.UI.Controls;
using Action = TORLAFEN.UI.Actions.Action;
using TORLAFEN.API;
using ListView = System.Windows.Forms.ListView;
using MoneyFormatter = TORLAFEN.API.UI.Views.MoneyFormatter;

namespace TORLAFEN.API.UI.MarginCalculator
{
	/// <summary>
	/// Other code drives the page through Apply, Store, ResolveContracts and
	/// FillCalculationResults, and reads the last built request from LastRequest.
	/// </summary>
	public class MarginCalculatorPage : UserControl
	{
		/// <summary>
		/// The portfolio being edited. Its Name decides whether Save needs a name first and which
		/// portfolio entry is checked. It starts unnamed.
		/// </summary>
		PortfolioDescription _Current = new PortfolioDescription();

		private readonly string _DefaultCaption;

		public MarginCalculatorPage()
		{
			InitializeComponent();
			// The setter below changes this visibility only when view mode actually changes, so
			// the action stays hidden until view mode is switched on and then off again.
			actComparePortfolio.Visible = false;
			// The caption is read after InitializeComponent so that leaving view mode can restore
			// it.
			_DefaultCaption = gbCalculatorPage.Text;
			// The list's editor events narrow contract lookups and drop empty rows. A new-item
			// request from the list goes through actAddPos, like the add button.
			lvPositions.OnShowEditor += lvPositions_OnShowEditor;
			lvPositions.OnHideEditor += lvPositions_OnHideEditor;
			lvPositions.CreateNewItemRequest += lvPositions_CreateNewItemRequest;
		}

		/// <summary>
		/// Set by actCalculate_Click when it builds a request and cleared by
		/// FillCalculationResults. The attribute hides it from the designer's property grid.
		/// </summary>
		[Browsable(false)]
		public MarginCalculatorRequest LastRequest { get; private set; }

		bool _PortfolioViewMode = false;

		[DefaultValue(false), Category("Appearance")]
		public bool PortfolioViewMode
		{
			get { return _PortfolioViewMode; }
			set
			{
				if (_PortfolioViewMode != value)
				{
					_PortfolioViewMode = value;
					gbCalculatorPage.Text = _PortfolioViewMode ? Resources.Localize("Portfolio Compare") : _DefaultCaption;
					// View mode hides every action that edits the list or starts a calculation.
					actComparePortfolio.Visible = actRequestCalculations.Visible = actAddPos.Visible = actRemovePos.Visible = !_PortfolioViewMode;
				}
			}
		}

		public event EventHandler<EventArgs<bool>> ComparePortfolio;

		/// <summary>
		/// pd becomes _Current by reference, and the list gets clones of its non-null positions
		/// followed by its orders, so list edits reach pd only through a later Store.
		/// </summary>
		public void Apply(PortfolioDescription pd)
		{
			_Current = pd;
			lvPositions.List.Clear();
			// Null entries are skipped.
			lvPositions.List.AddRange(Tools.Convert(Tools.Filter(pd.Positions, x => x != null), x => x.Clone()));
			lvPositions.List.AddRange(Tools.Convert(Tools.Filter(pd.Orders, x => x != null), x => x.Clone()));
            // Contracts are resolved only while connected. Resolving also triggers a calculation.
            if (Hub.Instance.Client.CompleteConnected)
			{
				ResolveContracts();
			}
		}

		/// <summary>
		/// Replaces pd's Positions and Orders with clones from the list. Positions come from
		/// FilteredList and orders from List, and CloneHypoBase narrows each to its type.
		/// </summary>
		public void Store(PortfolioDescription pd)
		{
			pd.Positions = CloneHypoBase<HypoPosition>(lvPositions.FilteredList);
			pd.Orders = CloneHypoBase<HypoOrder>(lvPositions.List);
		}

		/// <summary>
		/// The as-cast turns items of other types into null, which are filtered out. So one mixed
		/// list yields only the positions or only the orders.
		/// </summary>
		private static List<T> CloneHypoBase<T>(IEnumerable<HypoBase> source) where T : HypoBase
		{
			return new List<T>(
				Tools.Convert(
					Tools.Filter(
						Tools.Convert(source, item => item as T),
						item => item != null),
					x => x.Clone<T>()));
		}

		/// <summary>
		/// Each item is cloned and its contract resolved; only items whose contract resolves are
		/// put back. The counter tracks outstanding callbacks, and the calculation is requested
		/// when it drops to zero. An empty list makes no request.
		/// </summary>
		public void ResolveContracts()
		{
			// A copy is taken because the list is cleared next and then refilled from the
			// callbacks.
			List<HypoBase> oldList = new List<HypoBase>(lvPositions.FilteredList);
			lvPositions.List.Clear();
			int requestCounter = 0;
			foreach (HypoBase hb in oldList)
			{
				requestCounter++;
				// The clone, not the original item, is what goes back into the list once its
				// contract resolves.
				HypoBase thb = hb.Clone<HypoBase>();
				thb.ResolveContract(c =>
				{
					if (c != null)
						lvPositions.List.Add(thb);
					// The counter also drops for items whose contract did not resolve, so a failed
					// lookup still lets the calculation start.
					--requestCounter;
					if (requestCounter == 0)
						actRequestCalculations.Execute();
				});
			}
		}

		/// <summary>
		/// The "..." placeholder marks the totals as no longer current after an add, a removal or a
		/// request being sent.
		/// </summary>
		private void EmptyCalculationResults()
		{
			ResetCalculationResults("...");
		}

		private void ResetCalculationResults(string text)
		{
			tbTotalInit.Text = text;
			tbTotalMaint.Text = text;
		}

		public void FillCalculationResults(MarginCalculatorResponse response)
		{
			if (response != null)
			{
				// Both totals go through the shared MoneyFormatter instance.
				tbTotalInit.Text = FormatPrice(response.InitialMarginRequirements);
				tbTotalMaint.Text = FormatPrice(response.MaintenanceMarginRequirements);
			}
			else
			{
				// A null response shows zero in the current culture's currency format.
				ResetCalculationResults(0.ToString("c"));
			}

			// A response, or no response, ends the pending request.
			LastRequest = null;
		}

		private static string FormatPrice(double price)
		{
			return Singleton<MoneyFormatter>.Instance.Format(price);
		}

		private void actCalculate_Click(object sender, EventArgs e)
		{
			// The calculate action is enabled only when actionList_Update finds a FORTS account
			// entry.
			Account acc = Hub.Instance.SelectedAccount.Value[AssetClass.FORTS].Account;
			if (acc != null)
			{
				LastRequest = new MarginCalculatorRequest(acc);
				foreach (var item in lvPositions.FilteredList)
				{
					// Disabled rows, rows without a symbol and zero quantities are left out of the
					// request.
					if (!item.Enabled || item.Symbol == null || item.Qty == 0)
						continue;
					var order = item as HypoOrder;
					if (order == null)
					{
						// Any item that is not a HypoOrder is cast to HypoPosition and goes into
						// Positions.
						LastRequest.Positions.Add(((HypoPosition)item).ToAPI());
					}
					else
					{
						LastRequest.Orders.Add(order.ToAPI());
					}
				}
				// When nothing is left to send, zeros are shown without a server round trip.
				if (LastRequest.Positions.Count > 0 || LastRequest.Orders.Count > 0)
				{
					try
					{
						// If Check throws, its message is shown and nothing is sent, and the
						// totals keep their old text.
						LastRequest.Check();
					}
					catch (Exception ex)
					{
						MessageDialog.AlertLocalized(FindForm(), "Cannot send Margin Calculator request: {0}", ex.Message);
						return;
					}
					// "..." stays as a placeholder until a response is passed to
					// FillCalculationResults.
					EmptyCalculationResults();
					TORLAFENClient.Global.RequestMarginCalculation(LastRequest);
				}
				else
				{
					FillCalculationResults(null);
				}
			}
			else
			{
				// With no account on the FORTS entry, no request is built and the totals show the
				// placeholder.
				EmptyCalculationResults();
			}
		}

		private void actAddPos_Click(object sender, EventArgs e)
		{
			EmptyCalculationResults();
			// New rows start enabled so they count in the next calculation.
			AddItem(new HypoPosition { Enabled = true });
		}

		private void AddItem(HypoBase item)
		{
			try
			{
				lvPositions.List.Add(item);
				lvPositions.SelectedObject = item;
				// The row is found by the item's index in List, and the editor opens on its second
				// column.
				ListViewItem lstItem = lvPositions.Items[lvPositions.List.IndexOf(item)];
				var result = lvPositions.TryShowEditor(lstItem, lstItem.SubItems[1]);
				// A cancelled editor removes the row that was just added, unless the list itself
				// was disposed.
				if (!result.Success && !result.IsDisposed)
				{
					lvPositions.List.Remove(item);
					lvPositions.SelectedObjects.Clear();
				}
			}
			catch
			{
				// Exceptions are swallowed only while the control is disposed or disposing;
				// otherwise they are rethrown.
				if (!IsDisposed && !Disposing)
					throw;
			}
		}

		private void actRemovePos_Click(object sender, EventArgs e)
		{
			RemovePositions(lvPositions.FilteredSelectedObjects);
		}

		private void actRemoveAll_Click(object sender, EventArgs e)
		{
			RemovePositions(lvPositions.FilteredList);
		}

		private void RemovePositions(IEnumerable<HypoBase> lst)
		{
			// The sequence is copied first, because callers pass views of the list that is being
			// modified.
			lst = new List<HypoBase>(lst);
			// The selection is cleared first so no removed item stays selected.
			lvPositions.SelectedObjects.Clear();
			lvPositions.BeginUpdate();
			try
			{
				foreach (HypoBase pos in lst)
				{
					lvPositions.List.Remove(pos);
				}
			}
			finally
			{
				// Redrawing resumes even if a removal throws.
				lvPositions.EndUpdate();
				// The totals become the placeholder after any removal, even one that removed
				// nothing.
				EmptyCalculationResults();
			}
		}

		private void actionList_Update(object sender, EventArgs e)
		{
			// Editing, importing and calculating all need a complete connection.
			bool connected = TORLAFENClient.Global.CompleteConnected;

			// hasPositions is false while disconnected, so Remove All and Calculate are then off
			// too.
			bool hasPositions = Tools.Any(lvPositions.FilteredList) && connected;
			// hasAcc checks the same FORTS entry that actCalculate_Click reads its account from.
			bool hasAcc = Hub.Instance.SelectedAccount.Value != null && Hub.Instance.SelectedAccount.Value[AssetClass.FORTS] != null;

			lvPositions.Enabled = connected;
			actComparePortfolio.Enabled = !_PortfolioViewMode;
			
			actAddPos.Enabled = !_PortfolioViewMode & connected;
			// The placeholder new-item row cannot be removed.
			actRemovePos.Enabled = (!_PortfolioViewMode && lvPositions.SelectedObject != null && !(lvPositions.SelectedObject is HypoNewItem)) && connected;

			actRemoveAll.Enabled = hasPositions;
			actRequestCalculations.Enabled = !_PortfolioViewMode && hasPositions && hasAcc;

			actImport.Enabled = hasAcc && connected;
			// Enablement looks only at the single selected object, while the click handler goes
			// through every selected order.
			actWhatIfExecuted.Enabled = (lvPositions.SelectedObject is HypoOrder) && connected;
			actNewPortfolio.Enabled = connected;

			// update lists
			actPortfolioList.Cases = MarginCalculatorConfig.Instance.Portfolios.ConvertAll(x => x.Name);
			actPortfolioList.SelectedCase = _Current.Name;
		}

		private void actImport_Click(object sender, EventArgs e)
		{
			lvPositions.List.Clear();
			// Each FORTS position becomes a HypoPosition with its net volume as quantity; other
			// asset classes are skipped.
			foreach (IPositionWrapper item in Hub.Instance.SelectedAccount.Value.AvgPositions)
			{
				if (AssetClassConditions.GetAssetClass(item.Contract.BaseContract) != AssetClass.FORTS)
					continue;
				lvPositions.List.Add(new HypoPosition(item.Contract) { Qty = item.Net.Volume });
			}
			Account acc = Hub.Instance.SelectedAccount.Value[AssetClass.FORTS].Account;
			if (acc != null)
			{
				foreach (Order order in Hub.Instance.Client.Orders)
				{
					// Only orders in the Executed or PendingSubmit state are imported.
					if (order.CurrentState != OrderState.Executed && order.CurrentState != OrderState.PendingSubmit)
						continue;
					// Only the unfilled remainder is imported. An order for 10 with 4 filled
					// becomes a hypothetical order for 6. Fully filled orders are skipped.
					if (order.Quantity <= order.Fills.TotalQuantity)
						continue;
					// Orders of any account other than the FORTS one are skipped.
					if (order.Account != acc)
						continue;
					if (AssetClassConditions.GetAssetClass(order.Contract.BaseContract) != AssetClass.FORTS)
						continue;
					lvPositions.List.Add(new HypoOrder(order.Contract) { Qty = order.Quantity - order.Fills.TotalQuantity, Side = order.Side });
				}
			}
			// Each import ends with a calculation through actCalculate_Click.
			actRequestCalculations.Execute();
		}

		private void actWhatIfExecuted_Click(object sender, EventArgs e)
		{
			// The selection is copied because orders are removed from the list inside the loop.
			foreach (HypoBase pos in new List<HypoBase>(lvPositions.SelectedObjects))
			{
				var order = pos as HypoOrder;
				if (order != null)
				{
					// The order quantity is signed before it becomes fills: buy is positive, sell
					// negative. A sell of 5 gives -5.
					WhatIfExecuted(GetFills(Hub.Instance.Client.Contracts[order.Symbol], order.Qty * (order.Side.IsBuySide() ? +1 : -1)));

					// The order leaves the list once its fills are applied.
					lvPositions.List.Remove(order);
				}
			}
			// A calculation runs even when no order was selected.
			actRequestCalculations.Execute();
		}

		/// <summary>
		/// A compound contract yields one fill per leg, scaled by the leg quantity. A leg quantity
		/// of -1 with qty 3 gives a fill of -3 on that leg.
		/// </summary>
		private static IEnumerable<HypoFill> GetFills(TORLAFEN.API.Contract contract, int qty)
		{
			if (contract.IsCompound)
			{
				foreach (Leg leg in contract.Legs)
				{
					yield return new HypoFill { Contract = leg.Contract, Qty = leg.Quantity * qty };
				}
			}
			else
			{
				yield return new HypoFill { Contract = contract, Qty = qty };
			}
		}

		/// <summary>
		/// Applies the fills to the positions in the list, creating positions that are missing.
		/// </summary>
		private void WhatIfExecuted(IEnumerable<HypoFill> fills)
		{
			foreach (HypoFill fill in fills)
			{
				// Fills add to the first position with the same symbol. A position of +2 and a
				// fill of -3 leave -1. A result of zero stays in the list, and the calculation
				// then skips it.
				var p = lvPositions.List.Find(x => x is HypoPosition && x.Symbol == fill.Contract.Symbol);
				// A fill for a symbol with no position yet creates a new position and adds the
				// fill to it.
				if (p == null)
				{
					p = new HypoPosition(fill.Contract);
					lvPositions.List.Add(p);
				}
				p.Qty += fill.Qty;
				lvPositions.List.Changed(p);
			}
		}

		void lvPositions_OnShowEditor(ListViewItem ListItem, int ColumnIndex, Control Editor, ref bool ShowEditor, ref bool UseTextFromSubItem)
		{
			// Only the contract lookup editor is adjusted, and ShowEditor and UseTextFromSubItem
			// are left as they came.
			var lookup = Editor as ContractLookup;
			if (lookup != null)
			{
				var criteria = lookup.Criteria;
				// Positions may only use futures and spreads. Orders may also use options and
				// straddles.
				criteria.ContractKinds = new List<ContractKind> { ContractKind.Future, ContractKind.Spread };
				if (ListItem.Tag is HypoOrder)
				{
					criteria.ContractKinds.Add(ContractKind.Straddle);
					criteria.ContractKinds.Add(ContractKind.Call);
					criteria.ContractKinds.Add(ContractKind.Put);
				}
			}
		}

		void lvPositions_OnHideEditor(ListViewItem ListItem, int ColumnIndex, Control Editor)
		{
			var item = ListItem.Tag as HypoBase;
			// A row left with neither contract nor symbol is discarded when editing ends.
			if (item != null && item.Contract == null && item.Symbol == null)
			{
				lvPositions.List.Remove(item);
			}
			// The list is refreshed after every edit, whether or not a row was removed.
			lvPositions.RefreshList();
		}

		void lvPositions_CreateNewItemRequest(object sender, EventArgs e)
		{
			actAddPos.Execute();
		}

		protected override bool ProcessKeyPreview(ref Message m)
		{
			const int WM_KEYDOWN = 0x0100;
			// Only key-down messages while the positions list has focus are handled here.
			if (m.Msg == WM_KEYDOWN && lvPositions.Focused)
			{
				// WParam goes through long so the cast also works with 64-bit pointers. Current
				// modifier keys are combined in so Ctrl+A can be detected.
				KeyEventArgs e = new KeyEventArgs((Keys)(int)(long)m.WParam | ModifierKeys);
				if (e.KeyCode == Keys.Delete)
				{
					actRemovePos.Execute();
				}
				else if (e.Control && e.KeyCode == Keys.A)
				{
					// Ctrl+A selects all only when the filtered list has items.
					if (Tools.Any(lvPositions.FilteredList))
					{
						lvPositions.SelectAll();
					}
				}
			}
			// Keys handled here still reach the base handler.
			return base.ProcessKeyPreview(ref m);
		}

		#region Controls ToolTips

		protected override void OnCreateControl()
		{
			base.OnCreateControl();
			// Tool tips are attached after the child controls exist.
			actionList.SetToolTips(Controls, controlsToolTip);
		}

		#endregion

		#region Portfolio manager

		private void actSavePortfolio_Click(object sender, EventArgs e)
		{
			// An unnamed portfolio goes through Save As, which sets the name and calls back here.
			if (string.IsNullOrEmpty(_Current.Name))
			{
				actSavePortfolioAs.Execute();
				return;
			}
			// _Current is brought up to date with the list before the copy for the config is made.
			Store(_Current);
			// The config gets its own description object, separate from _Current.
			var basicPortfolio = new PortfolioDescription { Name = _Current.Name };
			Store(basicPortfolio);
			// Any entry with the same name is replaced. The match uses ==, which is
			// case-sensitive.
			MarginCalculatorConfig.Instance.Portfolios.RemoveAll(x => x.Name == basicPortfolio.Name);
			// The entry is appended at the end, so the config list keeps no order. The drop-down
			// menu sorts names when it opens.
			MarginCalculatorConfig.Instance.Portfolios.Add(basicPortfolio);
		}

		private void actDeletePortfolio_Click(object sender, EventArgs e)
		{
			if (!string.IsNullOrEmpty(_Current.Name))
			{
				// The exact-case match removes the entry, and the page is then cleared through New
				// Portfolio. An unnamed portfolio is only cleared.
				MarginCalculatorConfig.Instance.Portfolios.RemoveAll(x => x.Name == _Current.Name);
			}
			actNewPortfolio.Execute();
		}

		private void actPortfolioList_CaseClick(Action sender, object Case)
		{
			string selName = (string)Case;
			// This lookup ignores case, unlike the exact match used by save and delete. If names
			// differ only in case, the first match is taken.
			var pd = MarginCalculatorConfig.Instance.Portfolios.Find(x => string.Compare(x.Name, selName, true) == 0);
			if (pd != null)
			{
				// While connected, Apply also resolves contracts, and that starts a calculation.
				Apply(pd);
				// After Apply, _Current is replaced by a new object with the same name, so it is
				// separate from the entry held in the config list.
				_Current = new PortfolioDescription { Name = pd.Name };
				Store(_Current);
			}
			else
			{
				// A name no longer in the config starts a new empty portfolio.
				actNewPortfolio.Execute();
			}
		}

		private void actSavePortfolioAs_Click(object sender, EventArgs e)
		{
			List<string> strings = MarginCalculatorConfig.Instance.Portfolios.ConvertAll(x => x.Name);
			// The current name is the default and existing names are offered. Picking one means
			// the save replaces that entry.
			string newName = InputBox.ExecuteLocalized("Save Portfolio", "Enter or select name:", _Current.Name, strings, false);
			// A cancelled or empty name leaves the portfolio and config unchanged.
			if (string.IsNullOrEmpty(newName))
				return;
			_Current.Name = newName;
			// Save now sees a non-empty name, so it does not go back into Save As.
			actSavePortfolio.Execute();
		}

		private void actNewPortfolio_Click(object sender, EventArgs e)
		{
			// Applying a fresh unnamed description clears the list.
			_Current = new PortfolioDescription();
			Apply(_Current);
			actPortfolioList.SelectedCase = null;
		}

		private void actComparePortfolio_Click(object sender, EventArgs e)
		{
			// The checked state is flipped here and then reported through ComparePortfolio.
			actComparePortfolio.Checked = !actComparePortfolio.Checked;
			OnComparePortfolio();
		}

		private void sbtnPortfolio_DropDownOpening(object sender, EventArgs e)
		{
			// Only the portfolio entries after the separator are rebuilt. Removing from the end
			// keeps the lower indexes valid.
			for (int i = ddmPortfolio.Items.IndexOf(tssPortfolioListSeparator), j = ddmPortfolio.Items.Count - 1; j > i; --j)
			{
				ddmPortfolio.Items.RemoveAt(j);
			}
			tssPortfolioListSeparator.Visible = MarginCalculatorConfig.Instance.Portfolios.Count > 0;
			var portfolios = new List<PortfolioDescription>(MarginCalculatorConfig.Instance.Portfolios);
			// Names are sorted ordinally, so case matters in the order.
			portfolios.Sort((x, y) => string.CompareOrdinal(x.Name, y.Name));
			foreach (PortfolioDescription portfolio in portfolios)
			{
				// A per-iteration copy, so each menu handler opens its own portfolio.
				string actionCase = portfolio.Name;
				var mi = new ToolStripMenuItem(actionCase,
					null, (s, evt) =>
					{
						// Menu clicks reuse the case handler with a null sender.
						actPortfolioList_CaseClick(null, actionCase);
					}) { Checked = (actionCase == _Current.Name) };
				ddmPortfolio.Items.Add(mi);
			}
		}

		protected virtual void OnComparePortfolio()
		{
			// The delegate is copied so a handler that detaches between the check and the call
			// cannot cause a null call.
			var handler = ComparePortfolio;
			if (handler != null)
				handler(this, new EventArgs<bool>(actComparePortfolio.Checked));
		}

		#endregion

		#region Component Designer generated code

		private IContainer components;
		public ContextMenuStrip contextMenuStrip;
		public ActionList actionList;
		/// <summary>
		/// List is edited directly, while most reads go through FilteredList.
		/// </summary>
		private HypoPositionsExtListView lvPositions;
		private ActionGroup groupListActions;
		private Action actAddPos;
		private Action actRemovePos;
		private Action actImport;
		private Action actWhatIfExecuted;
		private ActionGroup groupPortfolios;
		private Action actPortfolioList;
		private Action actSavePortfolio;
		private Action actDeletePortfolio;
		private ActionGroup groupCalculations;
		private Action actRequestCalculations;
		private Action actSavePortfolioAs;
		private Action actNewPortfolio;
		private GroupBox gbCalculatorPage;
		private Label label1;
		private Button btnClearAll;
		private Button btnCalculate;
		private SplitButton sbtnPortfolio;
		private Label label3;
		private Label label2;
		private TextBox tbTotalInit;
		private TextBox tbTotalMaint;
		private Action actComparePortfolio;
		private ContextMenuStrip ddmPortfolio;
		private ToolStripMenuItem toolStripMenuItem1;
		private ToolStripMenuItem toolStripMenuItem2;
		private ToolStripMenuItem toolStripMenuItem3;
		private ToolStripSeparator tssPortfolioListSeparator;
		private CheckBox cbCompare;
		private ToolStripMenuItem toolStripMenuItem4;
		private Button btnRefresh;
		private Button btnAdd;
		private Action actRemoveAll;
		private ToolTip controlsToolTip;

		/// <summary>
		/// Disposing the container also disposes the components created with it, such as the
		/// context menus and the tool tip.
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
		/// Builds the layout: creates the controls, binds buttons and menu items to actions by name
		/// through actionList.SetAction, applies localized resources and wires the action handlers.
		/// Buttons run their handlers through these bindings. The positions list runs in virtual
		/// mode with owner drawing.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new Container();
			ComponentResourceManager resources = new ComponentResourceManager(typeof(MarginCalculatorPage));
			HypoPositionsExtView hypoPositionsExtView1 = new HypoPositionsExtView();
			this.contextMenuStrip = new ContextMenuStrip(this.components);
			this.gbCalculatorPage = new GroupBox();
			this.btnAdd = new Button();
			this.cbCompare = new CheckBox();
			this.lvPositions = new HypoPositionsExtListView();
			this.label1 = new Label();
			this.btnRefresh = new Button();
			this.btnClearAll = new Button();
			this.btnCalculate = new Button();
			this.sbtnPortfolio = new SplitButton();
			this.ddmPortfolio = new ContextMenuStrip(this.components);
			this.toolStripMenuItem4 = new ToolStripMenuItem();
			this.toolStripMenuItem1 = new ToolStripMenuItem();
			this.toolStripMenuItem2 = new ToolStripMenuItem();
			this.toolStripMenuItem3 = new ToolStripMenuItem();
			this.tssPortfolioListSeparator = new ToolStripSeparator();
			this.label3 = new Label();
			this.label2 = new Label();
			this.tbTotalInit = new TextBox();
			this.tbTotalMaint = new TextBox();
			this.actionList = new ActionList(this.components);
			this.groupCalculations = new ActionGroup();
			this.actRequestCalculations = new Action();
			this.groupListActions = new ActionGroup();
			this.actAddPos = new Action();
			this.actRemovePos = new Action();
			this.actImport = new Action();
			this.actWhatIfExecuted = new Action();
			this.actRemoveAll = new Action();
			this.groupPortfolios = new ActionGroup();
			this.actNewPortfolio = new Action();
			this.actSavePortfolio = new Action();
			this.actSavePortfolioAs = new Action();
			this.actDeletePortfolio = new Action();
			this.actPortfolioList = new Action();
			this.actComparePortfolio = new Action();
			this.controlsToolTip = new ToolTip(this.components);
			this.gbCalculatorPage.SuspendLayout();
			this.ddmPortfolio.SuspendLayout();
			((ISupportInitialize)(this.actionList)).BeginInit();
			this.SuspendLayout();
			// 
			// contextMenuStrip
			// 
			this.contextMenuStrip.Name = "contextMenuStrip";
			resources.ApplyResources(this.contextMenuStrip, "contextMenuStrip");
			// 
			// gbCalculatorPage
			// 
			this.gbCalculatorPage.Controls.Add(this.btnAdd);
			this.gbCalculatorPage.Controls.Add(this.cbCompare);
			this.gbCalculatorPage.Controls.Add(this.lvPositions);
			this.gbCalculatorPage.Controls.Add(this.label1);
			this.gbCalculatorPage.Controls.Add(this.btnRefresh);
			this.gbCalculatorPage.Controls.Add(this.btnClearAll);
			this.gbCalculatorPage.Controls.Add(this.btnCalculate);
			this.gbCalculatorPage.Controls.Add(this.sbtnPortfolio);
			this.gbCalculatorPage.Controls.Add(this.label3);
			this.gbCalculatorPage.Controls.Add(this.label2);
			this.gbCalculatorPage.Controls.Add(this.tbTotalInit);
			this.gbCalculatorPage.Controls.Add(this.tbTotalMaint);
			resources.ApplyResources(this.gbCalculatorPage, "gbCalculatorPage");
			this.gbCalculatorPage.Name = "gbCalculatorPage";
			this.gbCalculatorPage.TabStop = false;
			// 
			// btnAdd
			// 
			this.actionList.SetAction(this.btnAdd, "actAddPos");
			this.actionList.SetApplyActionText(this.btnAdd, false);
			this.btnAdd.Image = Properties.Resources.Add;
			resources.ApplyResources(this.btnAdd, "btnAdd");
			this.btnAdd.Name = "btnAdd";
			this.btnAdd.UseVisualStyleBackColor = true;
			// 
			// cbCompare
			// 
			this.actionList.SetAction(this.cbCompare, "actComparePortfolio");
			resources.ApplyResources(this.cbCompare, "cbCompare");
			this.actionList.SetApplyActionText(this.cbCompare, false);
			this.cbCompare.Image = Properties.Resources.Eye;
			this.cbCompare.Name = "cbCompare";
			this.cbCompare.UseVisualStyleBackColor = true;
			// 
			// lvPositions
			// 
			this.lvPositions.AllowColumnReorder = true;
			resources.ApplyResources(this.lvPositions, "lvPositions");
			this.lvPositions.ColumnView = hypoPositionsExtView1;
			this.lvPositions.ContextMenuStrip = this.contextMenuStrip;
			this.lvPositions.CustomColor = CustomColor.Alternate;
			this.lvPositions.FullRowSelect = true;
			this.lvPositions.Name = "lvPositions";
			this.lvPositions.OwnerDraw = true;
			this.lvPositions.SelectedObject = null;
			this.lvPositions.SortColumn = "HypoBase";
			this.lvPositions.SortReverse = false;
			this.lvPositions.UseCompatibleStateImageBehavior = false;
			this.lvPositions.View = System.Windows.Forms.View.Details;
			this.lvPositions.VirtualListSize = 1;
			this.lvPositions.VirtualMode = true;
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// btnRefresh
			// 
			this.actionList.SetAction(this.btnRefresh, "actImport");
			this.actionList.SetApplyActionText(this.btnRefresh, false);
			this.btnRefresh.Image = Properties.Resources.Paste;
			resources.ApplyResources(this.btnRefresh, "btnRefresh");
			this.btnRefresh.Name = "btnRefresh";
			this.btnRefresh.UseVisualStyleBackColor = true;
			// 
			// btnClearAll
			// 
			this.actionList.SetAction(this.btnClearAll, "actRemoveAll");
			this.actionList.SetApplyActionText(this.btnClearAll, false);
			this.btnClearAll.Image = Properties.Resources.remove_all;
			resources.ApplyResources(this.btnClearAll, "btnClearAll");
			this.btnClearAll.Name = "btnClearAll";
			this.btnClearAll.UseVisualStyleBackColor = true;
			// 
			// btnCalculate
			// 
			this.actionList.SetAction(this.btnCalculate, "actRequestCalculations");
			this.actionList.SetApplyActionText(this.btnCalculate, false);
			this.btnCalculate.Image = Properties.Resources.CalculatorHS;
			resources.ApplyResources(this.btnCalculate, "btnCalculate");
			this.btnCalculate.Name = "btnCalculate";
			this.btnCalculate.UseVisualStyleBackColor = true;
			// 
			// sbtnPortfolio
			// 
			this.actionList.SetAction(this.sbtnPortfolio, "actNewPortfolio");
			resources.ApplyResources(this.sbtnPortfolio, "sbtnPortfolio");
			this.actionList.SetApplyActionText(this.sbtnPortfolio, false);
			this.sbtnPortfolio.DropDownMenu = this.ddmPortfolio;
			this.sbtnPortfolio.Image = Properties.Resources.Portfolio;
			this.sbtnPortfolio.Name = "sbtnPortfolio";
			this.controlsToolTip.SetToolTip(this.sbtnPortfolio, resources.GetString("sbtnPortfolio.ToolTip"));
			this.sbtnPortfolio.UseVisualStyleBackColor = true;
			this.sbtnPortfolio.DropDownOpening += new EventHandler(this.sbtnPortfolio_DropDownOpening);
			// 
			// ddmPortfolio
			// 
			this.ddmPortfolio.Items.AddRange(new ToolStripItem[] {
				this.toolStripMenuItem4,
				this.toolStripMenuItem1,
				this.toolStripMenuItem2,
				this.toolStripMenuItem3,
				this.tssPortfolioListSeparator});
			this.ddmPortfolio.Name = "ddmPortfolio";
			resources.ApplyResources(this.ddmPortfolio, "ddmPortfolio");
			// 
			// toolStripMenuItem4
			// 
			this.actionList.SetAction(this.toolStripMenuItem4, "actNewPortfolio");
			resources.ApplyResources(this.toolStripMenuItem4, "toolStripMenuItem4");
			this.toolStripMenuItem4.Name = "toolStripMenuItem4";
			// 
			// toolStripMenuItem1
			// 
			this.actionList.SetAction(this.toolStripMenuItem1, "actSavePortfolio");
			resources.ApplyResources(this.toolStripMenuItem1, "toolStripMenuItem1");
			this.toolStripMenuItem1.Name = "toolStripMenuItem1";
			// 
			// toolStripMenuItem2
			// 
			this.actionList.SetAction(this.toolStripMenuItem2, "actSavePortfolioAs");
			resources.ApplyResources(this.toolStripMenuItem2, "toolStripMenuItem2");
			this.toolStripMenuItem2.Name = "toolStripMenuItem2";
			// 
			// toolStripMenuItem3
			// 
			this.actionList.SetAction(this.toolStripMenuItem3, "actDeletePortfolio");
			resources.ApplyResources(this.toolStripMenuItem3, "toolStripMenuItem3");
			this.toolStripMenuItem3.Name = "toolStripMenuItem3";
			// 
			// tssPortfolioListSeparator
			// 
			this.tssPortfolioListSeparator.Name = "tssPortfolioListSeparator";
			resources.ApplyResources(this.tssPortfolioListSeparator, "tssPortfolioListSeparator");
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// tbTotalInit
			// 
			resources.ApplyResources(this.tbTotalInit, "tbTotalInit");
			this.tbTotalInit.Name = "tbTotalInit";
			this.tbTotalInit.ReadOnly = true;
			this.tbTotalInit.TabStop = false;
			// 
			// tbTotalMaint
			// 
			resources.ApplyResources(this.tbTotalMaint, "tbTotalMaint");
			this.tbTotalMaint.Name = "tbTotalMaint";
			this.tbTotalMaint.ReadOnly = true;
			this.tbTotalMaint.TabStop = false;
			// 
			// actionList
			// 
			this.actionList.ActionGroups.Add(this.groupCalculations);
			this.actionList.ActionGroups.Add(this.groupListActions);
			this.actionList.ActionGroups.Add(this.groupPortfolios);
			this.actionList.DesignAtRuntime = false;
			this.actionList.Images = null;
			this.actionList.UpdateEnabled = true;
			this.actionList.Update += new EventHandler(this.actionList_Update);
			// 
			// groupCalculations
			// 
			this.groupCalculations.Actions.AddRange(new Action[] {
				this.actRequestCalculations});
			this.groupCalculations.Name = "groupCalculations";
			resources.ApplyResources(this.groupCalculations, "groupCalculations");
			// 
			// actRequestCalculations
			// 
			this.actRequestCalculations.Image = Properties.Resources.CalculatorHS;
			this.actRequestCalculations.IntroductionDate = new DateTime(2011, 11, 1, 20, 12, 1, 85);
			this.actRequestCalculations.Name = "actRequestCalculations";
			resources.ApplyResources(this.actRequestCalculations, "actRequestCalculations");
			this.actRequestCalculations.Click += new EventHandler(this.actCalculate_Click);
			// 
			// groupListActions
			// 
			this.groupListActions.Actions.AddRange(new Action[] {
				this.actAddPos,
				this.actRemovePos,
				this.actImport,
				this.actWhatIfExecuted,
				this.actRemoveAll});
			this.groupListActions.Name = "groupListActions";
			resources.ApplyResources(this.groupListActions, "groupListActions");
			// 
			// actAddPos
			// 
			this.actAddPos.Image = Properties.Resources.Add;
			this.actAddPos.IsLocal = true;
			this.actAddPos.Name = "actAddPos";
			resources.ApplyResources(this.actAddPos, "actAddPos");
			this.actAddPos.Click += new EventHandler(this.actAddPos_Click);
			// 
			// actRemovePos
			// 
			this.actRemovePos.Image = Properties.Resources.Remove;
			this.actRemovePos.IntroductionDate = new DateTime(2011, 10, 11, 22, 32, 21, 846);
			this.actRemovePos.IsLocal = true;
			this.actRemovePos.Name = "actRemovePos";
			resources.ApplyResources(this.actRemovePos, "actRemovePos");
			this.actRemovePos.Click += new EventHandler(this.actRemovePos_Click);
			// 
			// actImport
			// 
			this.actImport.Image = Properties.Resources.Paste;
			this.actImport.IntroductionDate = new DateTime(2011, 11, 1, 15, 53, 2, 193);
			this.actImport.IsLocal = true;
			this.actImport.Name = "actImport";
			resources.ApplyResources(this.actImport, "actImport");
			this.actImport.Click += new EventHandler(this.actImport_Click);
			// 
			// actWhatIfExecuted
			// 
			this.actWhatIfExecuted.Image = Properties.Resources.Breakout;
			this.actWhatIfExecuted.IntroductionDate = new DateTime(2011, 11, 1, 15, 59, 58, 793);
			this.actWhatIfExecuted.IsLocal = true;
			this.actWhatIfExecuted.Name = "actWhatIfExecuted";
			resources.ApplyResources(this.actWhatIfExecuted, "actWhatIfExecuted");
			this.actWhatIfExecuted.Click += new EventHandler(this.actWhatIfExecuted_Click);
			// 
			// actRemoveAll
			// 
			this.actRemoveAll.Image = Properties.Resources.remove_all;
			this.actRemoveAll.IntroductionDate = new DateTime(2014, 2, 27, 11, 54, 22, 310);
			this.actRemoveAll.Name = "actRemoveAll";
			resources.ApplyResources(this.actRemoveAll, "actRemoveAll");
			this.actRemoveAll.Click += new EventHandler(this.actRemoveAll_Click);
			// 
			// groupPortfolios
			// 
			this.groupPortfolios.Actions.AddRange(new Action[] {
				this.actNewPortfolio,
				this.actSavePortfolio,
				this.actSavePortfolioAs,
				this.actDeletePortfolio,
				this.actPortfolioList,
				this.actComparePortfolio});
			this.groupPortfolios.Name = "groupPortfolios";
			resources.ApplyResources(this.groupPortfolios, "groupPortfolios");
			// 
			// actNewPortfolio
			// 
			this.actNewPortfolio.Image = Properties.Resources.Portfolio;
			this.actNewPortfolio.IntroductionDate = new DateTime(2011, 11, 1, 20, 33, 54, 145);
			this.actNewPortfolio.IsLocal = true;
			this.actNewPortfolio.Name = "actNewPortfolio";
			resources.ApplyResources(this.actNewPortfolio, "actNewPortfolio");
			this.actNewPortfolio.Click += new EventHandler(this.actNewPortfolio_Click);
			// 
			// actSavePortfolio
			// 
			this.actSavePortfolio.Image = Properties.Resources.Save2;
			this.actSavePortfolio.IntroductionDate = new DateTime(2011, 11, 1, 20, 10, 58, 860);
			this.actSavePortfolio.IsLocal = true;
			this.actSavePortfolio.Name = "actSavePortfolio";
			resources.ApplyResources(this.actSavePortfolio, "actSavePortfolio");
			this.actSavePortfolio.Click += new EventHandler(this.actSavePortfolio_Click);
			// 
			// actSavePortfolioAs
			// 
			this.actSavePortfolioAs.Image = Properties.Resources.SaveAs;
			this.actSavePortfolioAs.IntroductionDate = new DateTime(2011, 11, 1, 20, 33, 1, 421);
			this.actSavePortfolioAs.IsLocal = true;
			this.actSavePortfolioAs.Name = "actSavePortfolioAs";
			resources.ApplyResources(this.actSavePortfolioAs, "actSavePortfolioAs");
			this.actSavePortfolioAs.Click += new EventHandler(this.actSavePortfolioAs_Click);
			// 
			// actDeletePortfolio
			// 
			this.actDeletePortfolio.Image = Properties.Resources.Delete;
			this.actDeletePortfolio.IntroductionDate = new DateTime(2011, 11, 1, 20, 11, 14, 722);
			this.actDeletePortfolio.IsLocal = true;
			this.actDeletePortfolio.Name = "actDeletePortfolio";
			resources.ApplyResources(this.actDeletePortfolio, "actDeletePortfolio");
			this.actDeletePortfolio.Click += new EventHandler(this.actDeletePortfolio_Click);
			// 
			// actPortfolioList
			// 
			this.actPortfolioList.HasCases = true;
			this.actPortfolioList.IntroductionDate = new DateTime(2011, 11, 1, 20, 10, 34, 444);
			this.actPortfolioList.IsLocal = true;
			this.actPortfolioList.Name = "actPortfolioList";
			resources.ApplyResources(this.actPortfolioList, "actPortfolioList");
			this.actPortfolioList.CaseClick += new CaseEventHandler(this.actPortfolioList_CaseClick);
			// 
			// actComparePortfolio
			// 
			this.actComparePortfolio.Image = Properties.Resources.Eye;
			this.actComparePortfolio.IntroductionDate = new DateTime(2014, 2, 19, 12, 57, 0, 0);
			this.actComparePortfolio.Name = "actComparePortfolio";
			resources.ApplyResources(this.actComparePortfolio, "actComparePortfolio");
			this.actComparePortfolio.Click += new EventHandler(this.actComparePortfolio_Click);
			// 
			// MarginCalculatorPage
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Controls.Add(this.gbCalculatorPage);
			this.MinimumSize = new Size(269, 243);
			this.Name = "MarginCalculatorPage";
			this.gbCalculatorPage.ResumeLayout(false);
			this.gbCalculatorPage.PerformLayout();
			this.ddmPortfolio.ResumeLayout(false);
			((ISupportInitialize)(this.actionList)).EndInit();
			this.ResumeLayout(false);
		}

		#endregion
	}
}
