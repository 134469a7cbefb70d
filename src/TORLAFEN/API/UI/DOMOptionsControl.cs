/*
 * A Windows Forms control that edits a DomOptions object for a DOM panel and asks that panel to
 * reapply the options after most changes. Initialize brings in the caller's options, contract and
 * panel, then sets each checkbox, radio button, bracket editor and time picker, filtered by the
 * contract's asset policy. Afterwards each control's handler writes its value straight into the
 * shared _options field, and most of them then call ApplyOptions, which refreshes the bracket
 * labels and calls the panel. The five Xxx bracket editors go through _typeSelector, which
 * converts stored factors to shown values for the chosen BracketPriceType. Programmatic writes to
 * those editors detach their TextChanged handlers first, so a write is not stored back as a user
 * edit.
 */
namespace TORLAFEN.API.UI {
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;
	using TORLAFEN.UI.Actions;
	using TORLAFEN.UI.Controls;
	using TORLAFEN.API.UI.Controls;
	using TORLAFEN.UI;
	using Action = TORLAFEN.UI.Actions.Action;
	using System.Linq;

	/// <summary>
	/// Summary description for DOMOptionsControl.
	/// </summary>
	public class DOMOptionsControl : UserControl {
		/// <summary>
		/// Panel that ApplyOptions notifies. It stays null until Initialize assigns it, and the
		/// null-conditional call in ApplyOptions allows for that.
		/// </summary>
		private DOMPanel _domPanel;
		private System.Windows.Forms.GroupBox gbOrderFlags;
		private System.Windows.Forms.RadioButton rbIOC;
		private System.Windows.Forms.RadioButton rbFOK;
		private System.Windows.Forms.RadioButton rbGTC;
		private System.Windows.Forms.RadioButton rbNone;
		private System.Windows.Forms.GroupBox grOptions;
		private System.Windows.Forms.CheckBox cbAutoCenterPrice;
		private System.Windows.Forms.CheckBox cbOrderTypeHint;
		private System.Windows.Forms.CheckBox cbOpenPosPrice;
		private System.Windows.Forms.CheckBox cbOpenPL;
		private System.Windows.Forms.CheckBox cbAutoSum;
		private System.Windows.Forms.CheckBox cbOpenOrdersStats;
		private System.Windows.Forms.GroupBox grTrailing;
		private PriceEditBox peTSDelta;
		private System.Windows.Forms.Label lbTrailingStopFactor;
		private System.Windows.Forms.CheckBox cbTrailingStop;
		private DOMBracketOptions optBuyBracket;
		private DOMBracketOptions optSellBracket;
		private ActionGroup actionGroup1;
		private Action actDock;
		private Action actHide;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
		private TimePicker tpStart;
		private System.Windows.Forms.Label lblRelease;
		private TimePicker tpEnd;
		private System.Windows.Forms.Label lblCancel;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
		private System.Windows.Forms.GroupBox grIceberg;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.CheckBox cbIceberg;
		private System.Windows.Forms.GroupBox grStopLimit;
		private PriceEditBox peFactor;
		private System.Windows.Forms.Label lbStopLimitFactor;
		private System.Windows.Forms.CheckBox cbStopLimit;
		private QuantityEditor qeDripQty;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel3;
		private System.Windows.Forms.GroupBox groupBox1;
		private QuantityEditor qeVBSFactor;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.CheckBox cbVolStop;
		private System.Windows.Forms.CheckBox cbMIT;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Panel pnXXXBrackets;
		private System.Windows.Forms.GroupBox gpProfitLossTargets;
		private PriceEditBox pedXxxTargetStopLoss;
		private System.Windows.Forms.Label label8;
		private PriceEditBox pedXxxTargetProfit;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.GroupBox gpXXXBrackets;
		private PriceEditBox pedXxxStopLmtFactor;
		private System.Windows.Forms.Label label11;
		private PriceEditBox pedXxxSellFactor;
		private System.Windows.Forms.Label label9;
		private PriceEditBox pedXxxBuyFactor;
		private System.Windows.Forms.Label label10;
		private System.Windows.Forms.CheckBox chbXxxEnabled;
		private OrderTypeCombo cbXxxType;
		private System.Windows.Forms.Label label12;
		private PriceEditorTypeSelector _typeSelector;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel4;
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel5;
		private System.Windows.Forms.Panel panel3;
		private System.Windows.Forms.Panel panel4;
		private System.Windows.Forms.Label label13;
		private System.Windows.Forms.GroupBox gbXxxExecutionTime;
		private System.Windows.Forms.DateTimePicker dtpXxxReleaseTime;
		private System.Windows.Forms.CheckBox chbXxxReleaseTime;
		private TimePicker tpXxxCancelTime;
		private PriceEditorTypeSelector _stopPriceTypeSelector;
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Every handler writes to this object. Initialize replaces the default instance with the
		/// caller's object, so later edits land directly in the caller's options.
		/// </summary>
		DomOptions _options = new DomOptions();

		/// <summary>
		/// Only wires the controls and both price selectors. Options, contract and panel arrive
		/// later through Initialize, so until then the handlers write into the default DomOptions
		/// above.
		/// </summary>
		public DOMOptionsControl() {
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			components = new System.ComponentModel.Container();

			// Global.TimeReleased decides whether the release and cancel pickers and their labels
			// appear at all. UpdateOrderReleaseCancelTimesControls only enables or disables them.
			lblCancel.Visible = tpEnd.Visible = Global.TimeReleased;
			lblRelease.Visible = tpStart.Visible = Global.TimeReleased;

			if (!Global.TimeReleased) {
				// With the release and cancel pickers hidden, the group shrinks by their vertical
				// span, from the top of tpStart to the bottom of tpEnd.
				gbOrderFlags.Height -= tpEnd.Bottom - tpStart.Top;
			}


			// Every order type except Stop, Limit and StopLimit is excluded, so only those three
			// are offered.
			cbXxxType.ExcludeItems = TORLAFEN.Enum<Data.OrderType>.GetValues().Minus(new[] { Data.OrderType.Stop, Data.OrderType.Limit, Data.OrderType.StopLimit });
			// Reapplies the remembered type whenever the combo is shown again.
			cbXxxType.VisibleChanged += (s, e) => {
				cbXxxType.SelectedValue = _selectedXxxType;
			};

			// Overrides the false set in InitializeComponent for this selector only;
			// _stopPriceTypeSelector keeps false.
			_typeSelector.SkipUpdatingFactorEditors = true;
			_typeSelector.FillContextMenu((sender, e) => {
				// new bracket price type is chosen. Update the options and the controls 
				var mi = sender as ToolStripMenuItem;
				// Each menu item's Tag carries its BracketPriceType.
				_options.XxxPriceType = (BracketPriceType)mi.Tag;
				XxxPriceTypeChanged();
			});
			// One selector per Xxx bracket editor. The loops in Initialize and XxxPriceTypeChanged
			// visit them in this order, and the selector's indexer is keyed by the editor. Only
			// the buy and sell entries allow an exact price, and they carry the exact-price and
			// factor captions for label10 and label9.
			_typeSelector.Selectors = new PriceSelector[] {
				new PriceSelector() {IsLimit = true, PriceEditor = pedXxxTargetProfit, MinValueToTickSize = true},
				new PriceSelector() {IsLimit = false, PriceEditor = pedXxxTargetStopLoss, MinValueToTickSize = true},
				new PriceSelector() {PriceEditor = pedXxxStopLmtFactor},
				new PriceSelector() {PriceEditor = pedXxxSellFactor, CanSetExactPrice = true, IsBuy = false, ExactPriceCaption = TORLAFEN.UI.Resources.Localize("Sell Price:"), FactorCaption = TORLAFEN.UI.Resources.Localize("Sell Factor:"), CaptionLabel = label9},
				new PriceSelector() {PriceEditor = pedXxxBuyFactor, CanSetExactPrice = true, IsBuy = true, ExactPriceCaption = TORLAFEN.UI.Resources.Localize("Buy Price:"), FactorCaption = TORLAFEN.UI.Resources.Localize("Buy Factor:"), CaptionLabel = label10},
			};
			_typeSelector.DisableContextMenuItems(BracketPriceType.ExactPrice);
			_typeSelector.SetContextMenuHolders(gpProfitLossTargets, gpXXXBrackets);

			// The order matters: index 0 is the stop limit factor and index 1 is the trailing stop
			// delta, as read in Initialize and _stopPriceTypeSelector_Changed.
			_stopPriceTypeSelector.Selectors = new PriceSelector[] {
				new PriceSelector() {CaptionLabel = lbStopLimitFactor, IsLimit = true, PriceEditor = peFactor, MinValueToTickSize = false},
				new PriceSelector() {CaptionLabel = lbTrailingStopFactor, IsLimit = false, PriceEditor = peTSDelta, MinValueToTickSize = true}
			};
			// No menu handler is given here; price type changes arrive through the Changed event.
			_stopPriceTypeSelector.FillContextMenu(null);
			_stopPriceTypeSelector.DisableContextMenuItems(BracketPriceType.ExactPrice);
			_stopPriceTypeSelector.SetContextMenuHolders(grStopLimit, grTrailing, lbStopLimitFactor, lbTrailingStopFactor, cbStopLimit, cbTrailingStop);
			// The handler copies both stop values and the price type into _options, except while
			// Initialize has _suppressEvents set.
			_stopPriceTypeSelector.Changed += _stopPriceTypeSelector_Changed;

			// These handlers are attached only after the selectors are configured.
			// UpdateXxxFactorEditor detaches them during programmatic writes.
			pedXxxBuyFactor.TextChanged += XxxFactorEditor_TextChanged;
			pedXxxSellFactor.TextChanged += XxxFactorEditor_TextChanged;
			pedXxxStopLmtFactor.TextChanged += XxxFactorEditor_TextChanged;
			pedXxxTargetStopLoss.TextChanged += XxxFactorEditor_TextChanged;
			pedXxxTargetProfit.TextChanged += XxxFactorEditor_TextChanged;

			// enable Release time and Cancel time for 'release and cancel' radio button
			UpdateOrderReleaseCancelTimesControls();

			tpStart.ShowDate = true;
			tpStart.MaximumTimeSliding = true;
			// Allows a release date up to the Saturday of next week, one millisecond before the
			// current time of day. On a Wednesday (DayOfWeek 3) that is 13 - 3 = 10 days ahead.
			tpStart.MaximumTime = DateTime.Now.AddDays(13 - (int)DateTime.Now.DayOfWeek).AddMilliseconds(-1);
		}

