/*
 * Keeps, for each price editor in a set of selectors, an offset in points and an exact price, and
 * shows one of them in the editor according to the chosen price type: exact price, points, ticks
 * or currency. Typing in an editor goes through its TextChanged handler into UpdatePrices, which
 * converts the shown value back to points or stores it as an exact price. Changes of type,
 * contract, quantity or indexer writes go the other way through UpdateFactorEditors, which
 * rebuilds every editor's value from the stored numbers. The context menu holds one item per price
 * type and marks the current one. Selectors must be assigned before a type or value is set, since
 * both paths index into them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using TORLAFEN.API.UI.Controls;
using TORLAFEN.UI;

namespace TORLAFEN.API.UI {
	public class PriceEditorTypeSelector : Component {
		private const string DefaultCurrencyFactorLabel = "Factor$:";
		private const string DefaultExactPriceLabel = "Price:";
		private const string DefaultFactorLabel = "Factor:";

		private IContainer components;

		private Contract _contract;
		/// <summary>
		/// Offsets in points, one per selector in the same order; they are converted to ticks or
		/// currency only for display.
		/// </summary>
		private double[] _factors;
		/// <summary>
		/// Exact prices per selector; zero means none is stored, which lets exact-price mode derive
		/// a price from the contract price and the offset.
		/// </summary>
		private double[] _prices;

		/// <summary>
		/// Quantity multiplier used only in currency conversions; the PerQty setter refreshes the
		/// editors.
		/// </summary>
		int _perQty = 1;

		private ContextMenuStrip contextMenu;

		PriceSelector[] _selectors;

		public PriceEditorTypeSelector(IContainer container) {
			container.Add(this);
			InitializeComponent();

			CurrencyFactorLabel = DefaultCurrencyFactorLabel;
			ExactPriceLabel = DefaultExactPriceLabel;
			FactorLabel = DefaultFactorLabel;
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public PriceSelector[] Selectors {
			get {
				return _selectors;
			}
			// Moves the TextChanged subscription from the old editors to the new ones and
			// allocates fresh, zeroed factor and price arrays, so earlier values are lost; a null
			// value only unsubscribes.
			set {
				UnsubscribeSelectors();

				_selectors = value;
				if (value != null) {
					_factors = new double[_selectors.Length];
					_prices = new double[_selectors.Length];
					SubscribeSelectors();
				}
			}
		}

		public BracketPriceType PriceType { get; private set; }

		public event EventHandler Changed;
		/// <summary>
		/// When true, stored values still change but the editors are not rewritten.
		/// </summary>
		public bool SkipUpdatingFactorEditors { get; set; }

		public string CurrencyFactorLabel { get; set; }
		public string ExactPriceLabel { get; set; }
		public string FactorLabel { get; set; }

		/// <summary>
		/// Optional source of the reference price, consulted only when the contract has a current
		/// price.
		/// </summary>
		public Func<Contract, double> GetPrice { get; set; }

		public int PerQty {
			get { return _perQty; }
			set {
				_perQty = value;
				UpdateFactorEditors(false);
			}
		}

		/// <summary>
		/// The editor must belong to one of the selectors; otherwise the index is -1 and the array
		/// access throws.
		/// </summary>
		public double this[PriceEditBox editor] {
			set {
				this[Array.FindIndex(_selectors, s => s.PriceEditor == editor)] = value;
			}
			get {
				return this[Array.FindIndex(_selectors, s => s.PriceEditor == editor)];
			}
		}

		/// <summary>
		/// Reads and writes the exact price only in exact-price mode for selectors that allow it,
		/// and the points offset in every other case; each write redraws all editors.
		/// </summary>
		public double this[int ind] {
			set {
				if(PriceType == BracketPriceType.ExactPrice && Selectors[ind].CanSetExactPrice) {
					_prices[ind] = value;
				} else {
					_factors[ind] = value;
				}
				UpdateFactorEditors(false);
			}
			get {
				return PriceType == BracketPriceType.ExactPrice && Selectors[ind].CanSetExactPrice
					? _prices[ind] 
					: _factors[ind];
			}
		}

		/// <summary>
		/// Every menu item must carry a BracketPriceType tag, as FillContextMenu sets; types not
		/// listed are re-enabled, so a call with no arguments enables every item.
		/// </summary>
		public void DisableContextMenuItems(params BracketPriceType[] disabledTypes) {
			var disabledTypeList = new List<BracketPriceType>(disabledTypes);

			foreach(ToolStripMenuItem item in contextMenu.Items) {
				item.Enabled = !disabledTypeList.Contains((BracketPriceType)item.Tag);
			}
		}

		public void UnsubscribeSelectors() {
			if(_selectors != null) {
				foreach(var selector in _selectors) {
					selector.PriceEditor.TextChanged -= selector_TextChanged;
				}
			}
		}

		public void SubscribeSelectors() {
			foreach(var selector in _selectors) {
				selector.PriceEditor.TextChanged += selector_TextChanged;
			}
		}

		/// <summary>
		/// Stores the typed value before notifying listeners, so Changed handlers that read the
		/// indexer see the new number.
		/// </summary>
		private void selector_TextChanged(object sender, EventArgs e) {
			UpdatePrices((PriceEditBox)sender);
			RaiseChanged((PriceEditBox)sender);
		}

		private void RaiseChanged(Control control) {
			if(Changed != null) Changed(control, EventArgs.Empty);
		}

		public void SetContextMenuHolders(params Control[] contextMenuHolders) {
			foreach(var holder in contextMenuHolders) {
				holder.ContextMenuStrip = contextMenu;
			}
		}

		/// <summary>
		/// A different contract reference forces exact prices to be recomputed from the new
		/// contract price; passing the same contract keeps the stored exact prices.
		/// </summary>
		public void SetOptions(Contract contract, BracketPriceType priceType) {
			var contractChanged = _contract != contract;
			_contract = contract;
			SetPriceType(priceType, contractChanged);
		}

		/// <summary>
		/// Adds one item per BracketPriceType value, labelled from the enum name. A supplied
		/// handler replaces the default click action, so the caller must then switch the type
		/// itself, for example through SetOptions.
		/// </summary>
		public void FillContextMenu(EventHandler handler) {
			foreach(BracketPriceType priceType in Enum<BracketPriceType>.GetValues()) {
				var item = new ToolStripMenuItem(Tools.ExpandCamelCasing(priceType.ToString())) { Tag = priceType };
				if(handler != null) {
					item.Click += handler;
				}
				else {
					// Gives each item's closure its own copy of the type that item selects.
					var locPriceType = priceType;
					item.Click += (s, e) => SetPriceType(locPriceType, false);
				}
				contextMenu.Items.Add(item);
			}
		}

		/// <summary>
		/// Menu-driven switches pass false here, so exact prices already stored survive the switch.
		/// </summary>
		void SetPriceType(BracketPriceType bracketPriceType, bool contractChanged) {
			PriceType = bracketPriceType;

			foreach(ToolStripMenuItem item in contextMenu.Items) {
				item.Checked = (BracketPriceType)item.Tag == bracketPriceType;
			}

			UpdateFactorLabels();
			UpdateFactorEditors(contractChanged);
		}

		private void UpdateFactorLabels() {
			// Default captions are localized, while per-selector captions are used as given;
			// FactorCaption applies to every non-exact type.
			var defaultCaption = Resources.Localize(FactorLabel);
			if(PriceType == BracketPriceType.ExactPrice)
				defaultCaption = Resources.Localize(ExactPriceLabel);
			if(PriceType == BracketPriceType.FactorInCurrency)
				defaultCaption = Resources.Localize(CurrencyFactorLabel);

			foreach(PriceSelector selector in Selectors) {
				if(selector.CaptionLabel != null) {
					var caption = defaultCaption;
					if(PriceType == BracketPriceType.ExactPrice && !string.IsNullOrEmpty(selector.ExactPriceCaption)) {
						caption = selector.ExactPriceCaption;
					}
					else if(PriceType != BracketPriceType.ExactPrice && !string.IsNullOrEmpty(selector.FactorCaption)) {
						caption = selector.FactorCaption;
					}
					selector.CaptionLabel.Text = caption;
				}
			}
		}

		public double CalculateFactorEditorValue(PriceEditBox editor) {
			var index = Array.FindIndex(Selectors, s => s.PriceEditor == editor);
			return CalculateFactorEditorValue(index, false);
		}

		/// <summary>
		/// Returns the number an editor should show, in the units of the current type, from the
		/// stored offset or exact price. In exact-price mode a stored price is kept unless the
		/// contract just changed, and a zero stored price is derived from a non-zero contract
		/// price.
		/// </summary>
		public double CalculateFactorEditorValue(int index, bool contractChanged) {
			var contractPrice = GetContractPrice();

			var newFactorValue = 0d;

			if(PriceType == BracketPriceType.ExactPrice && Selectors[index].CanSetExactPrice) {
				//always copy price from main price box after switching contract
				//since negative value can exist for negative price contracts after recalculating
				//OR take _prices in absence of last price
				if(!contractChanged && (contractPrice == 0 || _prices[index] != 0)) {
					newFactorValue = _prices[index];
				}
				else {
					//calc price depending on opening factor and isLimit
					var limitFactor = Selectors[index].IsLimit ? 1 : -1;
					// Example with contract price 100 and offset 2: a buy limit gives 100 + 1*2 =
					// 102, a buy stop 100 - 2 = 98, a sell limit 98 and a sell stop 102.
					newFactorValue = contractPrice + (Selectors[index].IsBuy ? limitFactor : -limitFactor)*_factors[index];
				}
			}
			else {
				switch(PriceType) {
					case BracketPriceType.FactorInCurrency:
						// Example: an offset of 0.5 points with contract size 50 and PerQty 2
						// shows as 0.5*50*2 = 50.
						newFactorValue = GetCurrencyFromPoints(_factors[index]);
						break;
					case BracketPriceType.FactorInTicks:
						// Example: an offset of 0.5 points with tick size 0.25 shows as 2 ticks.
						newFactorValue = GetTicksFromPoints(_factors[index]);
						break;
					default:
						newFactorValue = _factors[index];
						break;
				}
			}

			return newFactorValue;
		}

		/// <summary>
		/// Returns 0 without a contract or a current price; unless the contract just changed,
		/// exact-price mode then keeps the stored prices.
		/// </summary>
		private double GetContractPrice() {
			if (_contract == null || _contract.CurrentPrice == null)
				return 0;
			if (GetPrice != null)
				return GetPrice(_contract);
			return _contract.CurrentPrice.LastPrice;
		}

		private void UpdateFactorEditors(bool contractChanged) {
			if(SkipUpdatingFactorEditors) return;

			for(var i = 0; i < Selectors.Length; i++) {
				var newFactorValue = CalculateFactorEditorValue(i, contractChanged);

				SetFactorEditorValue(Selectors[i].PriceEditor, newFactorValue);
			}
		}

		public void SetFactorEditorValue(PriceEditBox editor, double value) {
			SetFactorEditorValue(editor, PriceType, _contract, value);
		}

		/// <summary>
		/// Tick mode ignores the contract. Without a contract fixed steps are used; with one, the
		/// currency step is tick size times contract size but at least 0.01, so 0.25*50 gives 12.5
		/// and 0.0001*10 is raised to 0.01. The minimum-value rule runs after the parameters are
		/// set.
		/// </summary>
		private void SetFactorEditorValue(PriceEditBox editor, BracketPriceType priceType, Contract contract, double value) {
			if(priceType == BracketPriceType.FactorInTicks)
				editor.setParameters(0, 0, 1, value);
			else if(contract == null) {
				if(priceType == BracketPriceType.FactorInCurrency)
					editor.setParameters(2, 0, 0.01, value); // 0.01 - default currency tick size
				else
					editor.setParameters(4, 0, 0.0001, value); // 0.0001 - default futures tick size
			}
			else {
				if(priceType == BracketPriceType.FactorInCurrency)
					editor.setParameters(2, contract.PriceMultiplier, Math.Max(0.01, contract.TickSize*contract.ContractSize), value);
				else
					editor.setParameters(contract, value);
			}
			SetFactorEditorMinValue(editor, contract);
		}

		/// <summary>
		/// Applies only when there is a contract, and only to editors of selectors flagged
		/// MinValueToTickSize.
		/// </summary>
		private void SetFactorEditorMinValue(PriceEditBox editor, Contract contract) {
			if(contract == null || editor == null) return;
			var selectorIndex = Array.FindIndex(_selectors, s => s.PriceEditor == editor);
			if(selectorIndex < 0) return;
			if(!_selectors[selectorIndex].MinValueToTickSize) return;

			editor.SetMinValueToTickSize(contract);
		}

		private double GetTicksFromPoints(double price) {
			return price/(_contract == null ? 1 : _contract.TickSize);
		}

		private double GetPointsFromTicks(double price) {
			return price*(_contract == null ? 1 : _contract.TickSize);
		}

		/// <summary>
		/// Inverse of GetCurrencyFromPoints: it divides by contract size times PerQty, or by 1
		/// without a contract.
		/// </summary>
		private double GetPointsFromCurrency(double price) {
			var multiplier = _contract == null ? 1 : _contract.ContractSize*PerQty;
			return price/multiplier;
		}

		private double GetCurrencyFromPoints(double price) {
			var multiplier = _contract == null ? 1 : _contract.ContractSize*PerQty;
			return price*multiplier;
		}

		/// <summary>
		/// Editing an offset clears the stored exact price, so a later switch to exact-price mode
		/// derives the price from the contract price and the new offset. Editing an exact price
		/// leaves the offset untouched.
		/// </summary>
		public void UpdatePrices(PriceEditBox changedEditor) {
			var index = Array.FindIndex(_selectors, s => s.PriceEditor == changedEditor);

			if(PriceType == BracketPriceType.ExactPrice && Selectors[index].CanSetExactPrice) {
				_prices[index] = changedEditor.Price;
				return;
			}

			switch(PriceType) {
				case BracketPriceType.FactorInCurrency:
					_factors[index] = GetPointsFromCurrency(changedEditor.Price);
					break;
				case BracketPriceType.FactorInTicks:
					_factors[index] = GetPointsFromTicks(changedEditor.Price);
					break;
				default:
					_factors[index] = changedEditor.Price;
					break;
			}
			_prices[index] = 0;
		}

		/// <summary>
		/// Detaches the TextChanged handlers so the editors no longer call into this component.
		/// </summary>
		protected override void Dispose(bool disposing) {
			if(disposing) {
				if (components != null) {
					components.Dispose();
				}
				UnsubscribeSelectors();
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
			this.contextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
			// 
			// contextMenu
			// 
			this.contextMenu.Name = "contextMenu";
		}

		#endregion
	}

	/// <summary>
	/// Per-editor settings: whether exact prices are allowed, the caption label and custom
	/// captions, the buy and limit flags used to derive exact prices from offsets, and whether the
	/// minimum is tied to the tick size.
	/// </summary>
	public class PriceSelector {
		public bool CanSetExactPrice;
		public Label CaptionLabel;
		public string ExactPriceCaption;
		public string FactorCaption;
		public bool IsBuy;
		public bool IsLimit;
		public bool MinValueToTickSize;
		public PriceEditBox PriceEditor;
	}
}
