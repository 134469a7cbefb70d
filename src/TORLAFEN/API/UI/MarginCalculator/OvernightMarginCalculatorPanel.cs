/*
 * Margin calculator panel that hosts two calculator pages side by side, with the portfolio page
 * visible only while compare mode is on. OnShow subscribes to the global login and calculation
 * events and applies the saved portfolio to the calculator page. OnHide stores the page back and
 * unsubscribes, so Current carries state between showings and into XML. Results are filled in only
 * when their request ID matches the calculator's last request. Toggling compare changes the table
 * column styles, the panel's minimum size and the top-level window width.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using TORLAFEN.Data;
using TORLAFEN.UI;
using TORLAFEN.UI.Layout;
using TORLAFEN.API.MarginCalculator;
using API = TORLAFEN.API;
using TORLAFEN.API.UI;

namespace TORLAFEN.API.UI.MarginCalculator
{
	[BusinessPanel( "Margin Calculator", MultipleMode = TORLAFEN.UI.Layout.MultipleMode.ShowSingle, DefaultShowTools = true )]
	[MarginCalculatorEntitledPanel]
	public class OvernightMarginCalculatorPanel : BasePanel, IUpdateMinSize
	{
		private readonly Size _MinimumSize;
		private readonly Size _DoubleMinimumSize;
		/// <summary>
		/// Records whether the top-level window width was last doubled, so UpdateMinSize resizes
		/// only when visibility changes.
		/// </summary>
		private bool _widthDoubled;

		[XmlSerializable]
		public PortfolioDescription Current = new PortfolioDescription();

		public OvernightMarginCalculatorPanel()
		{
			this.InitializeComponent();
			this.mcpCalculator.ComparePortfolio += new EventHandler<EventArgs<bool>>( mcpCalculator_ComparePortfolio );
			var s = this.mcpCalculator.MinimumSize;
			// Both minimum sizes are fixed at construction from the calculator page. A page
			// minimum 264 wide gives 270 for the single view and 540 doubled, with the height
			// unchanged.
			_MinimumSize = new Size( s.Width + 6, s.Height );
			_DoubleMinimumSize = new Size( _MinimumSize.Width * 2, s.Height );
		}

		protected override void OnLoad( EventArgs e )
		{
			base.OnLoad( e );
			SwitchPortfolioCompare( false );
		}

		protected internal override void OnShow()
		{
			base.OnShow();
			// Handlers are added here and removed in OnHide, so events arrive only while the panel
			// is shown.
			API.TORLAFENClient.Global.OnMarginCalculationCompleted += new OnMarginCalculationCompletedEvent( Global_OnMarginCalculationCompleted );
			API.TORLAFENClient.Global.OnLoginComplete += new OnLoginCompleteEvent( Global_OnLoginComplete );
			this.mcpCalculator.contextMenuStrip = this.ContextMenuStrip;
			this.mcpCalculator.Apply( Current );
		}

		protected internal override void OnHide()
		{
			// Storing before unsubscribing captures the page state into Current, which OnShow
			// applies again.
			this.mcpCalculator.Store( Current );
			API.TORLAFENClient.Global.OnLoginComplete -= new OnLoginCompleteEvent( Global_OnLoginComplete );
			API.TORLAFENClient.Global.OnMarginCalculationCompleted -= new OnMarginCalculationCompletedEvent( Global_OnMarginCalculationCompleted );
			base.OnHide();
		}

		private void Global_OnLoginComplete()
		{
			this.mcpCalculator.ResolveContracts();
		}

		private void Global_OnMarginCalculationCompleted( MarginCalculatorResponse response )
		{
			MarginCalculatorRequest lastRequest = this.mcpCalculator.LastRequest;
			// Responses to any other or older request are ignored.
			if( lastRequest != null && lastRequest.RequestID == response.RequestID )
			{
				this.mcpCalculator.FillCalculationResults( response );
			}
		}

		private void mcpCalculator_ComparePortfolio( object sender, EventArgs<bool> e )
		{
			this.SwitchPortfolioCompare( e.Value );
		}

		private void SwitchPortfolioCompare( bool compareEnabled )
		{
			this.mcpPortfolio.Visible = compareEnabled;
			this.tlpPanel.SuspendLayout();
			try
			{
				// When compare is enabled, every column becomes 50 percent. When it is disabled,
				// column 0 keeps its style and the later columns switch to auto size.
				for ( int i = compareEnabled ? 0 : 1; i < this.tlpPanel.ColumnStyles.Count; i++ )
				{
					ColumnStyle style = this.tlpPanel.ColumnStyles[ i ];
					style.Width = 50;
					style.SizeType = compareEnabled ? SizeType.Percent : SizeType.AutoSize;
				}
				this.MinimumSize = compareEnabled ? _DoubleMinimumSize : _MinimumSize;
			}
			finally
			{
				this.tlpPanel.ResumeLayout();
				// Runs in finally so the window width follows the new visibility even when a
				// layout step throws.
				UpdateMinSize();
			}
		}

        public void UpdateMinSize()
        {
            Control dockContainer = this.Parent;
            while (dockContainer.Parent != null) dockContainer = dockContainer.Parent;
            if (dockContainer != null)
            {
                int width = dockContainer.Width;
                DockContainer.PropagateMinSize(this);
                // The window is doubled when the compare view opens and halved when it closes, only
                // when the shown state differs from the last one applied.
                if (mcpPortfolio.Visible != _widthDoubled)
                {
                    // Integer division applies: a width of 601 becomes 300 when the compare view
                    // closes.
                    dockContainer.Width = mcpPortfolio.Visible ? width * 2 : width / 2;
                    _widthDoubled = mcpPortfolio.Visible;
                }
            }
        }

		#region IDisposable Members
		protected override void Dispose( bool disposing )
		{
			if ( disposing && ( this.components != null ) )
			{
				this.components.Dispose();
			}
			base.Dispose( disposing );
		}
		#endregion

		#region Windows Forms Designer generated code
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( OvernightMarginCalculatorPanel ) );
			this.tlpPanel = new System.Windows.Forms.TableLayoutPanel();
			this.mcpPortfolio = new TORLAFEN.API.UI.MarginCalculator.MarginCalculatorPage();
			this.mcpCalculator = new TORLAFEN.API.UI.MarginCalculator.MarginCalculatorPage();
			( ( System.ComponentModel.ISupportInitialize )( this.actionList ) ).BeginInit();
			this.tlpPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// tlpPanel
			// 
			resources.ApplyResources( this.tlpPanel, "tlpPanel" );
			this.tlpPanel.Controls.Add( this.mcpPortfolio, 1, 0 );
			this.tlpPanel.Controls.Add( this.mcpCalculator, 0, 0 );
			this.tlpPanel.Name = "tlpPanel";
			// 
			// mcpPortfolio
			// 
			resources.ApplyResources( this.mcpPortfolio, "mcpPortfolio" );
			this.mcpPortfolio.Name = "mcpPortfolio";
			this.mcpPortfolio.PortfolioViewMode = true;
			// 
			// mcpCalculator
			// 
			resources.ApplyResources( this.mcpCalculator, "mcpCalculator" );
			this.mcpCalculator.Name = "mcpCalculator";
			// 
			// OvernightMarginCalculatorPanel
			// 
			resources.ApplyResources( this, "$this" );
			this.Controls.Add( this.tlpPanel );
			this.MinimumSize = new System.Drawing.Size( 270, 260 );
			this.Name = "OvernightMarginCalculatorPanel";
			( ( System.ComponentModel.ISupportInitialize )( this.actionList ) ).EndInit();
			this.tlpPanel.ResumeLayout( false );
			this.ResumeLayout( false );
		}

		#endregion

		private System.ComponentModel.IContainer components;

		private MarginCalculatorPage mcpCalculator;
		private MarginCalculatorPage mcpPortfolio;
		private System.Windows.Forms.TableLayoutPanel tlpPanel;

	}
}
