/*
 * Edits the legs and price factors of a bracket order. Two checkboxes stand for the limit and stop
 * legs, and which is which flips with BuySide. A third box shows both legs as checked, unchecked
 * or mixed, and two price editors are bound to a PriceEditorTypeSelector that holds the limit and
 * stop factors. SetOptions loads a BracketOption into the controls and GetOptions reads one back,
 * while checkbox and selector changes raise Changed. Selectors must be assigned before BuySide is
 * set.
 */
#region Using directives

using System;
using System.Drawing;
using System.Windows.Forms;

#endregion


namespace TORLAFEN.API.UI.Controls
{
	/// <summary>
	/// Summary description for DOMBracketOptions.
	/// </summary>
	public class DOMBracketOptions : System.Windows.Forms.UserControl
	{
		#region Fields

		bool m_BuySide;
		bool m_StopLimit;
		bool m_TrailingStop;
		bool m_VolumeStop;
		/// <summary>
		/// Reentrancy guard shared by CheckEnabled and cbBoth_CheckedChanged. It is true only
		/// inside their try blocks.
		/// </summary>
		bool m_BothChecking;
        /// <summary>
        /// Stays null until SetOptions assigns it, so policy lookups made before then receive null.
        /// </summary>
        API.Contract m_contract;

        #endregion

		private System.ComponentModel.IContainer components;
        private PriceEditBox peUp;
        private System.Windows.Forms.Label lbFactor1;
        private System.Windows.Forms.CheckBox cbUp;
        private System.Windows.Forms.GroupBox gbMain;
        private System.Windows.Forms.CheckBox cbDown;
        private PriceEditBox peDown;
        private System.Windows.Forms.Label lbFactor2;
        private System.Windows.Forms.CheckBox cbBoth;

		#region Events

		/// <summary>
		/// Raised with null event args by both checkbox handlers and whenever the type selector
		/// reports a change.
		/// </summary>
		public event EventHandler Changed;

		void RaiseChanged()
		{
			if (Changed != null)
				Changed(this, null);
		}

		#endregion

		#region Properties

		#region BuySide
		/// <summary>
		/// The leg each checkbox stands for depends on the side. GetOptions and SetOptions read the
		/// leg from Tag, not from the checkbox's position.
		/// </summary>
		public bool BuySide
		{
			get
			{
				return m_BuySide;
			}
			set
			{
				m_BuySide = value;

				if (m_BuySide)
				{
                    cbBoth.Text = TORLAFEN.UI.Resources.Localize("Buy Bracket");

                    cbUp.Text = TORLAFEN.UI.Resources.Localize("Sell Limit");
					cbUp.Tag = BracketLegs.Limit;

                    cbDown.Text = TORLAFEN.UI.Resources.Localize("Sell Stop");
					cbDown.Tag = BracketLegs.Stop;

                    // Selector 0 always holds the limit factor and selector 1 the stop factor, so
                    // the editors are swapped to follow their legs.
                    _typeSelector.Selectors[0].PriceEditor = peUp;
                    _typeSelector.Selectors[1].PriceEditor = peDown;
				}
				else
				{
                    cbBoth.Text = TORLAFEN.UI.Resources.Localize("Sell Bracket");

                    cbUp.Text = TORLAFEN.UI.Resources.Localize("Buy Stop");
                    cbUp.Tag = BracketLegs.Stop;

                    cbDown.Text = TORLAFEN.UI.Resources.Localize("Buy Limit");
                    cbDown.Tag = BracketLegs.Limit;

                    _typeSelector.Selectors[0].PriceEditor = peDown;
                    _typeSelector.Selectors[1].PriceEditor = peUp;
				}

                // These follow the selector index, not the side: the limit factor's minimum is not
                // tied to tick size, while the stop factor's is.
                _typeSelector.Selectors[0].MinValueToTickSize = false;
                _typeSelector.Selectors[1].MinValueToTickSize = true;

                // This reapplies the price type to the newly attached editors. In the constructor
                // m_contract is still null here.
                SetPriceTypeOption(_typeSelector.PriceType);


                // Both selectors always share the control's side.
                _typeSelector.Selectors[0].IsBuy = _typeSelector.Selectors[1].IsBuy = BuySide;

				
			}
		}
        #endregion

		#endregion
        PriceEditorTypeSelector _typeSelector;
        public DOMBracketOptions()
		{
            components = new System.ComponentModel.Container();
			InitializeComponent();

            // Entry 0 is the limit selector and entry 1 the stop selector, an order that
            // GetOptions, SetOptions and the BuySide setter all index by.
            _typeSelector.Selectors = new PriceSelector[] { 
                new PriceSelector() {
                    CaptionLabel = lbFactor1,
                    IsLimit = true,
                    PriceEditor = peUp,
                    CanSetExactPrice = true},
                new PriceSelector()
                {
                    CaptionLabel = lbFactor2,
                    IsLimit = false,
                    PriceEditor = peDown,
                    CanSetExactPrice = true}};

            _typeSelector.FillContextMenu(null);
            _typeSelector.SetContextMenuHolders(gbMain, lbFactor1, lbFactor2);
            // Changes from the selector's context menu are forwarded as this control's Changed.
            _typeSelector.Changed += (s, e) => RaiseChanged();
			// This must run after Selectors is assigned, because the setter indexes both entries.
			BuySide = true;
		}

