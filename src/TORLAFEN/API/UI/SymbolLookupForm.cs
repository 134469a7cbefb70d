/*
 * A modal contract picker: the static LookupSymbol/LookupSymbols helpers create the form, apply
 * caller constraints with SetCriteria, restore the filter choices saved under a key derived from
 * those constraints, and show the dialog. Each change to a filter combo, the kind filter or the Go
 * button funnels into FilterChanded, which rebuilds the criteria from the controls and hands them
 * to the lookup provider. The provider's callback fills the result list, and selecting a row fills
 * the property grid, the legs list and the favorite controls. The shared _internalChanging flag
 * mutes these handlers while the code itself sets control values. On OK the filter choices are
 * stored again and the selected contracts are returned.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using TORLAFEN.API.Bases;
using TORLAFEN.API.UI;
using TORLAFEN.Data;
using TORLAFEN.UI;
using TORLAFEN.UI.Actions;
using TORLAFEN.UI.View;
using Action=TORLAFEN.UI.Actions.Action;

namespace TORLAFEN.API.UI
{
	public partial class SymbolLookupForm : DialogBase
	{
		/// <summary>
		/// Runs the list's server lookups; its callback, set in the constructor, is
		/// SymbolLookupReceived.
		/// </summary>
		readonly ContractLookupProvider _provider = new ContractLookupProvider(1024);
		/// <summary>
		/// A clone of the caller's constraints; GetCriteria overwrites its fields on every call, so
		/// the caller's own object is left untouched.
		/// </summary>
		private SymbolLookupCriteria _SymbolLookupCriteria;
		/// <summary>
		/// While true, FilterChanded and the favorite/quantity handlers do nothing, so values set
		/// by code fire no requests and no favorites writes.
		/// </summary>
		private bool _internalChanging = false;

		/// <summary>
		/// Shows and enables the lock-type filter (see InitAdminOptions); when false, GetCriteria
		/// always sends LockingType Off.
		/// </summary>
		public static bool IsAdmin;
		/// <summary>
		/// True only while btGo_Click runs; it lets GetCriteria turn an empty search into "*".
		/// </summary>
		private bool _userClick;
		/// <summary>
		/// Set only when the caller allows exactly one kind; it then overrides whatever the kind
		/// filter control reports.
		/// </summary>
		List<ContractKind> _onlyContractKinds;

		/// <summary>
		/// The filter choices persisted per storage key; null fields mean "All" when restored.
		/// </summary>
		[XmlSerializable] public class LookupSettings
		{
			public List<ContractKind> ContractKinds;
			public string Exchange;
			public ContractType? Session;
			public string Group;
			public CompoundType? CompoundType;
			public SymbolLookupCriteriaLockingType LockType { get; set; }
		}

		public SymbolLookupForm()
		{
			InitializeComponent();
			lbServerFilterDesc.Text = string.Empty;

			edSearchText.SelectedObjectChanged += SearchTextSelectedObjectChanged;
			_provider.SetLookupCallback(SymbolLookupReceived);

			PrepareAdditionalFilters();

			actionList.RegisterShortcutsInfoProvider(lvContracts);

		}

		protected override void OnLoad(System.EventArgs e)
		{
			base.OnLoad(e);
			LoadDialogState();
			// Pulls the extra filters 5 pixels up over the bottom of the kind filter.
			pnAdditionalFilters.Top = contractKindFilters.Height - 5;
			InitAdminOptions();
		}

		protected override void OnClosed(System.EventArgs e)
		{
			// Keeps any control changes made during teardown from starting a new request or
			// writing favorites.
			_internalChanging = true;
			_provider.StopRequireLookup();
			SaveDialogState();
			base.OnClosed(e);
		}

		private void LoadDialogState()
		{
			SymbolLookupFormConfig config = UIGlobal.Storage.Get<SymbolLookupFormConfig>();

			// A zero legs height means nothing has been saved yet, so columns and layout keep
			// their designer values.
			if (config.LegsViewHeight == 0)
			{
				return;
			}
			if (config.ColumnStates.Count > 0)
			{
				lvContracts.ColumnStates.Clear();
				lvContracts.ColumnStates.AddRange(config.ColumnStates);
			}
			lvContracts.ResetView();

			splitContainer.SplitterDistance = config.SplitterDistance;
			pnLegs.Height = config.LegsViewHeight;
		}

		private void SaveDialogState()
		{
			SymbolLookupFormConfig config = UIGlobal.Storage.Get<SymbolLookupFormConfig>();

			config.ColumnStates.Clear();
			config.ColumnStates.AddRange(lvContracts.ColumnStates);

			config.SplitterDistance = splitContainer.SplitterDistance;
			config.LegsViewHeight = pnLegs.Height;
		}

		private void SearchTextSelectedObjectChanged(object sender, EventArgs<Contract> e)
		{
			// Fires only for a final pick: while the drop-down is open, moving through it must not
			// start searches.
			if (!edSearchText.IsDroppedDown && edSearchText.SelectedObject != null)
			{
				// Going through the button marks a user click, so an empty text still searches
				// with "*".
				btGo.PerformClick();
			}
		}

		private void edSearchText_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Return)
			{
				btGo.PerformClick();
			}
		}

		private void PrepareAdditionalFilters()
		{
			// Filling the combos would otherwise raise SelectedIndexChanged and start requests
			// before the form is ready.
			_internalChanging = true;

			// Index 0 of the first four combos is always "All"; GetCriteria and SetValueOrDefault
			// rely on that position.
			cbExchangeFilter.Items.Add("All");
			foreach (Exchange exchange in TORLAFENClient.Global.Exchanges)
			{
				cbExchangeFilter.Items.Add(exchange.Name);
			}

			cbSessionFilter.Items.Add("All");
			cbSessionFilter.Items.Add(ContractType.Rth);
			cbSessionFilter.Items.Add(ContractType.Eth);

			cbContractGroup.Items.Add("All");
			foreach (ContractGroup group in TORLAFENClient.Global.ContractGroups)
			{
				cbContractGroup.Items.Add(group);
			}

			cbCompoundType.Items.Add("All");
			cbCompoundType.Format += CamelCasingFormater;
			foreach (CompoundType type in GetAvailableCompoundTypes())
			{
				cbCompoundType.Items.Add(type);
			}
			// Sorting happens after all items are added, so "All" may not stay at index 0 in this
			// combo.
			cbCompoundType.Sorted = true;

			cbLockType.DataSource = Enum<SymbolLookupCriteriaLockingType>.GetValues();

			_internalChanging = false;
		}

		private static void CamelCasingFormater(object sender, ListControlConvertEventArgs e)
		{
			if (e.ListItem.GetType().IsEnum)
				e.Value = e.ListItem.ToString().ExpandCamelCasing();
		}

		/// <summary>
		/// Collects each distinct compound type used by futures-style base contracts, so the combo
		/// offers only types that can match.
		/// </summary>
		private static List<CompoundType> GetAvailableCompoundTypes()
		{
			Set<CompoundType> types = new Set<CompoundType>();

			foreach (BaseContract baseContract in TORLAFENClient.Global.BaseContracts)
			{
				if (IsFuturesCompound(baseContract.ContractKind) && !types.Contains(baseContract.CompoundType))
				{
					types.Add(baseContract.CompoundType);
				}
			}

			return new List<CompoundType>(types);
		}

		static bool IsFuturesCompound(ContractKind kind)
		{
			return kind == ContractKind.FutureSpread
						 || kind == ContractKind.FutureStrategy
						 || kind == ContractKind.FutureStrip;
		}

		public static Contract LookupSymbol()
		{
			return LookupSymbol(string.Empty, null, null);
		}

		public static Contract[] LookupSymbols()
		{
			return LookupSymbols(string.Empty, null, null, true);
		}

		public static Contract LookupSymbol(string symbol, List<Contract> excludeContracts, SymbolLookupCriteria serverCriteria)
		{
			return LookupSymbol(symbol, excludeContracts, serverCriteria, null);
		}

		public static Contract LookupSymbol(string symbol, List<Contract> excludeContracts, SymbolLookupCriteria serverCriteria, CustomColorHandler<Contract> customColorHandler)
		{
			Contract[] contracts = LookupSymbols(symbol, excludeContracts, serverCriteria, false, customColorHandler);
			if (contracts.Length == 0)
				return null;
			else
				return contracts[0];
		}

		static Contract[] LookupSymbols(string symbol, List<Contract> excludeContracts, SymbolLookupCriteria criteriaConstraints, bool allowMultiselect)
		{
			return LookupSymbols(symbol, excludeContracts, criteriaConstraints, allowMultiselect, null);
		}

		/// <summary>
		/// SetCriteria must run before RestoreSettings, because RestoreSettings ends with
		/// FilterChanded, which reads the kind restriction and the cloned criteria set by
		/// SetCriteria.
		/// </summary>
		static Contract[] LookupSymbols(string symbol, List<Contract> excludeContracts, SymbolLookupCriteria criteriaConstraints, bool allowMultiselect, CustomColorHandler<Contract> customColorCallback)
		{
			using (SymbolLookupForm form = new SymbolLookupForm())
			{
				string storageKey = GenerateStorageKey(criteriaConstraints);
				form.SetCriteria(symbol, criteriaConstraints, excludeContracts);
				form.RestoreSettings(storageKey);
				form.lvContracts.MultiSelect = allowMultiselect;

				if (customColorCallback != null)
				{
					var colorer = new CustomColorColorer<Contract>(customColorCallback);
					form.lvContracts.ColumnView.DefaultColumn.Style.Colorer = colorer;
					form.edSearchText.DropDownSymbolColorCallback = customColorCallback;
				}
				if (form.ShowDialog() == DialogResult.OK)
				{
					form.StoreSettings(storageKey);
					// Returns every selected row; with multiselect off this is at most one
					// contract.
					return new List<Contract>(form.lvContracts.SelectedObjects).ToArray();
				}
				else
				{
					// Cancel gives an empty array and leaves the stored settings unchanged.
					return new Contract[0];
				}
			}
		}

		static string GenerateStorageKey(SymbolLookupCriteria criteriaConstraints)
		{
			// No constraint, or one that lists every ContractKind, gives a null key shared by all
			// unrestricted lookups.
			if (criteriaConstraints == null || criteriaConstraints.ContractKinds == null
					|| new List<ContractKind>(criteriaConstraints.ContractKinds.Distinct()).Count == Enum<ContractKind>.GetValues().Length)
				return null;

			// Sorting makes the key independent of order: the same two kinds passed in either
			// order join to the same "A-B" string.
			var kinds = new List<ContractKind>(criteriaConstraints.ContractKinds);
			kinds.Sort();
			return string.Join("-", kinds.ConvertAll(k=>k.ToString()).ToArray());
		}

		void InitAdminOptions()
		{
			lbLockType.Visible = cbLockType.Visible = cbLockType.Enabled = IsAdmin;
			// The minimum height reserves room for the filters and the description label, plus the
			// lock combo's height and 2 pixels when admin options show, plus a 14-pixel margin.
			MinimumSize = new Size(MinimumSize.Width, contractKindFilters.Bottom + pnAdditionalFilters.Height + lbServerFilterDesc.Height + (cbLockType.Enabled ? (cbLockType.Height + 2) : 0) + 14);	
		} 

		void SetCriteria(string symbol, SymbolLookupCriteria criteria, List<Contract> excludeContracts)
		{
			edSearchText.Text = symbol;
			if (criteria == null)
			{
				lbServerFilterDesc.Text = string.Empty;
				return;
			}

			// A caller with no criteria leaves _SymbolLookupCriteria null, and GetCriteria then
			// starts from a fresh object each time.
			_SymbolLookupCriteria = criteria.Clone();
			if (criteria.ContractKinds != null && criteria.ContractKinds.Count > 0)
			{
				// With one kind the selection is fixed; with several, the kind filter only limits
				// which kinds can be picked.
				_onlyContractKinds = criteria.ContractKinds.Count == 1 ? criteria.ContractKinds : null;
				contractKindFilters.SetEnabledContractKinds(criteria.ContractKinds);
			}

			if (criteria.OptionType != SymbolLookupCriteriaOptionType.NotSpecified)
			{
				lbServerFilterDesc.Text += Resources.Localize("OptionType: {0}; ", criteria.OptionType);
			}
			if (criteria.ParentContract != null)
			{
				lbServerFilterDesc.Text += Resources.Localize("Underlying: {0}; ", criteria.ParentContract.Symbol);
			}
			if (criteria.OptionsRequired)
			{
				lbServerFilterDesc.Text += Resources.Localize("Only options; ");
			}

			// Both the list provider and the search box's drop-down provider get the same
			// exclusion list.
			_provider.ExcludeContracts = ((ContractLookupProvider)edSearchText.Provider).ExcludeContracts = excludeContracts;

			if (excludeContracts != null && excludeContracts.Count > 0)
			{
				lbServerFilterDesc.Text += Resources.Localize("Exclude contracts: {0}", string.Join(",", excludeContracts.ConvertAll(c => c.Symbol).ToArray()));
			}
			// The prefix is added once, and only when at least one part was appended.
			if (lbServerFilterDesc.Text.Length > 0)
			{
				lbServerFilterDesc.Text = Resources.Localize("Additional filters: {0}", lbServerFilterDesc.Text);
			}
		}

		SymbolLookupCriteria GetCriteria()
		{
			SymbolLookupCriteria criteria = _SymbolLookupCriteria ?? new SymbolLookupCriteria();
			// The text is trimmed and upper-cased, so " es " is sent as "ES".
			criteria.SearchText = edSearchText.Text.Trim().ToUpper();
			if (criteria.SearchText == "" && _userClick)
				criteria.SearchText = "*"; // whenever user clicks the buttom with empty search: remove the empty search restriction from the filter.

			criteria.ContractKinds = new List<ContractKind>(_onlyContractKinds ?? contractKindFilters.GetSelectedContractKinds(true));

			// An empty kind list means no kind restriction, and then every combo stays enabled.
			bool multipleContractKinds = (criteria.ContractKinds == null || criteria.ContractKinds.Count == 0);

			// Enabling happens here as a side effect, so the combos follow the kind selection each
			// time the criteria are rebuilt.
			cbCompoundType.Enabled = multipleContractKinds || criteria.ContractKinds.Exists(IsFuturesCompound);
			cbSessionFilter.Enabled = multipleContractKinds || criteria.ContractKinds.Exists(IsOfPolicy(AssetPolicyType.Futures));
			cbContractGroup.Enabled = cbExchangeFilter.Enabled = multipleContractKinds || !(criteria.ContractKinds.Count == 1 && criteria.ContractKinds[0] == ContractKind.Forex);

			criteria.Exchange = cbExchangeFilter.Enabled ? TORLAFENClient.Global.Exchanges[cbExchangeFilter.Text] : null;
			// Index 0 is "All"; the value -1 means no session restriction, and StoreSettings maps
			// it back to null.
			criteria.ContractType = cbSessionFilter.Enabled && cbSessionFilter.SelectedIndex > 0 ? (ContractType)cbSessionFilter.SelectedItem : (ContractType)(-1);
			criteria.ContractGroup = cbContractGroup.Enabled ? cbContractGroup.SelectedItem as ContractGroup : null;
			criteria.CompoundType = cbCompoundType.Enabled && cbCompoundType.SelectedIndex > 0? (CompoundType)cbCompoundType.SelectedItem : (CompoundType)(-1);
			criteria.LockingType = cbLockType.Enabled ? (SymbolLookupCriteriaLockingType)cbLockType.SelectedItem : SymbolLookupCriteriaLockingType.Off;
			return criteria;
		}

		void StoreSettings(string key)
		{
			// GetCriteria also applies the enable rules, so disabled filters are stored as null,
			// while the lock type is read from the combo directly.
			SymbolLookupCriteria criteria = GetCriteria();

			var settings = new LookupSettings
			{
				ContractKinds = new List<ContractKind>(contractKindFilters.GetSelectedContractKinds(false)),
				CompoundType = (criteria.CompoundType != (CompoundType)(-1)) ? (CompoundType?)criteria.CompoundType : null,
				Exchange = criteria.Exchange == null ? null : criteria.Exchange.Name,
				Group = (criteria.ContractGroup == null ? null : criteria.ContractGroup.Name),
				Session = (int)criteria.ContractType != -1 ? (ContractType?)criteria.ContractType : null,
				LockType = (SymbolLookupCriteriaLockingType) cbLockType.SelectedItem,
			};

			UIGlobal.Storage.Set(key, settings);
		}


		void RestoreSettings(string key)
		{
			LookupSettings lookupSettings = UIGlobal.Storage.Get<LookupSettings>(key);

			// This blocks the five combo events below; the single FilterChanded call afterwards
			// then issues just one request.
			_internalChanging = true;

			contractKindFilters.SetSelectedContractKinds(lookupSettings.ContractKinds);
			SetValueOrDefault(cbExchangeFilter, lookupSettings.Exchange);
			SetValueOrDefault(cbSessionFilter, lookupSettings.Session);
			SetValueOrDefault(cbContractGroup, TORLAFENClient.Global.ContractGroups[lookupSettings.Group ?? ""]);
			SetValueOrDefault(cbCompoundType, lookupSettings.CompoundType);
			SetValueOrDefault(cbLockType, lookupSettings.LockType);

			_internalChanging = false;
			FilterChanded();
		}

		private void SetValueOrDefault(ComboBox cb, object value)
		{
			// A null value selects index 0, which is "All" in the first four combos.
			if (value == null)
				cb.SelectedIndex = 0;
			else
				cb.SelectedItem = value;
		}

		Contract SelectedContract
		{
			get
			{
				// Returns the first selected contract; callers check it against null to mean
				// "nothing selected".
				IEnumerator<Contract> e = lvContracts.SelectedObjects.GetEnumerator();
				e.MoveNext();
				return e.Current;
			}
		}

		private void SymbolLookupReceived(IEnumerable<Contract> contracts)
		{
			lvContracts.BeginUpdate();
			try
			{
				// Replacing the list inside BeginUpdate/EndUpdate redraws it only once.
				lvContracts.List.Clear();
				lvContracts.List.Load(contracts);
			}
			finally
			{
				lvContracts.EndUpdate();
			}
			if (lvContracts.List.Count > 0)
			{
				// Selecting and focusing the first row lets Enter (listView_KeyDown) confirm it at
				// once.
				lvContracts.SelectedIndices.Add(0);
				lvContracts.Focus();
			}

		}



		private void btGo_Click(object sender, System.EventArgs e)
		{
			_userClick = true;
			try
			{
				FilterChanded();
			}
			finally
			{
				_userClick = false;
			}
		}

		void edSearchText_TextChanged(object sender, System.EventArgs e)
		{
			// Typing cancels any running lookup; a new one starts only on Go, Enter or a completed
			// drop-down pick.
			_provider.StopRequireLookup();
		}

		void VisualizeContractProperties()
		{
			// The legs panel is hidden first and shown again only for compound contracts.
			pnLegs.Visible = false;
			if (SelectedContract == null)
			{
				return;
			}
			if (SelectedContract.IsCompound)
			{
				pnLegs.Visible = true;
				lvLegs.List.Clear();
				lvLegs.List.AddRange(SelectedContract.Legs);
			}

			contractProperties.SelectedObject = BrowsableContractFactory.CreateBrowsableContract(SelectedContract);
		}

		private void listView_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			VisualizeContractProperties();

			if (SelectedContract != null)
			{
				// Filling the checkbox and quantity here would otherwise fire their handlers and
				// write the same values back to Favorites.
				_internalChanging = true;
				chbFavorites.Checked = Global.GlobalConfig.Favorites.IsFavorite(SelectedContract.Symbol);
				edDefaultQty.Value = Global.GlobalConfig.Favorites.GetDefaultQty(SelectedContract.Symbol, 0);
				_internalChanging = false;
			}
		}

		private void listView_MouseDoubleClick(object sender, MouseEventArgs e)
		{
			if (SelectedContract != null)
			{
				OkClose();
			}
		}

		private void contractKindFilters_ContractKindSelectionChanged(object sender, System.EventArgs e)
		{
			FilterChanded();
		}

		void FilterChanded()
		{
			if (_internalChanging)
				return;

			SymbolLookupCriteria criteria = GetCriteria();
			((ContractLookupProvider)edSearchText.Provider).Criteria = criteria;

			// The list is cleared even when no request follows, so old results never sit beside
			// changed filters.
			lvContracts.List.Clear();

			// Example: with an empty text a combo change sends nothing, while a Go click sends
			// "*".
			if (ValidateCriteria(criteria) && !IsDisposed)
				_provider.DoRequest(criteria);
		}

		static Predicate<ContractKind> IsOfPolicy(AssetPolicyType policyType)
		{
			return delegate(ContractKind kind) { return AssetClassConditions.GetPolicy(kind).Type == policyType; };
		}

		bool ValidateCriteria(SymbolLookupCriteria criteria)
		{
			return criteria.SearchText != null && criteria.SearchText.Trim().Length > 0;
		}

		private void btDetails_Click(object sender, System.EventArgs e)
		{
			// Toggles the details pane; the button caption points in the direction of the next
			// toggle.
			splitContainer.Panel2Collapsed = !splitContainer.Panel2Collapsed;
			btDetails.Text = Resources.Localize(splitContainer.Panel2Collapsed ? "Details >>" : "<< Details");
		}

		private void listView_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Return && SelectedContract != null)
			{
				OkClose();
			}
		}

		private void OkClose()
		{
			DialogResult = DialogResult.OK;
			Close();
		}


		private void actionList_Update(object sender, System.EventArgs e)
		{
			// Favorite and quantity controls are enabled only while a row is selected.
			chbFavorites.Enabled = edDefaultQty.Enabled = lbDefQty.Enabled = SelectedContract != null;
		}

		void edDefaultQty_ValueChanged(object sender, System.EventArgs e)
		{
			if (!_internalChanging && SelectedContract != null)
			{
				// The control's maximum is int.MaxValue, so the cast to int cannot overflow.
				Global.GlobalConfig.Favorites.SetDefaultQty(SelectedContract.Symbol, (int)edDefaultQty.Value);
			}
		}

		void chbFavorites_CheckedChanged(object sender, System.EventArgs e)
		{
			if (!_internalChanging && SelectedContract != null)
			{
				Global.GlobalConfig.Favorites.SetFavorite(SelectedContract.Symbol, chbFavorites.Checked);
			}
		}

		void AdditionalFilterCombo_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			FilterChanded();
		}

		private void actColumnSetup_Click(object sender, System.EventArgs e)
		{
			bool allowSave;
			((IColumnSetupSupport)lvContracts).Execute("Contract Selector", false, out allowSave);
		}

		private void actSelectAll_Click(object sender, System.EventArgs e)
		{
			// Adds every row index to the selection, one at a time.
			for (int i = 0; i < lvContracts.List.Count; i++)
				lvContracts.SelectedIndices.Add(i);
		}
	}
}