		/// <summary>
		/// peFactor stays disabled while no contract is loaded. Before Initialize, contract is
		/// null, so checking the box only stores STPLMT.
		/// </summary>
		private void cbStopLimit_CheckedChanged(object sender, System.EventArgs e) {
			peFactor.Enabled = cbStopLimit.Checked && contract != null;
			_options.STPLMT = cbStopLimit.Checked;
			ApplyOptions();
		}

		/// <summary>
		/// Reads OrderReleaseCancelTimesEnabled but never writes it. A change made elsewhere shows
		/// up here on the next ApplyOptions or chbXxxEnabled change.
		/// </summary>
		private void UpdateOrderReleaseCancelTimesControls() {
			bool enable;
			lblRelease.Enabled = tpStart.Enabled = enable = _options.OrderReleaseCancelTimesEnabled;
			lblCancel.Enabled = tpEnd.Enabled = enable;
		}

		/// <summary>
		/// Null until Initialize. It gates peFactor and is passed to both selectors' SetOptions.
		/// </summary>
		private TORLAFEN.API.Contract contract;
		/// <summary>
		/// True only while Initialize loads the stop price selector.
		/// </summary>
		private bool _suppressEvents;
		/// <summary>
		/// Combo value remembered across visibility changes. Initialize sets it without touching
		/// the combo, so the combo picks it up on its next VisibleChanged.
		/// </summary>
		private Data.OrderType _selectedXxxType;

		/// <summary>
		/// Setting each control's Checked raises its handler when the value changes, so most
		/// options are written back and ApplyOptions runs repeatedly during this call.
		/// xxxInitializing picks between pushing the stored Xxx factors into the selector and
		/// recalculating them for the current price type.
		/// </summary>
		public void Initialize(DOMPanel domPanel, DomOptions options, Contract contract, bool xxxInitializing) {
			_options = options;
			this.contract = contract;

			// Events are suppressed while the selector is loaded, so its Changed handler does not
			// copy half-loaded values back into the options. SetOptions must come before the two
			// values.
			_suppressEvents = true;
			_stopPriceTypeSelector.SetOptions(contract, options.STPLMTPriceType);
			_stopPriceTypeSelector[0] = options.STPLMTFactor;
			_stopPriceTypeSelector[1] = options.TrailingStopDelta;
			_suppressEvents = false;

			cbAutoCenterPrice.Checked = options.AutoCenterPrice;
			cbAutoSum.Checked = options.AutoSum;
			cbOpenOrdersStats.Checked = options.OrderStats;
			cbOpenPL.Checked = options.OpenPnL;
			cbOpenPosPrice.Checked = options.PosPrice;
			cbOrderTypeHint.Checked = options.ShowHint;

			// The policy decides which flags and order types are offered and whether the OSO
			// brackets row is shown.
			var policy = AssetClassConditions.GetPolicy(contract);
			// Each call may raise OrderFlagChanged, which rewrites Flags from the radios. If the
			// policy does not allow the stored flag, every radio ends unchecked and Flags keeps
			// its stored value.
			CheckOrderFlagsAsset(options.Flags, policy, rbFOK, Data.OrderFlags.FOK);
			CheckOrderFlagsAsset(options.Flags, policy, rbGTC, Data.OrderFlags.GTC);
			CheckOrderFlagsAsset(options.Flags, policy, rbIOC, Data.OrderFlags.IOC);
			CheckOrderFlagsAsset(options.Flags, policy, rbNone, Data.OrderFlags.None);

			// When the policy lacks StopLimit, the box is disabled and unchecked even if STPLMT
			// was stored as true.
			CheckOrderType(cbStopLimit, options.STPLMT, policy, Data.OrderType.StopLimit);
			// Setting Checked to the value it already has raises no CheckedChanged, so the handler
			// is called directly to sync peFactor.Enabled and the STPLMT option.
			cbStopLimit_CheckedChanged(null, null); // need to synchronize state
			// If this checks the box, cbTrailingStop_CheckedChanged unchecks cbVolStop before the
			// next line runs.
			CheckOrderType(cbTrailingStop, options.TrailingStop, policy, Data.OrderType.TrailingStop);
			// Runs after the trailing stop box, so the stored VBS value overrides any unchecking
			// just done by the trailing stop handler.
			cbVolStop.Checked = options.VBS;

			// The buy and sell brackets (row 3) are shown only when the asset policy allows OSO.
			if (policy.OSO) {
				// Bracket editors receive the contract and stored bracket options only when OSO is
				// allowed; otherwise they keep earlier values but stay hidden.
				optBuyBracket.SetOptions(contract, options.BuyBracket);
				optSellBracket.SetOptions(contract, options.SellBracket);
				SetVisible(3, options.BracketsVisible);
			} else {
				SetVisible(3, false);
			}

			CheckOrderType(cbIceberg, options.Iceberg, policy, Data.OrderType.Iceberg);
			// Called directly for the same reason as the stop limit handler: qeDripQty.Enabled
			// must follow the box even when Checked did not change.
			cbIceberg_CheckedChanged(null, null);
			CheckOrderType(cbMIT, options.MIT, policy, Data.OrderType.MIT);
			qeDripQty.Value = options.DripQty;
			// Until this point ApplyOptions reaches the previously set panel, or none on the first
			// call.
			_domPanel = domPanel;

			// The stops row (2) is hidden when the policy disables all four order types, whatever
			// the stored setting.
			if (!cbIceberg.Enabled && !cbStopLimit.Enabled && !cbMIT.Enabled && !cbTrailingStop.Enabled) {
				SetVisible(2, false);
			} else {
				SetVisible(2, options.StopsVisible);
			}

			// Row 4 holds pnXXXBrackets.
			SetVisible(4, options.XxxShow);
			// If this unchecks the box, its handler also clears chbXxxReleaseTime and stores
			// XxxReleaseTimeEnabled = false before that value is read back below.
			chbXxxEnabled.Checked = options.XxxEnable;
			_selectedXxxType = options.XxxType;
			SetVisible(1, options.FlagsVisible);

			// The price type must be set before factors are written through the indexer, since the
			// shown values depend on it.
			_typeSelector.SetOptions(contract, options.XxxPriceType);

			// On first load the stored factors are pushed into the selector and the editors are
			// rewritten without firing their handlers. Otherwise the values are recalculated for
			// the current price type and written back to the options.
			if (xxxInitializing) {
				// Writes go through the selector's indexer, keyed by editor, not into the editors
				// directly.
				_typeSelector[pedXxxBuyFactor] = options.XxxBuyFactor;
				_typeSelector[pedXxxSellFactor] = options.XxxSellFactor;
				_typeSelector[pedXxxStopLmtFactor] = options.XxxStopLimitFactor;
				_typeSelector[pedXxxTargetProfit] = options.XxxTargetProfit;
				_typeSelector[pedXxxTargetStopLoss] = options.XxxTargetStopLoss;

				// Each editor's text is rebuilt from the factor just stored, with TextChanged
				// detached so nothing is written back.
				foreach (var editor in _typeSelector.Selectors.Convert(s => s.PriceEditor)) {
					var value = _typeSelector.CalculateFactorEditorValue(editor);
					UpdateXxxFactorEditor(editor, true, edit => _typeSelector.SetFactorEditorValue(edit, value));
				}
			} else {
				// Recalculates the five editors and stores their factors into _options.
				XxxPriceTypeChanged();
			}

			// The order times are applied here and again in OnLoad.
			chbXxxReleaseTime.Checked = options.XxxReleaseTimeEnabled;
			// Reported through XxxReleaseTimeChanged only when both the release time and Xxx
			// brackets are enabled.
			dtpXxxReleaseTime.Value = options.XxxReleaseRelatedTime;
			tpXxxCancelTime.RelatedValue = options.XxxCancelRelatedTime;

			SetOrderTimes();
		}