		#region Public methods

        public void SetOptions(API.Contract contract, BracketOption opts)
        {
            // The contract is stored first, because checking the boxes below runs
            // cbUp_CheckedChanged, which reads the policy for m_contract.
            m_contract = contract;
            SetPriceTypeOption(opts.PriceType);
            // Index 0 is the limit factor and index 1 the stop factor, matching the order of
            // Selectors.
            _typeSelector[0] = opts.LimitFactor;
            _typeSelector[1] = opts.StopFactor;
            // When the policy is not OCO, requesting both legs leaves only cbDown checked.
            cbUp.Checked = (opts.Legs & (BracketLegs)cbUp.Tag) > 0;
            cbDown.Checked = (opts.Legs & (BracketLegs)cbDown.Tag) > 0;

            // Setting Checked to its current value raises no event, so this call keeps the editors
            // and cbBoth in sync even when neither box changed.
            CheckEnabled();
        }

        public BracketOption GetOptions()
        {
            // Because the mask is built from Tags, the result does not depend on side. On the sell
            // side, only cbUp checked gives Legs = Stop.
            return new BracketOption()
            {
                Legs =
                    (cbUp.Checked ? (BracketLegs)cbUp.Tag : BracketLegs.None) |
                    (cbDown.Checked ? (BracketLegs)cbDown.Tag : BracketLegs.None),
                LimitFactor = _typeSelector[0],
                StopFactor = _typeSelector[1],
                PriceType = _typeSelector.PriceType
            };
        }

        private void SetPriceTypeOption(BracketPriceType priceType)
        {
            _typeSelector.SetOptions(m_contract, priceType);
        }

        public void UpdateLabels(bool StopLimit, bool TrailingStop, bool VolumeStop)
        {
            m_StopLimit = StopLimit;
            m_TrailingStop = TrailingStop;
            // A volume stop is dropped whenever the stop is trailing.
            m_VolumeStop = VolumeStop && !TrailingStop;

            UpdateLabels();
        }

		private void UpdateLabels()
		{
			// For a trailing stop-limit this joins the localized "Trail." and "StpLmt". A plain
			// stop gives just the localized "Stop".
			string orderType = (m_TrailingStop ? TORLAFEN.UI.Resources.Localize("Trail.") : "") + 
                                TORLAFEN.UI.Resources.Localize(m_StopLimit ? "StpLmt" : "Stop");

			// Only the stop leg's text is rebuilt. Which checkbox that is depends on the side.
			if (m_BuySide)
                cbDown.Text = TORLAFEN.UI.Resources.Localize("Sell") + " " + orderType;
            else
                cbUp.Text = TORLAFEN.UI.Resources.Localize("Buy") + " " + orderType;
		}
		#endregion

		#region Event handlers

        /// <summary>
        /// Handles both cbUp and cbDown. Clearing the other box re-enters this handler for that
        /// box, so Changed can be raised twice for one click.
        /// </summary>
        private void cbUp_CheckedChanged(object sender, System.EventArgs e)
        {
            // Without OCO only one leg may be active, so checking one clears the other.
            if (!AssetClassConditions.GetPolicy(m_contract).OCO)
            {
                if (sender is CheckBox && ((CheckBox)sender).Checked)
                {
                    if ((CheckBox)sender == cbUp)
                        cbDown.Checked = false;
                    else
                        cbUp.Checked = false;
                }
            }
			RaiseChanged();
			UpdateLabels();
			CheckEnabled();
		}

		void CheckEnabled()
		{
			// An editor is enabled only while its leg is checked.
			peUp.Enabled = cbUp.Checked;
			peDown.Enabled = cbDown.Checked;

			// The guard keeps setting cbBoth.CheckState from running cbBoth_CheckedChanged, which
			// would copy the state back onto both legs.
			if (!m_BothChecking)
			{
				m_BothChecking = true;

				try
				{
					// For example, with only cbUp checked the box shows Indeterminate.
					if (cbUp.Checked && cbDown.Checked)
						cbBoth.CheckState = CheckState.Checked;
					else if (!cbUp.Checked && !cbDown.Checked)
						cbBoth.CheckState = CheckState.Unchecked;
					else
						cbBoth.CheckState = CheckState.Indeterminate;
				}
				finally { m_BothChecking = false; }
			}
		}

