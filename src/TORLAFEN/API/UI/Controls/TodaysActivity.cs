/*
 * Pairs a contract selector with a price bar view and passes display settings through to the bar
 * view and the selector. When the selected contract changes, the bar's columns are rebuilt for
 * that contract's asset kind. The bar is then refreshed with the contract, and
 * SelectedContractChanged is raised to listeners.
 */
using System.Windows.Forms;
using System;
using System.Drawing;

namespace TORLAFEN.API.UI.Controls
{
    public partial class TodaysActivity : UserControl
    {
        public TodaysActivity()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Shows or hides the whole symbol panel, so the label and the selector change together.
        /// </summary>
        public bool SelectorVisible
        {
            get { return pnSymbol.Visible; }
            set { pnSymbol.Visible = value; }
        }

        public Contract Contract
        {
            get
            {
                return contractSelector.SelectedValue;
            }
            set
            {
                contractSelector.SelectedValue = value;
            }
        }
        
        public bool ShowOptionChainButton
        {
            get { return contractSelector.ShowOptionChainButton; }
            set { contractSelector.ShowOptionChainButton = value; }
        }

        public bool LinkToQuotes
        {
            get { return contractSelector.LinkedToQuotes ; }
            set { contractSelector.LinkedToQuotes = value; }
        }

        public ContractLookup ContractSelector
        {
            get { return contractSelector; }
        }

        public bool WrapPrices
        {
            get { return barView.WrapContents; }
            set { barView.WrapContents = value; }
        }

        public Font HeaderFont
        {
            get { return barView.HeaderFont; }
            set { barView.HeaderFont = value; }
        }

        public Font ValuesFont
        {
            get { return barView.ValuesFont; }
            set { barView.ValuesFont = value; }
        }

        public FlowDirection FlowDirection
        {
            get { return barView.FlowDirection; }
            set { barView.FlowDirection = value; }
        }

        public int SpaceWidth
        {
            get { return barView.SpaceWidth; }
            set { barView.SpaceWidth = value; }
        }

        public string StorageName
        {
            get;
            set;
        }

        private void ContractSelectorSelectedValueChanged(object sender, EventArgs e)
        {
            // With no contract selected the columns stay as they are, but UpdateBar and the event
            // still run.
            if (Contract != null)
            {
                // Passes true for any contract that is not an equity asset, then resets the view
                // after the columns change.
                barView.View.FillColumns(!Contract.IsEquityAsset);
                barView.ResetView();
            }
            UpdateBar();
            OnSelectedContractChanged();
        }

        /// <summary>
        /// Can also be called on its own to refresh the bar for the current selection, which may be
        /// null.
        /// </summary>
        public void UpdateBar()
        {
            barView.Changed(Contract);
        }

        public event EventHandler SelectedContractChanged;

        protected virtual void OnSelectedContractChanged()
        {
            // The event is raised only when at least one handler is attached.
            if (SelectedContractChanged != null)
            {
                SelectedContractChanged(this, EventArgs.Empty);
            }
        }
    }
}