		/// <summary>
		/// Re-reads all five bracket editors for the current price type with their handlers
		/// detached, then stores all five values at once.
		/// </summary>
		public void XxxPriceTypeChanged() {
			// Called from the price-type menu after _options.XxxPriceType has been set, so the
			// selector follows the stored type.
			_typeSelector.SetOptions(contract, _options.XxxPriceType);

			foreach (var editor in _typeSelector.Selectors.Convert(s => s.PriceEditor)) {
				var value = _typeSelector.CalculateFactorEditorValue(editor);
				UpdateXxxFactorEditor(editor, true, edit => _typeSelector.SetFactorEditorValue(edit, value));
				// Prices are refreshed after the editor text is rewritten, because the handler
				// that normally does this is detached.
				_typeSelector.UpdatePrices(editor);
			}

			// Stored only after the loop, so all five factors come from the same price type.
			_options.XxxBuyFactor = _typeSelector[pedXxxBuyFactor];
			_options.XxxSellFactor = _typeSelector[pedXxxSellFactor];
			_options.XxxStopLimitFactor = _typeSelector[pedXxxStopLmtFactor];
			_options.XxxTargetProfit = _typeSelector[pedXxxTargetProfit];
			_options.XxxTargetStopLoss = _typeSelector[pedXxxTargetStopLoss];
		}

		/// <summary>
		/// An order type missing from the policy is unchecked and disabled whatever the stored
		/// option says. This method never re-enables a box.
		/// </summary>
		private void CheckOrderType(CheckBox cb, bool option, AssetClassConditions.IAssetPolicy policy, Data.OrderType orderType) {
			// The type must be a key of OrderTypeFlags. Its mapped value is not read here.
			if (!policy.OrderTypeFlags.ContainsKey(orderType)) {
				// The chained assignment disables the box and forces the value to false in one
				// step.
				option = cb.Enabled = false;
			}
			cb.Checked = option;
		}

		/// <summary>
		/// A flag the policy does not allow is hidden and unchecked. An allowed one is checked only
		/// when the stored flags equal it exactly.
		/// </summary>
		private void CheckOrderFlagsAsset(Data.OrderFlags options, AssetClassConditions.IAssetPolicy policy, RadioButton rb, Data.OrderFlags orderFlags) {
			// Visibility and checked state come from AllOrderFlags. Comparing the stored flags
			// with == means a combination of flags checks none of the radios.
			var enabled = policy.AllOrderFlags.Contains(orderFlags);
			if (enabled) {
				rb.Checked = options == orderFlags;
			} else {
				rb.Checked = false;
			}

			rb.Visible = enabled;
		}

		protected override void OnLoad(EventArgs e) {
			base.OnLoad(e);

			// Reapplies the stored release and cancel times once the control loads, after any
			// Initialize call made before loading.
			SetOrderTimes();
		}

		/// <summary>
		/// Sets cancel before release. If setting tpStart raises its OnValueChanged,
		/// tpStart_OnValueChanged then moves tpEnd.MinimumTime to the new release value.
		/// </summary>
		private void SetOrderTimes() {
			tpEnd.RelatedValue = _options.OrderCancelRelatedTime;
			tpStart.RelatedValue = _options.OrderReleaseRelatedTime;
		}

		/// <summary>
		/// Any side other than buy or sell throws ArgumentException.
		/// </summary>
		public BracketOption ChangeBracketType(BracketPriceType newBracketPriceType, BracketSide side) {
			switch (side) {
				case BracketSide.BuyBracket:
					optBuyBracket.ChangePriceType(newBracketPriceType);
					// Returns the bracket's options after the change; this method does not store
					// them in _options itself.
					return optBuyBracket.GetOptions();
				case BracketSide.SellBracket:
					optSellBracket.ChangePriceType(newBracketPriceType);
					return optSellBracket.GetOptions();
				default:
					throw new ArgumentException("Unknown bracket side");
			}
		}

		/// <summary>
		/// Bracket labels depend on which stop types are checked, so they refresh before the panel
		/// applies the options.
		/// </summary>
		void ApplyOptions() {
			// Both brackets get the same three stop states, read straight from the checkboxes
			// rather than from _options.
			optBuyBracket.UpdateLabels(cbStopLimit.Checked, cbTrailingStop.Checked, cbVolStop.Checked);
			optSellBracket.UpdateLabels(cbStopLimit.Checked, cbTrailingStop.Checked, cbVolStop.Checked);
			// Null before Initialize, so changes then reach no panel.
			_domPanel?.ApplyOptions();
			UpdateOrderReleaseCancelTimesControls();
		}

		/// <summary>
		/// Auto sum and open order stats exclude each other. Unchecking the other box runs its
		/// handler too, so ApplyOptions runs twice.
		/// </summary>
		private void cbAutoSum_CheckedChanged(object sender, System.EventArgs e) {
			// Example: with stats checked, checking auto sum unchecks stats, whose handler stores
			// OrderStats = false and applies; then AutoSum = true is stored and applied again.
			if (cbAutoSum.Checked) {
				cbOpenOrdersStats.Checked = false;
			}
			_options.AutoSum = cbAutoSum.Checked;
			ApplyOptions();
		}

		private void cbOpenOrdersStats_CheckedChanged(object sender, System.EventArgs e) {
			if (cbOpenOrdersStats.Checked) {
				cbAutoSum.Checked = false;
			}
			_options.OrderStats = cbOpenOrdersStats.Checked;
			ApplyOptions();
		}

		private void cbAutoCenterPrice_CheckedChanged(object sender, System.EventArgs e) {
			_options.AutoCenterPrice = cbAutoCenterPrice.Checked;
			ApplyOptions();
		}

		private void cbOpenPL_CheckedChanged(object sender, System.EventArgs e) {
			_options.OpenPnL = cbOpenPL.Checked;
			ApplyOptions();
		}

		private void cbOpenPosPrice_CheckedChanged(object sender, System.EventArgs e) {
			_options.PosPrice = cbOpenPosPrice.Checked;
			ApplyOptions();
		}

		private void cbOrderTypeHint_CheckedChanged(object sender, System.EventArgs e) {
			_options.ShowHint = cbOrderTypeHint.Checked;
			ApplyOptions();
		}

		/// <summary>
		/// Trailing stop and volume stop exclude each other.
		/// </summary>
		private void cbTrailingStop_CheckedChanged(object sender, System.EventArgs e) {
			// The assignment stores the new state and also serves as the condition. Unchecking
			// does not touch cbVolStop.
			if ((_options.TrailingStop = cbTrailingStop.Checked)) {
				cbVolStop.Checked = false;
			}
			ApplyOptions();
		}

		/// <summary>
		/// Fires for the radio being unchecked as well as the one being checked. If none is
		/// checked, Flags keeps its previous value.
		/// </summary>
		private void OrderFlagChanged(object sender, System.EventArgs e) {
			// Checked in the order FOK, GTC, IOC, None, so the first checked radio wins.
			if (rbFOK.Checked) {
				_options.Flags = Data.OrderFlags.FOK;
			}
			else if (rbGTC.Checked) {
				_options.Flags = Data.OrderFlags.GTC;
			}
			else if (rbIOC.Checked) {
				_options.Flags = Data.OrderFlags.IOC;
			}
			else if (rbNone.Checked) {
				_options.Flags = Data.OrderFlags.None;
			}

			// Only GTC orders get a date on the cancel picker.
			tpEnd.ShowDate = rbGTC.Checked;
		}

		private void optBuyBracket_Changed(object sender, EventArgs e) {
			// Replaces the whole bracket option with a fresh GetOptions result on every change.
			_options.BuyBracket = optBuyBracket.GetOptions();
		}

		private void optSellBracket_Changed(object sender, EventArgs e) {
			_options.SellBracket = optSellBracket.GetOptions();
		}