		private void cbBoth_CheckedChanged(object sender, System.EventArgs e)
		{
			// This returns when the change came from CheckEnabled. While the legs are copied
			// below, the guard also suppresses their own cbBoth update. CheckEnabled at the end
			// resyncs it.
			if (m_BothChecking)
				return;

			m_BothChecking = true;

			try
			{
				// Checked is true for both the Checked and Indeterminate states. The leg handlers
				// still run here, so under a non-OCO policy the second assignment wins and only
				// cbDown stays checked.
				cbUp.Checked = cbBoth.Checked;
				cbDown.Checked = cbBoth.Checked;
			}
			finally {m_BothChecking = false;}

			RaiseChanged();
			
			UpdateLabels();

			CheckEnabled();
		}
		#endregion

        /// <summary>
        /// Reapplies only the price type with the stored contract. Legs and factors are left as
        /// they are.
        /// </summary>
        internal void ChangePriceType(BracketPriceType newBracketPriceType)
        {
            SetPriceTypeOption(newBracketPriceType);
        }
        
        #region Component Designer generated code

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The container holds _typeSelector, which InitializeComponent creates with it, so the
            // selector is released here too.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Both leg checkboxes are wired to cbUp_CheckedChanged. cbBoth starts Indeterminate, and
        /// both editors accept values from 0 to 1000000000.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DOMBracketOptions));
            this.lbFactor1 = new System.Windows.Forms.Label();
            this.cbUp = new System.Windows.Forms.CheckBox();
            this.gbMain = new System.Windows.Forms.GroupBox();
            this.cbBoth = new System.Windows.Forms.CheckBox();
            this.cbDown = new System.Windows.Forms.CheckBox();
            this.peDown = new TORLAFEN.API.UI.Controls.PriceEditBox();
            this.lbFactor2 = new System.Windows.Forms.Label();
            this.peUp = new TORLAFEN.API.UI.Controls.PriceEditBox();
            this._typeSelector = new TORLAFEN.API.UI.PriceEditorTypeSelector(this.components);
            this.gbMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // lbFactor1
            // 
            resources.ApplyResources(this.lbFactor1, "lbFactor1");
            this.lbFactor1.Name = "lbFactor1";
            // 
            // cbUp
            // 
            resources.ApplyResources(this.cbUp, "cbUp");
            this.cbUp.Name = "cbUp";
            this.cbUp.UseVisualStyleBackColor = true;
            this.cbUp.CheckedChanged += new System.EventHandler(this.cbUp_CheckedChanged);
            // 
            // gbMain
            // 
            this.gbMain.Controls.Add(this.cbBoth);
            this.gbMain.Controls.Add(this.cbDown);
            this.gbMain.Controls.Add(this.peDown);
            this.gbMain.Controls.Add(this.lbFactor2);
            this.gbMain.Controls.Add(this.cbUp);
            this.gbMain.Controls.Add(this.peUp);
            this.gbMain.Controls.Add(this.lbFactor1);
            resources.ApplyResources(this.gbMain, "gbMain");
            this.gbMain.Name = "gbMain";
            this.gbMain.TabStop = false;
            // 
            // cbBoth
            // 
            resources.ApplyResources(this.cbBoth, "cbBoth");
            this.cbBoth.Checked = true;
            this.cbBoth.CheckState = System.Windows.Forms.CheckState.Indeterminate;
            this.cbBoth.Name = "cbBoth";
            this.cbBoth.UseVisualStyleBackColor = true;
            this.cbBoth.CheckedChanged += new System.EventHandler(this.cbBoth_CheckedChanged);
            // 
            // cbDown
            // 
            resources.ApplyResources(this.cbDown, "cbDown");
            this.cbDown.Name = "cbDown";
            this.cbDown.UseVisualStyleBackColor = true;
            this.cbDown.CheckedChanged += new System.EventHandler(this.cbUp_CheckedChanged);
            // 
            // peDown
            // 
            resources.ApplyResources(this.peDown, "peDown");
            this.peDown.ForeColor = System.Drawing.SystemColors.WindowText;
            this.peDown.MaxValue = 1000000000;
            this.peDown.MinValue = 0;
            this.peDown.Name = "peDown";
            this.peDown.Price = 0;
            // 
            // lbFactor2
            // 
            resources.ApplyResources(this.lbFactor2, "lbFactor2");
            this.lbFactor2.Name = "lbFactor2";
            // 
            // peUp
            // 
            resources.ApplyResources(this.peUp, "peUp");
            this.peUp.ForeColor = System.Drawing.SystemColors.WindowText;
            this.peUp.MaxValue = 1000000000;
            this.peUp.MinValue = 0;
            this.peUp.Name = "peUp";
            this.peUp.Price = 0;
            // 
            // _typeSelector
            // 
            this._typeSelector.SkipUpdatingFactorEditors = false;
            // 
            // DOMBracketOptions
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gbMain);
            this.Name = "DOMBracketOptions";
            this.gbMain.ResumeLayout(false);
            this.gbMain.PerformLayout();
            this.ResumeLayout(false);

		}
        #endregion

    }
}
