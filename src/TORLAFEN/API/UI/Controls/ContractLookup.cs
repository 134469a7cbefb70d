/*
 * A Windows Forms user control that lets the user pick a Contract in several ways: typing into an
 * inner SymbolLookupControl, searching in a dialog, picking from an option chain popup, following
 * the hub's selected contract, or dragging and dropping. Most appearance properties pass straight
 * through to the inner control, and the filtering properties read and write the provider's
 * Criteria. The search, option chain, hub and drop paths all assign through SelectedValue, whose
 * setter accepts only null or a contract that passes IsMatch. Subscriptions to the option chain
 * panel and to the hub are tracked in fields so they can be removed when the control is disposed.
 */
using BRIRETO.Filtering.Filters;
using TORLAFEN.API.UI.Panels;
using TORLAFEN.Data;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using TORLAFEN.UI.Classes;

namespace TORLAFEN.API.UI.Controls
{
    public class ContractLookup : UserControl
    {
        /// <summary>
        /// Holds the sequence exactly as it was given to ContractKindFilter; the provider's
        /// criteria receive a separate list copy.
        /// </summary>
        private IEnumerable<ContractKind> _contractKindFilter;
        private bool _SimpleTabStopOrder;
        /// <summary>
        /// When non-null, IsMatch rejects every other contract, the text box becomes read-only and
        /// the search button is disabled.
        /// </summary>
        private Contract _onlyContractAllowed;
        /// <summary>
        /// The option chain popup this lookup is currently listening to, or null. Sibling lookups
        /// read it in btOptionsChain_Click.
        /// </summary>
        private OptionsChainPanel _optionChainPanel;
        /// <summary>
        /// Guards the hub event so the handler is attached at most once and removed only if it was
        /// attached.
        /// </summary>
        private bool _hubContractSubscribed;
        private IContainer components;
        private SymbolLookupControl symbolLookup;
        private Button btSearch;
        private Button btOptionsChain;
        private CheckBox btLinkToQuotes;
        /// <summary>
        /// One static ToolTip is shared by every instance; each instance registers its own inner
        /// symbolLookup, so the text is still per control.
        /// </summary>
        private static readonly ToolTip _toolTip = new ToolTip();

        public delegate Color CustomColorHandler(object sender, Contract contract);

        public ContractLookup()
        {
            InitializeComponent();

            symbolLookup.SelectedObjectChanged += SelectedObjectChanged;
            symbolLookup.TextChanged += ContractComboTextChanged;
            symbolLookup.KeyDown += symbolLookup_KeyDown;
            symbolLookup.AllowDrop = true;

            // Aligns the hub subscription with the checkbox state InitializeComponent left; later
            // toggles go through btLinkToQuotes_CheckedChanged.
            CheckHubContractSubscription();
        }

        /// <summary>
        /// These events re-raise the inner control's notifications with this ContractLookup as the
        /// sender.
        /// </summary>
        public event EventHandler SelectedValueChanged;
        public event KeyEventHandler LookupKeyDown;
        public event EventHandler TextChanged;

        public CustomColorHandler DropDownSymbolColorCallback
        {
            // Wraps the caller's handler so the inner control's callback reports this
            // ContractLookup as sender rather than itself; assigning null removes the callback.
            set { symbolLookup.DropDownSymbolColorCallback = value != null ? new CustomColorHandler<Contract>(contract => value(this, contract)) : null; }
        }

        public override string Text
        {
            get { return symbolLookup.Text; }
            set { symbolLookup.Text = value; }
        }

        [Category("Appearance")]
        [DefaultValue(null)]
        public string ToolTip
        {
            get
            {
                // Reads the tooltip registered for the inner symbolLookup, not for this control.
                return _toolTip.GetToolTip(symbolLookup);
            }
            set
            {
                _toolTip.SetToolTip(symbolLookup, value);
            }
        }

        [Category("Appearance")]
        [DefaultValue(null)]
        public string HintText
        {
            get { return symbolLookup.HintText; }
            set { symbolLookup.HintText = value; }
        }