		/// <summary>
		/// Rows of tableLayoutPanel1: 0 options, 1 order flags, 2 stops, 3 brackets, 4 Xxx
		/// brackets. Empty cells are skipped.
		/// </summary>
		public void SetVisible(int row, bool visible) {
			// Walks every column of the given row. A row number outside the table matches no
			// control and changes nothing.
			for (int col = 0; col < tableLayoutPanel1.ColumnCount; col++) {
				Control panel = tableLayoutPanel1.GetControlFromPosition(col, row);
				if (panel != null) {
					panel.Visible = visible;
				}
			}
		}

		private void tpEnd_OnValueChanged() {
			// Stores the related value, not Value, matching what SetOrderTimes reads back.
			_options.OrderCancelRelatedTime = tpEnd.RelatedValue;
		}

		/// <summary>
		/// The cancel time cannot be set earlier than the release time.
		/// </summary>
		private void tpStart_OnValueChanged() {
			_options.OrderReleaseRelatedTime = tpStart.RelatedValue;
			// Example: a release at 10:00 makes 10:00 the earliest allowed cancel time.
			tpEnd.MinimumTime = tpStart.Value;
		}

		private void qeDripQty_TextChanged(object sender, System.EventArgs e) {
			// Stored on every text change, so partial entries are written too.
			_options.DripQty = qeDripQty.Value;
		}

		/// <summary>
		/// Iceberg and MIT exclude each other. The drip quantity is editable only for iceberg.
		/// </summary>
		private void cbIceberg_CheckedChanged(object sender, System.EventArgs e) {
			// One chained assignment sets the stored Iceberg flag and the drip editor's Enabled
			// state to the checkbox state.
			if ((_options.Iceberg = qeDripQty.Enabled = cbIceberg.Checked)) {
				cbMIT.Checked = false;
			}
			ApplyOptions();
		}

		private void cbMIT_CheckedChanged(object sender, System.EventArgs e) {
			// Unchecking MIT leaves the iceberg box as it is.
			if ((_options.MIT = cbMIT.Checked)) {
				cbIceberg.Checked = false;
			}
			ApplyOptions();
		}

		private void cbVolStop_CheckedChanged(object sender, System.EventArgs e) {
		}

		private void qeVBSFactor_TextChanged(object sender, System.EventArgs e) {
			// Stored on each text change and never read elsewhere in this control.
			_options.VBSVolume = qeVBSFactor.Value;
		}

		private void chbXxxEnabled_CheckedChanged(object sender, System.EventArgs e) {
			// Only disabling cascades; enabling leaves the release-time box unchanged.
			_options.XxxEnable = chbXxxEnabled.Checked;

			// Clearing the release-time box runs its handler, which stores false and raises
			// XxxReleaseTimeChanged.
			if (!_options.XxxEnable) {
				chbXxxReleaseTime.Checked = false;
			}

			// Refreshes the order picker enable state without calling ApplyOptions.
			UpdateOrderReleaseCancelTimesControls();
		}

		private void chbXxxType_SelectedIndexChanged(object sender, System.EventArgs e) {
			// Both the option and the remembered value follow the combo, so a later VisibleChanged
			// restores this choice.
			_options.XxxType = _selectedXxxType = cbXxxType.SelectedValue;
			// The stop limit factor applies only to the StopLimit type.
			pedXxxStopLmtFactor.Enabled = _options.XxxType == Data.OrderType.StopLimit;
		}

		/// <summary>
		/// Detaching the handler keeps a programmatic write from being stored back into the options
		/// as a user edit.
		/// </summary>
		private void UpdateXxxFactorEditor(PriceEditBox editor, bool suppressEvents, Action<PriceEditBox> updateAction) {
			// Removing a handler that is not attached does nothing, so the pair stays balanced
			// even if the write throws before the re-add.
			if (suppressEvents) {
				editor.TextChanged -= XxxFactorEditor_TextChanged;
			}

			// The update runs with the handler detached only when suppressEvents is true;
			// otherwise the write is stored like a user edit.
			updateAction(editor);

			if (suppressEvents) {
				editor.TextChanged += XxxFactorEditor_TextChanged;
			}
		}

		private void XxxFactorEditor_TextChanged(object sender, EventArgs e) {
			var editor = sender as PriceEditBox;
			// Prices are refreshed before the value is stored, so the stored factor reflects this
			// edit.
			_typeSelector.UpdatePrices(editor);
			XxxTypeSelector_Changed(sender, e);
		}

		/// <summary>
		/// A sender that is not one of the five editors only refreshes the stored price type.
		/// </summary>
		private void XxxTypeSelector_Changed(object sender, EventArgs e) {
			// The as cast gives null for any sender that is not a PriceEditBox, which skips the
			// factor branch.
			var editor = sender as PriceEditBox;

			if (editor != null) {
				if (editor == pedXxxBuyFactor) {
					_options.XxxBuyFactor = _typeSelector[editor];
				} else if (editor == pedXxxSellFactor) {
					_options.XxxSellFactor = _typeSelector[editor];
				} else if (editor == pedXxxStopLmtFactor) {
					_options.XxxStopLimitFactor = _typeSelector[editor];
				} else if (editor == pedXxxTargetProfit) {
					_options.XxxTargetProfit = _typeSelector[editor];
				} else if (editor == pedXxxTargetStopLoss) {
					_options.XxxTargetStopLoss = _typeSelector[editor];
				}
			}

			// The price type is stored on every call, whatever the sender.
			_options.XxxPriceType = _typeSelector.PriceType;
		}

		/// <summary>
		/// Raised whenever the release-time box changes, and when the release time changes while
		/// both the release time and the Xxx brackets are enabled.
		/// </summary>
		public event EventHandler XxxReleaseTimeChanged;

		private void RaiseXxxReleaseTimeChanged() {
			// Checks for null so that raising the event with no subscribers does nothing.
			if (this.XxxReleaseTimeChanged != null) this.XxxReleaseTimeChanged(this, EventArgs.Empty);
		}

		private void tpXxxCancelTime_OnValueChanged() {
			// Stores the related value rather than Value, as the other pickers do.
			_options.XxxCancelRelatedTime = tpXxxCancelTime.RelatedValue;
		}

		private void chbXxxReleaseTime_CheckedChanged(object sender, System.EventArgs e) {
			// Stored before the event is raised, so subscribers read the new state.
			_options.XxxReleaseTimeEnabled = chbXxxReleaseTime.Checked;
			RaiseXxxReleaseTimeChanged();
		}

		private void dtpXxxReleaseTime_ValueChanged(object sender, EventArgs e) {
			// The value is stored even when no event follows.
			_options.XxxReleaseRelatedTime = dtpXxxReleaseTime.Value;
			// A time change is reported only while both the release time and the Xxx brackets are
			// enabled. Toggling the checkbox always reports.
			if (_options.XxxReleaseTimeEnabled && _options.XxxEnable) {
				RaiseXxxReleaseTimeChanged();
			}
		}