        [Category("Appearance")]
        public Color HintForeColor
        {
            get { return symbolLookup.HintForeColor; }
            set { symbolLookup.HintForeColor = value; }
        }

        [Category("Appearance")]
        [DefaultValue(null)]
        public Font HintFont
        {
            get { return symbolLookup.HintFont; }
            set { symbolLookup.HintFont = value; }
        }

        [DefaultValue(false)]
        public bool HighlightIncorrectText
        {
            get { return symbolLookup.HighlightIncorrectText; }
            set { symbolLookup.HighlightIncorrectText = value; }
        }

        public Color HighlightedTextForeColor
        {
            get { return symbolLookup.HighlightedTextForeColor; }
            set { symbolLookup.HighlightedTextForeColor = value; }
        }


        /// <summary>
        /// The Windows Forms designer looks for ShouldSerializeX methods to decide whether to
        /// persist property X; the decision is left to the inner control.
        /// </summary>
        public bool ShouldSerializeHintForeColor()
        {
            return symbolLookup.ShouldSerializeHintForeColor();
        }

        public bool ShouldSerializeHighlightedTextForeColor()
        {
            return symbolLookup.ShouldSerializeHighlightedTextForeColor();
        }

        public override Size GetPreferredSize(Size proposedSize)
        {
            // Ignores proposedSize and returns the current size, so layout containers that ask
            // keep the control as it is.
            return new Size(Width, Height);
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Contract SelectedValue
        {
            get { return symbolLookup.SelectedObject; }
            set
            {
                // A non-matching contract is silently ignored and the previous selection stays;
                // null is always accepted and clears the selection.
                if (value == null || IsMatch(value))
                {
                    symbolLookup.SelectedObject = value;
                }
            }
        }

        [DefaultValue(false)]
        public bool ShowLinkToQuotes
        {
            get
            {
                return btLinkToQuotes.Visible;
            }
            set
            {
                btLinkToQuotes.Visible = value;
            }
        }

        [DefaultValue(false)]
        public bool LinkedToQuotes
        {
            get
            {
                return btLinkToQuotes.Checked;
            }
            set
            {
                btLinkToQuotes.Checked = value;
            }
        }

        [Category("Behavior")]
        [DefaultValue(false)]
        public bool SimpleTabStopOrder
        {
            get
            {
                return _SimpleTabStopOrder;
            }
            set
            {
                // Change TabStops for buttons only if value has changed
                if (value != _SimpleTabStopOrder)
                {
                    // When true, the three buttons leave the tab order, so Tab moves only between
                    // the text fields of the form.
                    _SimpleTabStopOrder = value;
                    btSearch.TabStop = !_SimpleTabStopOrder;
                    btOptionsChain.TabStop = !_SimpleTabStopOrder;
                    btLinkToQuotes.TabStop = !_SimpleTabStopOrder;
                }
            }
        }

        [DefaultValue(true)]
        public bool ShowOptionChainButton
        {
            get { return btOptionsChain.Visible; }
            set { btOptionsChain.Visible = value; }
        }

        private ContractLookupProvider Provider
        {
            // The cast assumes the inner control's provider is a ContractLookupProvider; any other
            // provider throws InvalidCastException here.
            get { return (ContractLookupProvider)symbolLookup.Provider; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Obsolete("Use server criteria instead. ('Criteria' property)")]
        public Filter<Contract> Filter
        {
            // Kept only for compatibility: the getter always returns null and the setter discards
            // its value.
            get { return null; }
            set {}
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public IEnumerable<ContractKind> ContractKindFilter
        {
            get { return _contractKindFilter; }
            set
            {
                _contractKindFilter = value;
                // new List throws ArgumentNullException on a null value, after the field has
                // already been set.
                var collection = new List<ContractKind>(value);
                Provider.Criteria.ContractKinds = collection;
                // Example: {Stock} hides the option chain button, {Stock, Option} shows it, and an
                // empty list shows it because no kind is excluded.
                ShowOptionChainButton = collection.Count == 0 || collection.Contains(ContractKind.Option) || collection.Contains(ContractKind.FutureOption);
            }
        }

        [DefaultValue(false)]
        public bool OptionsRequired
        {
            get { return Provider.Criteria.OptionsRequired; }
            set { Provider.Criteria.OptionsRequired = value; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public BaseContract BaseContract
        {
            get { return Provider.Criteria.BaseContract; }
            set
            {
                Provider.Criteria.BaseContract = value;
                if (value != null)
                {
                    // Setting a base contract hides the button, but setting null afterwards does
                    // not show it again.
                    ShowOptionChainButton = false;
                }
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public SymbolLookupCriteria Criteria
        {
            get { return Provider.Criteria; }
            // Replaces the whole criteria object, so values set earlier through
            // ContractKindFilter, OptionsRequired or BaseContract are lost unless the new object
            // carries them.
            set { Provider.Criteria = value; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<Contract> ExcludeContracts
        {
            get { return Provider.ExcludeContracts; }
            set { Provider.ExcludeContracts = value; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Contract OnlyContractAllowed
        {
            get { return _onlyContractAllowed; }
            set
            {
                _onlyContractAllowed = value;
                // Does not change the current selection; it only restricts what IsMatch accepts
                // from now on.
                symbolLookup.ReadOnly = value != null;
                btSearch.Enabled = value == null;
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // Skipped in the designer, so design time never reads entitlements or attaches the
            // cleanup handler.
            if (ControlHelper.IsInRuntimeMode(this))
            {
                // Hide the search button if we only support futures quotes. 
                btSearch.Visible = !(AssetClassConditions.EntitledAssetClasses == AssetClass.Futures);
                Disposed += ContractLookupDisposed;
            }
        }

        public bool IsMatch(Contract contract)
        {
            // Checks run in order: null, criteria, exclusion list, single allowed contract.
            // Example: with OnlyContractAllowed = A, contract B passes the criteria and is not
            // excluded, yet returns false because B != A.
            if (contract != null && Criteria.IsMatch(contract))
            {
                if (ExcludeContracts == null || !ExcludeContracts.Contains(contract))
                {
                    return OnlyContractAllowed == null || OnlyContractAllowed == contract;
                }
            }

            return false;
        }

        private void ContractLookupDisposed(object sender, EventArgs e)
        {
            // The panel and the hub can outlive this control, and their event handlers would
            // otherwise keep referencing it and calling into it.
            UnsubscribeLastOpenedOptionChain();
            UnsubscribeHubContract();
        }

        private void SelectedObjectChanged(object sender, TORLAFEN.UI.EventArgs<Contract> e)
        {
            OnSelectedValueChanged(e.Value);
        }

        protected virtual void OnSelectedValueChanged(Contract newContract)
        {
            // Handlers receive a ContractValueChangedEventArgs typed as EventArgs and must cast it
            // to read the contract.
            if (SelectedValueChanged != null)
                SelectedValueChanged(this, new ContractValueChangedEventArgs { Contract = newContract });
        }

        private void ContractComboTextChanged(object sender, EventArgs e)
        {
            if (TextChanged != null)
                TextChanged(this, e);
        }

        private void btSearch_Click(object sender, EventArgs e)
        {
            // Both buttons do nothing while the client is not fully connected.
            if (TORLAFENClient.Global.CompleteConnected)
            {
                // Opens the dialog seeded with the current text and the same exclusions, criteria
                // and color callback; a null result (nothing chosen) leaves the selection
                // unchanged.
                var result = SymbolLookupForm.LookupSymbol(Text, ExcludeContracts, Criteria, symbolLookup.DropDownSymbolColorCallback);
                if (result != null)
                {
                    SelectedValue = result;
                }
            }
        }

        private void btOptionsChain_Click(object sender, EventArgs e)
        {
            if (TORLAFENClient.Global.CompleteConnected)
            {
                // If an option is selected, its ParentContract becomes the underlying; otherwise
                // the selected contract itself, which may be null. A ParentContract set in
                // Criteria overrides both.
                Contract underlying = symbolLookup.SelectedObject != null && symbolLookup.SelectedObject.ParentContract != null ? symbolLookup.SelectedObject.ParentContract : symbolLookup.SelectedObject;
                Contract parentContract = Criteria.ParentContract ?? underlying;

                // First check before creating an option chain panel
                foreach (ContractLookup lookup in SiblingLookups)
                {
                    if (lookup._optionChainPanel != null && lookup._optionChainPanel.Underlying == parentContract)
                        lookup.UnsubscribeLastOpenedOptionChain();
                }

                // Unsubscribe last panel in sync lookups
                UnsubscribeLastOpenedOptionChain();

                // Create options chain panel and subscribe to it
                SubscribeLastOpenOptionChain(OptionsChainPanel.CreatePopup(parentContract, Criteria));
            }
        }

        private IEnumerable<ContractLookup> SiblingLookups
        {
            get
            {
                // Enumerates lazily and needs Parent to be set; a lookup without a parent throws
                // when the loop starts.
                foreach (Control child in Parent.Controls)
                {
                    if (child is ContractLookup)
                    {
                        yield return (ContractLookup)child;
                    }
                }
            }
        }

        #region Option chain syncronization

        private void SubscribeLastOpenOptionChain(OptionsChainPanel panel)
        {
            _optionChainPanel = panel;
            // From here on, picking an option in the popup sets SelectedValue through
            // SelectedOptionPropertyChanged.
            _optionChainPanel.SelectedOptionChanged += SelectedOptionPropertyChanged;
            _optionChainPanel.ShowStatusChanged += OptionChainPanelShowStatusChanged;
        }

        private void UnsubscribeLastOpenedOptionChain()
        {
            if (_optionChainPanel != null)
            {
                _optionChainPanel.SelectedOptionChanged -= SelectedOptionPropertyChanged;
                _optionChainPanel.ShowStatusChanged -= OptionChainPanelShowStatusChanged;
                // Clearing the field makes repeated calls harmless, which the dispose path and the
                // show status handler rely on.
                _optionChainPanel = null;
            }
        }

        // Use this method to release current option chain hold by this lookup
        public void RemoveOptionChainContext()
        {
            UnsubscribeLastOpenedOptionChain();
        }

        private void OptionChainPanelShowStatusChanged(object sender, EventArgs e)
        {
            // Once the popup is hidden it no longer drives this lookup; a new one must be opened
            // with the button.
            if (!_optionChainPanel.ShowStatus)
            {
                UnsubscribeLastOpenedOptionChain();
            }
        }

        private void SelectedOptionPropertyChanged(Contract value)
        {
            // If the panel still fires after this control is disposed, the subscription is dropped
            // instead of touching disposed controls.
            if (IsDisposed)
            {
                UnsubscribeLastOpenedOptionChain();
                return;
            }

            // Only updates while the hosting form is visible; the value still goes through
            // SelectedValue, so non-matching options are ignored.
            if (value != null && IsVisible)
            {
                SelectedValue = value;
            }
        }
        #endregion

        #region Hub syncronization

        private void HubSelectedContractPropertyChanged(Contract value)
        {
            if (IsDisposed)
            {
                UnsubscribeHubContract();
                return;
            }

            // The hub's selection is followed only while the link checkbox is checked and the form
            // is visible, and only if the contract passes IsMatch.
            if (LinkedToQuotes && value != null && IsVisible)
            {
                SelectedValue = value;
            }
        }


        protected bool IsVisible
        {
            get
            {
                var form = FindForm();
                // FindForm returns null while the control is not placed on a form, which counts as
                // not visible.
                return form != null && form.Visible;
            }
        }

        private void btLinkToQuotes_CheckedChanged(object sender, EventArgs e)
        {
            CheckHubContractSubscription();
        }

        private void CheckHubContractSubscription()
        {
            if (LinkedToQuotes)
            {
                SubscribeHubContract();
            }
            else
            {
                UnsubscribeHubContract();
            }
        }

        private void UnsubscribeHubContract()
        {
            if (_hubContractSubscribed)
            {
                Hub.Instance.SelectedContract.OnPropertyChanged -= HubSelectedContractPropertyChanged;
                _hubContractSubscribed = false;
            }
        }

        private void SubscribeHubContract()
        {
            if (!_hubContractSubscribed)
            {
                Hub.Instance.SelectedContract.OnPropertyChanged += HubSelectedContractPropertyChanged;
                _hubContractSubscribed = true;
            }
        }
        #endregion

        #region Drag&Drop

        private void symbolLookup_DragOver(object sender, DragEventArgs e)
        {
            // GetDragged may return null, and IsMatch(null) is false, so foreign data shows the
            // no-drop cursor.
            e.Effect = IsMatch(GetDragged(e.Data)) ? DragDropEffects.Copy : DragDropEffects.None;
        }

        private void symbolLookup_DragDrop(object sender, DragEventArgs e)
        {
            // A drop happens only after DragOver reported Copy, so the contract reaching here has
            // already passed IsMatch.
            SelectedValue = GetDragged(e.Data);
        }

        private Contract GetDragged(IDataObject data)
        {
            // Expects the same List<Contract> format that symbolLookup_MouseDown sends; only the
            // first item is used.
            var list = data.GetData(typeof(List<Contract>)) as List<Contract>;

            if (list != null && list.Count > 0)
            {
                return list[0];
            }

            return null;
        }

        private void symbolLookup_MouseDown(object sender, MouseEventArgs e)
        {
            // Ctrl plus mouse down starts a drag of the current contract, so it can be dropped
            // onto another ContractLookup.
            if (SelectedValue != null && (ModifierKeys & Keys.Control) == Keys.Control)
            {
                DoDragDrop(new List<Contract> { SelectedValue }, DragDropEffects.Move | DragDropEffects.Copy);
            }
        }

        #endregion

        private void symbolLookup_KeyDown(object sender, KeyEventArgs e)
        {
            if (LookupKeyDown != null)
            {
                LookupKeyDown(this, e);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                // Disposes the designer components container; the child controls are disposed by
                // the base class.
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the three buttons and the inner lookup, applies their localized layout from
        /// resources and wires their events; SuspendLayout and ResumeLayout batch the layout work
        /// until every child has been added.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(ContractLookup));
            btSearch = new Button();
            btOptionsChain = new Button();
            btLinkToQuotes = new CheckBox();
            symbolLookup = new SymbolLookupControl();
            SuspendLayout();

            resources.ApplyResources(btSearch, "btSearch");
            btSearch.MaximumSize = new Size(21, 21);
            btSearch.Name = "btSearch";
            btSearch.Click += btSearch_Click;

            resources.ApplyResources(btOptionsChain, "btOptionsChain");
            btOptionsChain.MaximumSize = new Size(21, 21);
            btOptionsChain.Name = "btOptionsChain";
            btOptionsChain.Click += btOptionsChain_Click;

            resources.ApplyResources(btLinkToQuotes, "btLinkToQuotes");
            btLinkToQuotes.Image = Properties.Resources.infinity_icon;
            btLinkToQuotes.MaximumSize = new Size(24, 21);
            btLinkToQuotes.Name = "btLinkToQuotes";
            btLinkToQuotes.CheckedChanged += btLinkToQuotes_CheckedChanged;

            resources.ApplyResources(symbolLookup, "symbolLookup");
            symbolLookup.Name = "symbolLookup";
            symbolLookup.PopulateOnLostFocus = true;
            symbolLookup.SelectedObject = null;
            symbolLookup.DragDrop += symbolLookup_DragDrop;
            symbolLookup.DragOver += symbolLookup_DragOver;
            symbolLookup.MouseDown += symbolLookup_MouseDown;

            AutoScaleMode = AutoScaleMode.Inherit;
            BackColor = Color.Transparent;
            Controls.Add(symbolLookup);
            Controls.Add(btSearch);
            Controls.Add(btOptionsChain);
            Controls.Add(btLinkToQuotes);
            Name = "ContractLookup";
            resources.ApplyResources(this, "$this");
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