		void _stopPriceTypeSelector_Changed(object sender, System.EventArgs e) {
			// Set by Initialize while the selector is being loaded.
			if (_suppressEvents) {
				return;
			}

			// update stop limit factor and trailing stop delta values
			_options.STPLMTFactor = _stopPriceTypeSelector[0];
			_options.TrailingStopDelta = _stopPriceTypeSelector[1];
			// Copied with the values, so the factors and their price type stay consistent in
			// _options.
			_options.STPLMTPriceType = _stopPriceTypeSelector.PriceType;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing) {
			// The components container is disposed only on an explicit dispose, not on
			// finalization.
			if (disposing) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			System.Windows.Forms.Label label15;
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DOMOptionsControl));
			this.gbOrderFlags = new System.Windows.Forms.GroupBox();
			this.lblRelease = new System.Windows.Forms.Label();
			this.lblCancel = new System.Windows.Forms.Label();
			this.rbIOC = new System.Windows.Forms.RadioButton();
			this.rbFOK = new System.Windows.Forms.RadioButton();
			this.rbGTC = new System.Windows.Forms.RadioButton();
			this.rbNone = new System.Windows.Forms.RadioButton();
			this.grOptions = new System.Windows.Forms.GroupBox();
			this.cbOrderTypeHint = new System.Windows.Forms.CheckBox();
			this.cbOpenPosPrice = new System.Windows.Forms.CheckBox();
			this.cbOpenPL = new System.Windows.Forms.CheckBox();
			this.cbAutoSum = new System.Windows.Forms.CheckBox();
			this.cbOpenOrdersStats = new System.Windows.Forms.CheckBox();
			this.cbAutoCenterPrice = new System.Windows.Forms.CheckBox();
			this.grTrailing = new System.Windows.Forms.GroupBox();
			this.peTSDelta = new TORLAFEN.API.UI.Controls.PriceEditBox();
			this.lbTrailingStopFactor = new System.Windows.Forms.Label();
			this.cbTrailingStop = new System.Windows.Forms.CheckBox();
			this.actionGroup1 = new TORLAFEN.UI.Actions.ActionGroup();
			this.actDock = new TORLAFEN.UI.Actions.Action();
			this.actHide = new TORLAFEN.UI.Actions.Action();
			this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
			this.label6 = new System.Windows.Forms.Label();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.qeVBSFactor = new TORLAFEN.API.UI.Controls.QuantityEditor();
			this.label4 = new System.Windows.Forms.Label();
			this.cbVolStop = new System.Windows.Forms.CheckBox();
			this.grStopLimit = new System.Windows.Forms.GroupBox();
			this.peFactor = new TORLAFEN.API.UI.Controls.PriceEditBox();
			this.lbStopLimitFactor = new System.Windows.Forms.Label();
			this.cbStopLimit = new System.Windows.Forms.CheckBox();
			this.tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
			this.cbMIT = new System.Windows.Forms.CheckBox();
			this.grIceberg = new System.Windows.Forms.GroupBox();
			this.qeDripQty = new TORLAFEN.API.UI.Controls.QuantityEditor();
			this.label3 = new System.Windows.Forms.Label();
			this.cbIceberg = new System.Windows.Forms.CheckBox();
			this.label5 = new System.Windows.Forms.Label();
			this.optBuyBracket = new TORLAFEN.API.UI.Controls.DOMBracketOptions();
			this.optSellBracket = new TORLAFEN.API.UI.Controls.DOMBracketOptions();
			this.pnXXXBrackets = new System.Windows.Forms.Panel();
			this.gbXxxExecutionTime = new System.Windows.Forms.GroupBox();
			this.dtpXxxReleaseTime = new System.Windows.Forms.DateTimePicker();
			this.chbXxxReleaseTime = new System.Windows.Forms.CheckBox();
			this.tpXxxCancelTime = new TORLAFEN.API.UI.Controls.TimePicker();
			this.gpProfitLossTargets = new System.Windows.Forms.GroupBox();
			this.tableLayoutPanel5 = new System.Windows.Forms.TableLayoutPanel();
			this.panel3 = new System.Windows.Forms.Panel();
			this.pedXxxTargetProfit = new TORLAFEN.API.UI.Controls.PriceEditBox();
			this.label7 = new System.Windows.Forms.Label();
			this.panel4 = new System.Windows.Forms.Panel();
			this.pedXxxTargetStopLoss = new TORLAFEN.API.UI.Controls.PriceEditBox();
			this.label8 = new System.Windows.Forms.Label();
			this.gpXXXBrackets = new System.Windows.Forms.GroupBox();
			this.tableLayoutPanel4 = new System.Windows.Forms.TableLayoutPanel();
			this.panel2 = new System.Windows.Forms.Panel();
			this.pedXxxSellFactor = new TORLAFEN.API.UI.Controls.PriceEditBox();
			this.label9 = new System.Windows.Forms.Label();
			this.label11 = new System.Windows.Forms.Label();
			this.pedXxxStopLmtFactor = new TORLAFEN.API.UI.Controls.PriceEditBox();
			this.panel1 = new System.Windows.Forms.Panel();
			this.label13 = new System.Windows.Forms.Label();
			this.pedXxxBuyFactor = new TORLAFEN.API.UI.Controls.PriceEditBox();
			this.label10 = new System.Windows.Forms.Label();
			this.label12 = new System.Windows.Forms.Label();
			this.chbXxxEnabled = new System.Windows.Forms.CheckBox();
			this.cbXxxType = new TORLAFEN.API.UI.Controls.OrderTypeCombo();
			this._typeSelector = new TORLAFEN.API.UI.PriceEditorTypeSelector(this.components);
			this._stopPriceTypeSelector = new TORLAFEN.API.UI.PriceEditorTypeSelector(this.components);
			this.tpEnd = new TORLAFEN.API.UI.Controls.TimePicker();
			this.tpStart = new TORLAFEN.API.UI.Controls.TimePicker();
			label15 = new System.Windows.Forms.Label();
			this.gbOrderFlags.SuspendLayout();
			this.grOptions.SuspendLayout();
			this.grTrailing.SuspendLayout();
			this.tableLayoutPanel1.SuspendLayout();
			this.tableLayoutPanel2.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.grStopLimit.SuspendLayout();
			this.tableLayoutPanel3.SuspendLayout();
			this.grIceberg.SuspendLayout();
			this.pnXXXBrackets.SuspendLayout();
			this.gbXxxExecutionTime.SuspendLayout();
			this.gpProfitLossTargets.SuspendLayout();
			this.tableLayoutPanel5.SuspendLayout();
			this.panel3.SuspendLayout();
			this.panel4.SuspendLayout();
			this.gpXXXBrackets.SuspendLayout();
			this.tableLayoutPanel4.SuspendLayout();
			this.panel2.SuspendLayout();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// label15
			// 
			resources.ApplyResources(label15, "label15");
			label15.Name = "label15";
			// 
			// gbOrderFlags
			// 
			resources.ApplyResources(this.gbOrderFlags, "gbOrderFlags");
			this.tableLayoutPanel1.SetColumnSpan(this.gbOrderFlags, 2);
			this.gbOrderFlags.Controls.Add(this.tpStart);
			this.gbOrderFlags.Controls.Add(this.lblRelease);
			this.gbOrderFlags.Controls.Add(this.tpEnd);
			this.gbOrderFlags.Controls.Add(this.lblCancel);
			this.gbOrderFlags.Controls.Add(this.rbIOC);
			this.gbOrderFlags.Controls.Add(this.rbFOK);
			this.gbOrderFlags.Controls.Add(this.rbGTC);
			this.gbOrderFlags.Controls.Add(this.rbNone);
			this.gbOrderFlags.Name = "gbOrderFlags";
			this.gbOrderFlags.TabStop = false;
			// 
			// lblRelease
			// 
			resources.ApplyResources(this.lblRelease, "lblRelease");
			this.lblRelease.Name = "lblRelease";
			// 
			// lblCancel
			// 
			resources.ApplyResources(this.lblCancel, "lblCancel");
			this.lblCancel.Name = "lblCancel";
			// 
			// rbIOC
			// 
			resources.ApplyResources(this.rbIOC, "rbIOC");
			this.rbIOC.Name = "rbIOC";
			this.rbIOC.TabStop = true;
			this.rbIOC.UseVisualStyleBackColor = true;
			this.rbIOC.CheckedChanged += new System.EventHandler(this.OrderFlagChanged);
			// 
			// rbFOK
			// 
			resources.ApplyResources(this.rbFOK, "rbFOK");
			this.rbFOK.Name = "rbFOK";
			this.rbFOK.TabStop = true;
			this.rbFOK.UseVisualStyleBackColor = true;
			this.rbFOK.CheckedChanged += new System.EventHandler(this.OrderFlagChanged);
			// 
			// rbGTC
			// 
			resources.ApplyResources(this.rbGTC, "rbGTC");
			this.rbGTC.Name = "rbGTC";
			this.rbGTC.TabStop = true;
			this.rbGTC.UseVisualStyleBackColor = true;
			this.rbGTC.CheckedChanged += new System.EventHandler(this.OrderFlagChanged);
			// 
			// rbNone
			// 
			resources.ApplyResources(this.rbNone, "rbNone");
			this.rbNone.Name = "rbNone";
			this.rbNone.TabStop = true;
			this.rbNone.UseVisualStyleBackColor = true;
			this.rbNone.CheckedChanged += new System.EventHandler(this.OrderFlagChanged);
			// 
			// grOptions
			// 
			resources.ApplyResources(this.grOptions, "grOptions");
			this.tableLayoutPanel1.SetColumnSpan(this.grOptions, 2);
			this.grOptions.Controls.Add(this.cbOrderTypeHint);
			this.grOptions.Controls.Add(this.cbOpenPosPrice);
			this.grOptions.Controls.Add(this.cbOpenPL);
			this.grOptions.Controls.Add(this.cbAutoSum);
			this.grOptions.Controls.Add(this.cbOpenOrdersStats);
			this.grOptions.Controls.Add(this.cbAutoCenterPrice);
			this.grOptions.Name = "grOptions";
			this.grOptions.TabStop = false;
			// 
			// cbOrderTypeHint
			// 
			resources.ApplyResources(this.cbOrderTypeHint, "cbOrderTypeHint");
			this.cbOrderTypeHint.Name = "cbOrderTypeHint";
			this.cbOrderTypeHint.UseVisualStyleBackColor = true;
			this.cbOrderTypeHint.CheckedChanged += new System.EventHandler(this.cbOrderTypeHint_CheckedChanged);
			// 
			// cbOpenPosPrice
			// 
			resources.ApplyResources(this.cbOpenPosPrice, "cbOpenPosPrice");
			this.cbOpenPosPrice.Name = "cbOpenPosPrice";
			this.cbOpenPosPrice.UseVisualStyleBackColor = true;
			this.cbOpenPosPrice.CheckedChanged += new System.EventHandler(this.cbOpenPosPrice_CheckedChanged);
			// 
			// cbOpenPL
			// 
			resources.ApplyResources(this.cbOpenPL, "cbOpenPL");
			this.cbOpenPL.Name = "cbOpenPL";
			this.cbOpenPL.UseVisualStyleBackColor = true;
			this.cbOpenPL.CheckedChanged += new System.EventHandler(this.cbOpenPL_CheckedChanged);
			// 
			// cbAutoSum
			// 
			resources.ApplyResources(this.cbAutoSum, "cbAutoSum");
			this.cbAutoSum.Name = "cbAutoSum";
			this.cbAutoSum.UseVisualStyleBackColor = true;
			this.cbAutoSum.CheckedChanged += new System.EventHandler(this.cbAutoSum_CheckedChanged);
			// 
			// cbOpenOrdersStats
			// 
			resources.ApplyResources(this.cbOpenOrdersStats, "cbOpenOrdersStats");
			this.cbOpenOrdersStats.Name = "cbOpenOrdersStats";
			this.cbOpenOrdersStats.UseVisualStyleBackColor = true;
			this.cbOpenOrdersStats.CheckedChanged += new System.EventHandler(this.cbOpenOrdersStats_CheckedChanged);
			// 
			// cbAutoCenterPrice
			// 
			resources.ApplyResources(this.cbAutoCenterPrice, "cbAutoCenterPrice");
			this.cbAutoCenterPrice.Name = "cbAutoCenterPrice";
			this.cbAutoCenterPrice.UseVisualStyleBackColor = true;
			this.cbAutoCenterPrice.CheckedChanged += new System.EventHandler(this.cbAutoCenterPrice_CheckedChanged);
			// 
			// grTrailing
			// 
			resources.ApplyResources(this.grTrailing, "grTrailing");
			this.grTrailing.Controls.Add(this.peTSDelta);
			this.grTrailing.Controls.Add(this.lbTrailingStopFactor);
			this.grTrailing.Controls.Add(this.cbTrailingStop);
			this.grTrailing.Name = "grTrailing";
			this.grTrailing.TabStop = false;
			// 
			// peTSDelta
			// 
			resources.ApplyResources(this.peTSDelta, "peTSDelta");
			this.peTSDelta.ForeColor = System.Drawing.SystemColors.WindowText;
			this.peTSDelta.MaxValue = 1000000000D;
			this.peTSDelta.MinValue = 0D;
			this.peTSDelta.Name = "peTSDelta";
			this.peTSDelta.Price = 0D;
			// 
			// lbTrailingStopFactor
			// 
			resources.ApplyResources(this.lbTrailingStopFactor, "lbTrailingStopFactor");
			this.lbTrailingStopFactor.Name = "lbTrailingStopFactor";
			// 
			// cbTrailingStop
			// 
			resources.ApplyResources(this.cbTrailingStop, "cbTrailingStop");
			this.cbTrailingStop.Name = "cbTrailingStop";
			this.cbTrailingStop.UseVisualStyleBackColor = true;
			this.cbTrailingStop.CheckedChanged += new System.EventHandler(this.cbTrailingStop_CheckedChanged);
			// 
			// actionGroup1
			// 
			this.actionGroup1.Name = "actionGroup1";
			resources.ApplyResources(this.actionGroup1, "actionGroup1");
			// 
			// actDock
			// 
			this.actDock.Name = "actDock";
			resources.ApplyResources(this.actDock, "actDock");
			// 
			// actHide
			// 
			this.actHide.Name = "actHide";
			resources.ApplyResources(this.actHide, "actHide");
			// 
			// tableLayoutPanel1
			// 
			resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
			this.tableLayoutPanel1.Controls.Add(this.grOptions, 0, 0);
			this.tableLayoutPanel1.Controls.Add(this.optSellBracket, 1, 3);
			this.tableLayoutPanel1.Controls.Add(this.gbOrderFlags, 0, 1);
			this.tableLayoutPanel1.Controls.Add(this.optBuyBracket, 0, 3);
			this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel2, 1, 2);
			this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel3, 0, 2);
			this.tableLayoutPanel1.Controls.Add(this.pnXXXBrackets, 0, 4);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			// 
			// tableLayoutPanel2
			// 
			resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
			this.tableLayoutPanel2.Controls.Add(this.label6, 0, 0);
			this.tableLayoutPanel2.Controls.Add(this.groupBox1, 0, 3);
			this.tableLayoutPanel2.Controls.Add(this.grStopLimit, 0, 1);
			this.tableLayoutPanel2.Controls.Add(this.grTrailing, 0, 2);
			this.tableLayoutPanel2.Name = "tableLayoutPanel2";
			// 
			// label6
			// 
			resources.ApplyResources(this.label6, "label6");
			this.label6.Name = "label6";
			// 
			// groupBox1
			// 
			resources.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.Controls.Add(this.qeVBSFactor);
			this.groupBox1.Controls.Add(this.label4);
			this.groupBox1.Controls.Add(this.cbVolStop);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			// 
			// qeVBSFactor
			// 
			resources.ApplyResources(this.qeVBSFactor, "qeVBSFactor");
			this.qeVBSFactor.Items.AddRange(new object[] {
            resources.GetString("qeVBSFactor.Items"),
            resources.GetString("qeVBSFactor.Items1"),
            resources.GetString("qeVBSFactor.Items2"),
            resources.GetString("qeVBSFactor.Items3"),
            resources.GetString("qeVBSFactor.Items4"),
            resources.GetString("qeVBSFactor.Items5"),
            resources.GetString("qeVBSFactor.Items6"),
            resources.GetString("qeVBSFactor.Items7")});
			this.qeVBSFactor.MaxValue = 100;
			this.qeVBSFactor.Name = "qeVBSFactor";
			this.qeVBSFactor.Value = 0;
			this.qeVBSFactor.TextChanged += new System.EventHandler(this.qeVBSFactor_TextChanged);
			// 
			// label4
			// 
			resources.ApplyResources(this.label4, "label4");
			this.label4.Name = "label4";
			// 
			// cbVolStop
			// 
			resources.ApplyResources(this.cbVolStop, "cbVolStop");
			this.cbVolStop.Name = "cbVolStop";
			this.cbVolStop.UseVisualStyleBackColor = true;
			this.cbVolStop.CheckedChanged += new System.EventHandler(this.cbVolStop_CheckedChanged);
			// 
			// grStopLimit
			// 
			resources.ApplyResources(this.grStopLimit, "grStopLimit");
			this.grStopLimit.Controls.Add(this.peFactor);
			this.grStopLimit.Controls.Add(this.lbStopLimitFactor);
			this.grStopLimit.Controls.Add(this.cbStopLimit);
			this.grStopLimit.Name = "grStopLimit";
			this.grStopLimit.TabStop = false;
			// 
			// peFactor
			// 
			resources.ApplyResources(this.peFactor, "peFactor");
			this.peFactor.ForeColor = System.Drawing.SystemColors.WindowText;
			this.peFactor.MaxValue = 1000000000D;
			this.peFactor.MinValue = 0D;
			this.peFactor.Name = "peFactor";
			this.peFactor.Price = 0D;
			// 
			// lbStopLimitFactor
			// 
			resources.ApplyResources(this.lbStopLimitFactor, "lbStopLimitFactor");
			this.lbStopLimitFactor.Name = "lbStopLimitFactor";
			// 
			// cbStopLimit
			// 
			resources.ApplyResources(this.cbStopLimit, "cbStopLimit");
			this.cbStopLimit.Name = "cbStopLimit";
			this.cbStopLimit.UseVisualStyleBackColor = true;
			this.cbStopLimit.CheckedChanged += new System.EventHandler(this.cbStopLimit_CheckedChanged);
			// 
			// tableLayoutPanel3
			// 
			resources.ApplyResources(this.tableLayoutPanel3, "tableLayoutPanel3");
			this.tableLayoutPanel3.Controls.Add(this.cbMIT, 0, 2);
			this.tableLayoutPanel3.Controls.Add(this.grIceberg, 0, 1);
			this.tableLayoutPanel3.Controls.Add(this.label5, 0, 0);
			this.tableLayoutPanel3.Name = "tableLayoutPanel3";
			// 
			// cbMIT
			// 
			resources.ApplyResources(this.cbMIT, "cbMIT");
			this.cbMIT.Name = "cbMIT";
			this.cbMIT.UseVisualStyleBackColor = true;
			this.cbMIT.CheckedChanged += new System.EventHandler(this.cbMIT_CheckedChanged);
			// 
			// grIceberg
			// 
			resources.ApplyResources(this.grIceberg, "grIceberg");
			this.grIceberg.Controls.Add(this.qeDripQty);
			this.grIceberg.Controls.Add(this.label3);
			this.grIceberg.Controls.Add(this.cbIceberg);
			this.grIceberg.Name = "grIceberg";
			this.grIceberg.TabStop = false;
			// 
			// qeDripQty
			// 
			resources.ApplyResources(this.qeDripQty, "qeDripQty");
			this.qeDripQty.Items.AddRange(new object[] {
            resources.GetString("qeDripQty.Items"),
            resources.GetString("qeDripQty.Items1"),
            resources.GetString("qeDripQty.Items2"),
            resources.GetString("qeDripQty.Items3"),
            resources.GetString("qeDripQty.Items4"),
            resources.GetString("qeDripQty.Items5"),
            resources.GetString("qeDripQty.Items6"),
            resources.GetString("qeDripQty.Items7")});
			this.qeDripQty.MaxValue = 100;
			this.qeDripQty.Name = "qeDripQty";
			this.qeDripQty.Value = 0;
			this.qeDripQty.TextChanged += new System.EventHandler(this.qeDripQty_TextChanged);
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// cbIceberg
			// 
			resources.ApplyResources(this.cbIceberg, "cbIceberg");
			this.cbIceberg.Name = "cbIceberg";
			this.cbIceberg.UseVisualStyleBackColor = true;
			this.cbIceberg.CheckedChanged += new System.EventHandler(this.cbIceberg_CheckedChanged);
			// 
			// label5
			// 
			resources.ApplyResources(this.label5, "label5");
			this.label5.Name = "label5";
			// 
			// optBuyBracket
			// 
			resources.ApplyResources(this.optBuyBracket, "optBuyBracket");
			this.optBuyBracket.BuySide = true;
			this.optBuyBracket.Name = "optBuyBracket";
			this.optBuyBracket.Changed += new System.EventHandler(this.optBuyBracket_Changed);
			// 
			// optSellBracket
			// 
			resources.ApplyResources(this.optSellBracket, "optSellBracket");
			this.optSellBracket.BuySide = false;
			this.optSellBracket.Name = "optSellBracket";
			this.optSellBracket.Changed += new System.EventHandler(this.optSellBracket_Changed);
			// 
			// pnXXXBrackets
			// 
			resources.ApplyResources(this.pnXXXBrackets, "pnXXXBrackets");
			this.tableLayoutPanel1.SetColumnSpan(this.pnXXXBrackets, 2);
			this.pnXXXBrackets.Controls.Add(this.gbXxxExecutionTime);
			this.pnXXXBrackets.Controls.Add(this.gpProfitLossTargets);
			this.pnXXXBrackets.Controls.Add(this.gpXXXBrackets);
			this.pnXXXBrackets.Name = "pnXXXBrackets";
			// 
			// gbXxxExecutionTime
			// 
			resources.ApplyResources(this.gbXxxExecutionTime, "gbXxxExecutionTime");
			this.gbXxxExecutionTime.Controls.Add(this.dtpXxxReleaseTime);
			this.gbXxxExecutionTime.Controls.Add(this.chbXxxReleaseTime);
			this.gbXxxExecutionTime.Controls.Add(this.tpXxxCancelTime);
			this.gbXxxExecutionTime.Controls.Add(label15);
			this.gbXxxExecutionTime.Name = "gbXxxExecutionTime";
			this.gbXxxExecutionTime.TabStop = false;
			// 
			// dtpXxxReleaseTime
			// 
			this.dtpXxxReleaseTime.Format = System.Windows.Forms.DateTimePickerFormat.Time;
			resources.ApplyResources(this.dtpXxxReleaseTime, "dtpXxxReleaseTime");
			this.dtpXxxReleaseTime.Name = "dtpXxxReleaseTime";
			this.dtpXxxReleaseTime.ShowUpDown = true;
			this.dtpXxxReleaseTime.ValueChanged += new System.EventHandler(this.dtpXxxReleaseTime_ValueChanged);
			// 
			// chbXxxReleaseTime
			// 
			resources.ApplyResources(this.chbXxxReleaseTime, "chbXxxReleaseTime");
			this.chbXxxReleaseTime.Name = "chbXxxReleaseTime";
			this.chbXxxReleaseTime.UseVisualStyleBackColor = true;
			this.chbXxxReleaseTime.CheckedChanged += new System.EventHandler(this.chbXxxReleaseTime_CheckedChanged);
			// 
			// tpXxxCancelTime
			// 
			this.tpXxxCancelTime.CancelMode = true;
			resources.ApplyResources(this.tpXxxCancelTime, "tpXxxCancelTime");
			this.tpXxxCancelTime.MaximumTime = new System.DateTime(9998, 12, 31, 0, 0, 0, 0);
			this.tpXxxCancelTime.MinimumTime = new System.DateTime(1753, 1, 1, 12, 0, 0, 0);
			this.tpXxxCancelTime.Name = "tpXxxCancelTime";
			this.tpXxxCancelTime.RelatedValue = new System.DateTime(9998, 12, 31, 0, 0, 0, 0);
			this.tpXxxCancelTime.ShowDate = false;
			this.tpXxxCancelTime.UTCMinimumTime = new System.DateTime(1753, 1, 1, 5, 0, 0, 0);
			this.tpXxxCancelTime.UTCValue = new System.DateTime(9998, 12, 31, 0, 0, 0, 0);
			this.tpXxxCancelTime.Value = new System.DateTime(9998, 12, 31, 0, 0, 0, 0);
			this.tpXxxCancelTime.OnValueChanged += new TORLAFEN.API.UI.Controls.TimePicker.OnValueChangedEvent(this.tpXxxCancelTime_OnValueChanged);
			// 
			// gpProfitLossTargets
			// 
			resources.ApplyResources(this.gpProfitLossTargets, "gpProfitLossTargets");
			this.gpProfitLossTargets.Controls.Add(this.tableLayoutPanel5);
			this.gpProfitLossTargets.Name = "gpProfitLossTargets";
			this.gpProfitLossTargets.TabStop = false;
			// 
			// tableLayoutPanel5
			// 
			resources.ApplyResources(this.tableLayoutPanel5, "tableLayoutPanel5");
			this.tableLayoutPanel5.Controls.Add(this.panel3, 0, 0);
			this.tableLayoutPanel5.Controls.Add(this.panel4, 1, 0);
			this.tableLayoutPanel5.Name = "tableLayoutPanel5";
			// 
			// panel3
			// 
			this.panel3.Controls.Add(this.pedXxxTargetProfit);
			this.panel3.Controls.Add(this.label7);
			resources.ApplyResources(this.panel3, "panel3");
			this.panel3.Name = "panel3";
			// 
			// pedXxxTargetProfit
			// 
			resources.ApplyResources(this.pedXxxTargetProfit, "pedXxxTargetProfit");
			this.pedXxxTargetProfit.ForeColor = System.Drawing.SystemColors.WindowText;
			this.pedXxxTargetProfit.MaxValue = 1000000000D;
			this.pedXxxTargetProfit.MinValue = 0D;
			this.pedXxxTargetProfit.Name = "pedXxxTargetProfit";
			this.pedXxxTargetProfit.Price = 0D;
			// 
			// label7
			// 
			resources.ApplyResources(this.label7, "label7");
			this.label7.Name = "label7";
			// 
			// panel4
			// 
			this.panel4.Controls.Add(this.pedXxxTargetStopLoss);
			this.panel4.Controls.Add(this.label8);
			resources.ApplyResources(this.panel4, "panel4");
			this.panel4.Name = "panel4";
			// 
			// pedXxxTargetStopLoss
			// 
			resources.ApplyResources(this.pedXxxTargetStopLoss, "pedXxxTargetStopLoss");
			this.pedXxxTargetStopLoss.ForeColor = System.Drawing.SystemColors.WindowText;
			this.pedXxxTargetStopLoss.MaxValue = 1000000000D;
			this.pedXxxTargetStopLoss.MinValue = 0D;
			this.pedXxxTargetStopLoss.Name = "pedXxxTargetStopLoss";
			this.pedXxxTargetStopLoss.Price = 0D;
			// 
			// label8
			// 
			resources.ApplyResources(this.label8, "label8");
			this.label8.Name = "label8";
			// 
			// gpXXXBrackets
			// 
			resources.ApplyResources(this.gpXXXBrackets, "gpXXXBrackets");
			this.gpXXXBrackets.Controls.Add(this.tableLayoutPanel4);
			this.gpXXXBrackets.Controls.Add(this.cbXxxType);
			this.gpXXXBrackets.Controls.Add(this.label12);
			this.gpXXXBrackets.Controls.Add(this.chbXxxEnabled);
			this.gpXXXBrackets.Name = "gpXXXBrackets";
			this.gpXXXBrackets.TabStop = false;
			// 
			// tableLayoutPanel4
			// 
			resources.ApplyResources(this.tableLayoutPanel4, "tableLayoutPanel4");
			this.tableLayoutPanel4.Controls.Add(this.panel2, 1, 0);
			this.tableLayoutPanel4.Controls.Add(this.panel1, 0, 0);
			this.tableLayoutPanel4.Name = "tableLayoutPanel4";
			// 
			// panel2
			// 
			this.panel2.Controls.Add(this.pedXxxSellFactor);
			this.panel2.Controls.Add(this.label9);
			this.panel2.Controls.Add(this.label11);
			this.panel2.Controls.Add(this.pedXxxStopLmtFactor);
			resources.ApplyResources(this.panel2, "panel2");
			this.panel2.Name = "panel2";
			// 
			// pedXxxSellFactor
			// 
			resources.ApplyResources(this.pedXxxSellFactor, "pedXxxSellFactor");
			this.pedXxxSellFactor.ForeColor = System.Drawing.SystemColors.WindowText;
			this.pedXxxSellFactor.MaxValue = 1000000000D;
			this.pedXxxSellFactor.MinValue = 0D;
			this.pedXxxSellFactor.Name = "pedXxxSellFactor";
			this.pedXxxSellFactor.Price = 0D;
			// 
			// label9
			// 
			resources.ApplyResources(this.label9, "label9");
			this.label9.Name = "label9";
			// 
			// label11
			// 
			resources.ApplyResources(this.label11, "label11");
			this.label11.Name = "label11";
			// 
			// pedXxxStopLmtFactor
			// 
			resources.ApplyResources(this.pedXxxStopLmtFactor, "pedXxxStopLmtFactor");
			this.pedXxxStopLmtFactor.ForeColor = System.Drawing.SystemColors.WindowText;
			this.pedXxxStopLmtFactor.MaxValue = 1000000000D;
			this.pedXxxStopLmtFactor.MinValue = 0D;
			this.pedXxxStopLmtFactor.Name = "pedXxxStopLmtFactor";
			this.pedXxxStopLmtFactor.Price = 0D;
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.label13);
			this.panel1.Controls.Add(this.pedXxxBuyFactor);
			this.panel1.Controls.Add(this.label10);
			resources.ApplyResources(this.panel1, "panel1");
			this.panel1.Name = "panel1";
			// 
			// label13
			// 
			resources.ApplyResources(this.label13, "label13");
			this.label13.Name = "label13";
			// 
			// pedXxxBuyFactor
			// 
			resources.ApplyResources(this.pedXxxBuyFactor, "pedXxxBuyFactor");
			this.pedXxxBuyFactor.ForeColor = System.Drawing.SystemColors.WindowText;
			this.pedXxxBuyFactor.MaxValue = 1000000000D;
			this.pedXxxBuyFactor.MinValue = 0D;
			this.pedXxxBuyFactor.Name = "pedXxxBuyFactor";
			this.pedXxxBuyFactor.Price = 0D;
			// 
			// label10
			// 
			resources.ApplyResources(this.label10, "label10");
			this.label10.Name = "label10";
			// 
			// label12
			// 
			resources.ApplyResources(this.label12, "label12");
			this.label12.Name = "label12";
			// 
			// chbXxxEnabled
			// 
			resources.ApplyResources(this.chbXxxEnabled, "chbXxxEnabled");
			this.chbXxxEnabled.Name = "chbXxxEnabled";
			this.chbXxxEnabled.UseVisualStyleBackColor = true;
			this.chbXxxEnabled.CheckedChanged += new System.EventHandler(this.chbXxxEnabled_CheckedChanged);
			// 
			// cbXxxType
			// 
			this.cbXxxType.DisabledBackColor = System.Drawing.SystemColors.ButtonFace;
			this.cbXxxType.DisabledForeColor = System.Drawing.SystemColors.GrayText;
			this.cbXxxType.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.cbXxxType.DropDownHeight = 150;
			this.cbXxxType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			resources.ApplyResources(this.cbXxxType, "cbXxxType");
			this.cbXxxType.FormattingEnabled = true;
			this.cbXxxType.Name = "cbXxxType";
			this.cbXxxType.SelectedValue = TORLAFEN.Data.OrderType.Market;
			this.cbXxxType.SelectedIndexChanged += new System.EventHandler(this.chbXxxType_SelectedIndexChanged);
			// 
			// _typeSelector
			// 
			this._typeSelector.SkipUpdatingFactorEditors = false;
			// 
			// _stopPriceTypeSelector
			// 
			this._stopPriceTypeSelector.SkipUpdatingFactorEditors = false;
			// 
			// tpEnd
			// 
			this.tpEnd.CancelMode = true;
			resources.ApplyResources(this.tpEnd, "tpEnd");
			this.tpEnd.MaximumTime = new System.DateTime(9998, 12, 31, 0, 0, 0, 0);
			this.tpEnd.MinimumTime = new System.DateTime(1753, 1, 1, 12, 0, 0, 0);
			this.tpEnd.Name = "tpEnd";
			this.tpEnd.RelatedValue = new System.DateTime(9998, 12, 31, 0, 0, 0, 0);
			this.tpEnd.ShowDate = false;
			this.tpEnd.UTCMinimumTime = new System.DateTime(1753, 1, 1, 5, 0, 0, 0);
			this.tpEnd.UTCValue = new System.DateTime(9998, 12, 31, 0, 0, 0, 0);
			this.tpEnd.Value = new System.DateTime(9998, 12, 31, 0, 0, 0, 0);
			this.tpEnd.OnValueChanged += new TORLAFEN.API.UI.Controls.TimePicker.OnValueChangedEvent(this.tpEnd_OnValueChanged);
			// 
			// tpStart
			// 
			this.tpStart.CancelMode = false;
			resources.ApplyResources(this.tpStart, "tpStart");
			this.tpStart.MaximumTime = new System.DateTime(9998, 12, 31, 0, 0, 0, 0);
			this.tpStart.MinimumTime = new System.DateTime(1753, 1, 1, 12, 0, 0, 0);
			this.tpStart.Name = "tpStart";
			this.tpStart.RelatedValue = new System.DateTime(1753, 1, 1, 0, 0, 0, 0);
			this.tpStart.ShowDate = false;
			this.tpStart.UTCMinimumTime = new System.DateTime(1753, 1, 1, 5, 0, 0, 0);
			this.tpStart.UTCValue = new System.DateTime(1753, 1, 1, 0, 0, 0, 0);
			this.tpStart.Value = new System.DateTime(1753, 1, 1, 0, 0, 0, 0);
			this.tpStart.OnValueChanged += new TORLAFEN.API.UI.Controls.TimePicker.OnValueChangedEvent(this.tpStart_OnValueChanged);
			// 
			// DOMOptionsControl
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.tableLayoutPanel1);
			this.MinimumSize = new System.Drawing.Size(275, 328);
			this.Name = "DOMOptionsControl";
			this.gbOrderFlags.ResumeLayout(false);
			this.gbOrderFlags.PerformLayout();
			this.grOptions.ResumeLayout(false);
			this.grTrailing.ResumeLayout(false);
			this.grTrailing.PerformLayout();
			this.tableLayoutPanel1.ResumeLayout(false);
			this.tableLayoutPanel1.PerformLayout();
			this.tableLayoutPanel2.ResumeLayout(false);
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.grStopLimit.ResumeLayout(false);
			this.grStopLimit.PerformLayout();
			this.tableLayoutPanel3.ResumeLayout(false);
			this.tableLayoutPanel3.PerformLayout();
			this.grIceberg.ResumeLayout(false);
			this.grIceberg.PerformLayout();
			this.pnXXXBrackets.ResumeLayout(false);
			this.gbXxxExecutionTime.ResumeLayout(false);
			this.gbXxxExecutionTime.PerformLayout();
			this.gpProfitLossTargets.ResumeLayout(false);
			this.tableLayoutPanel5.ResumeLayout(false);
			this.panel3.ResumeLayout(false);
			this.panel3.PerformLayout();
			this.panel4.ResumeLayout(false);
			this.panel4.PerformLayout();
			this.gpXXXBrackets.ResumeLayout(false);
			this.gpXXXBrackets.PerformLayout();
			this.tableLayoutPanel4.ResumeLayout(false);
			this.panel2.ResumeLayout(false);
			this.panel2.PerformLayout();
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
