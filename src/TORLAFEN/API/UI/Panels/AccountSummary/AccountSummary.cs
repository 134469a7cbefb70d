/*
 * A collapsible WinForms panel for one account, made of a header strip (name label, collapser icon
 * and a flow panel of summary controls) and a body whose height subclasses supply through
 * DesiredHeight. Create picks a subclass from the account's balance type and asset class, then
 * assigns Account, which stores the spec, builds the display name and, through SetAccount,
 * rebuilds and refreshes the header controls. Collapsing shows the flow header, shrinks the
 * control to the header height and refreshes the header items; expanding hides them and adds
 * DesiredHeight. Mouse clicks record whether the header or a list was used last, and SetupColumns
 * uses that to choose between reconfiguring the header and the rows.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using TORLAFEN.UI;

namespace TORLAFEN.API.UI.Panels.AccountSummary
{
	public class AccountSummary : UserControl
	{
		/// <summary>
		/// Stays false until a click is recorded, because _lastClickedControl starts out null.
		/// </summary>
		internal bool IsHeaderLastClicked
		{
			get { return _lastClickedControl == flowHeaderPanel; }
		}

		public virtual void RefreshListView()
		{
			UpdateHeight();
		}

		#region Variables

		private IAccountOrBlock _account;
		private bool _allCurrencies;
		private bool _collapsed;
		/// <summary>
		/// Holds either a ListView or flowHeaderPanel, as set by SetLastClickedControl and
		/// HeaderMouseDown.
		/// </summary>
		protected Control _lastClickedControl;
		private string _listFont;
		private string _accountSpec;

		#endregion

		public AccountSummary()
		{
			InitializeComponent();
		}

		#region Properties

		[XmlSerializable]
		public string AccountSpec
		{
			get { return _accountSpec; }
			// Also overwrites the label with the raw spec; the Account setter calls
			// UpdateAccountDisplayName right after to replace it.
			set { _accountSpec = AccountDisplayName = value; }
		}

		public string AccountDisplayName
		{
			get { return lbName.Text; }
			set { lbName.Text = value; }
		}

		[XmlSerializable]
		public bool Collapsed
		{
			get { return _collapsed; }
			set
			{
				_collapsed = value;
				// Visibility and height change before the event is raised, and the name is rebuilt
				// last because its suffix depends on the new state.
				collapser.Image = (value ? Properties.Resources.tree_plus16x16 : Properties.Resources.tree_minus16x16);
				UpdateCollapsedState();
				RaiseCollapsedChanged();
				UpdateAccountDisplayName();
			}
		}

		public event SimpleDelegate CollapsedChanged;

		private void RaiseCollapsedChanged()
		{
			if (CollapsedChanged != null)
				CollapsedChanged();
		}

		[XmlSerializable]
		public string ListFont
		{
			get { return _listFont; }
			set
			{
				_listFont = value;
				try
				{
					// A NotSupportedException from parsing leaves the current font in place, while
					// _listFont still keeps the rejected string.
					SetupFont((Font)Singleton<InvariantFontConverter>.Instance.ConvertFromString(_listFont));
				}
				catch (NotSupportedException) { } // font not supported
			}
		}

		[XmlSerializable]
		public bool AllCurrencies
		{
			get { return _allCurrencies; }
			set
			{
				_allCurrencies = value;
				// Rebuilds only once an account is assigned.
				if (Account != null)
					SetAccount();
			}
		}

		public IAccountOrBlock Account
		{
			get { return _account; }
			set
			{
				// Assigning the account that is already set does nothing, so the header is not
				// rebuilt.
				if (_account != value)
				{
					_account = value;
					AccountSpec = _account.Spec;
					UpdateAccountDisplayName();
					SetAccount();
				}
			}
		}

		internal void SetLastClickedControl(Control control)
		{
			// Any control that is not a ListView counts as a header click.
			if (control is ListView)
				_lastClickedControl = control;
			else
				_lastClickedControl = flowHeaderPanel;
		}

		private void UpdateAccountDisplayName()
		{
			if (Account != null)
			{
				var dispName = Account.DisplayName;
				// The suffix is added only when the control is expanded and Forex is entitled. For
				// example, an expanded Forex or GTX account named "A" shows "A - FX", a futures
				// account shows "A - Futures/Options", and a collapsed one shows just "A".
				if (!Collapsed && (AssetClassConditions.EntitledAssetClasses & AssetClass.Forex) != 0)
				{
					var acc = Account.Account;
					if (acc != null)
					{
						var acType = acc.Type;
						var fx = acType == Data.AccountType.Forex || acType == Data.AccountType.SiblingForex ||
							acType == Data.AccountType.SpotCommodity || acc.CH.IsGTX;
						dispName += " - " + TORLAFEN.UI.Resources.Localize(fx ? "FX" : "Futures/Options");
					}
				}
				AccountDisplayName = dispName;
			}
		}

		public virtual Type EntityType
		{
			get { return null; }
		}

		public override ContextMenuStrip ContextMenuStrip
		{
			get { return base.ContextMenuStrip; }
			set
			{
				// Copies the menu to the header children so that right-clicking any of them opens
				// the same menu.
				lbName.ContextMenuStrip = pnHeader.ContextMenuStrip = flowHeaderPanel.ContextMenuStrip = value;
				base.ContextMenuStrip = value;
			}
		}

		protected virtual int DesiredHeight
		{
			get { return 100; }
		}

		#endregion

		protected virtual void SetAccount()
		{
			RecreateHeaderView();
			UpdateAccount();
		}

		public virtual ListView ListView
		{
			get { return null; }
		}

		public FlowLayoutPanel HeaderPanel
		{
			get { return flowHeaderPanel; }
		}

		protected int GetListViewHeight(ListView lv)
		{
			if (lv == null)
				return 10;
			// Estimates the height as item count times the first row's height, so 5 rows of 17 px
			// give 85. A null or empty list gives 10.
			return lv.Items.Count == 0 ? 10 : lv.Items.Count * lv.Items[0].Bounds.Height;
		} 

		public static AccountSummary Create(IAccountOrBlock account)
		{
			AccountSummary summary;
			// The equity check wins over the Forex asset-class bit, and any other account falls
			// back to futures.
			if (account.TotalBalance is EquityBalance)
				summary = new AccountSummaryEquities();
			else if ((AssetClassConditions.GetAssetClass(account) & AssetClass.Forex) != 0)
				summary = new AccountSummaryForex();
			else
				summary = new AccountSummaryFutures();
			// The Account setter runs SetAccount, so the returned summary already has its header
			// built.
			summary.Account = account;
			return summary;
		}

		public virtual void UpdateAccount()
		{
			// Suspending layout avoids a relayout each time UpdateHeaderItem changes a control.
			flowHeaderPanel.SuspendLayout();
			UpdateHeaderView();
			flowHeaderPanel.ResumeLayout();
		}

		protected virtual IEnumerable<Control> GetSummaryHeaderControls()
		{
			yield break;
		}

		private void RecreateHeaderView()
		{
			flowHeaderPanel.SuspendLayout();
			flowHeaderPanel.Controls.Clear();
			try
			{
				// Each control forwards its clicks so the header is marked as last clicked, and
				// its size changes are raised as HeaderSizeChanged.
				foreach (Control c in GetSummaryHeaderControls())
				{
					c.MouseDown += HeaderMouseDown;
					c.SizeChanged += CtrlSizeChanged;
					flowHeaderPanel.Controls.Add(c);
				}
			}
			finally
			{
				flowHeaderPanel.ResumeLayout();
			}
			// Clear and Add only place the controls; this call fills in their values.
			UpdateHeaderView();
		}

		private void CtrlSizeChanged(object sender, EventArgs e)
		{
			InvokeHeaderSizeChanged(new EventArgs<Control>((Control)sender));
		}

		public event EventHandler<EventArgs<Control>> HeaderSizeChanged;
		private void InvokeHeaderSizeChanged(EventArgs<Control> e)
		{
			var handler = HeaderSizeChanged;
			if (handler != null)
				handler(this, e);
		}

		private void UpdateHeaderView()
		{
			// Skipped while expanded, because the header is hidden then; UpdateCollapsedState
			// refreshes the header when collapsing.
			if (flowHeaderPanel.Visible && Account != null)
				foreach (Control c in flowHeaderPanel.Controls)
					UpdateHeaderItem(c);
		}

		protected virtual void UpdateHeaderItem(Control control)
		{
		}

		private void UpdateCollapsedState()
		{
			flowHeaderPanel.Visible = Collapsed;
			UpdateHeight();
			if (Collapsed)
				UpdateHeaderView();
		}

		protected void UpdateHeight()
		{
			// With a 25 px header and DesiredHeight 100, the control is 125 px expanded and 25 px
			// collapsed.
			Height = Collapsed ? pnHeader.Height : pnHeader.Height + DesiredHeight;
		}

		private void CollapserClick(object sender, EventArgs e)
		{
			Collapsed = !Collapsed;
		}

		#region Virtual Methods

		protected virtual bool SetupHeader()
		{
			return false;
		}

		protected virtual void SetupRows()
		{
		}

		public virtual void ExportToClipboard() { }
		public virtual void ExportToCSV() { }
		protected virtual void SetupFont(Font newFont) { }

		#endregion

		public virtual void SetFont(Font newFont)
		{
			ListFont = Singleton<InvariantFontConverter>.Instance.ConvertToInvariantString(newFont);
			SetupFont(newFont);
		}

		public void SetupColumns()
		{
			if (_lastClickedControl == flowHeaderPanel)
			{
				// A true result means the header layout changed, so the controls are rebuilt from
				// GetSummaryHeaderControls.
				if (SetupHeader())
					RecreateHeaderView();
			}
			else
				SetupRows();
		}

		private void HeaderMouseDown(object sender, MouseEventArgs e)
		{
			_lastClickedControl = flowHeaderPanel;
			// Re-raises the click as this control's own MouseDown so its subscribers also see
			// header clicks.
			OnMouseDown(e);
		}

		#region Stuff required by display logic

		internal bool IsSuitableAccount(IAccountOrBlock account)
		{
			// Matches when the spec is identical or the balance type equals EntityType, and the
			// asset classes must also be exactly equal.
			return (AccountSpec == account.Spec || EntityType == account.TotalBalance.GetType()) &&
				AssetClass == AssetClassConditions.GetAssetClass(account);
		}

		internal bool IsSuitableAccountFuzzyAsset(IAccountOrBlock account)
		{
			var aClass = AssetClassConditions.GetAssetClass(account);
			return
				(AccountSpec == account.Spec || EntityType == account.TotalBalance.GetType()) &&
				(AssetClass & aClass) == aClass;
		}

		private AssetClass AssetClass
		{
			// Without an account the class is All, so the fuzzy check accepts any asset class.
			get { return Account == null ? AssetClass.All : AssetClassConditions.GetAssetClass(Account); }
		}

		#endregion

		#region Auto Generated Stuff

		protected override void Dispose(bool disposing)
		{
			// Releases the designer components container before the base disposal.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AccountSummary));
			this.pnBack = new TORLAFEN.UI.SmoothPanel();
			this.pnHeader = new TORLAFEN.UI.SmoothPanel();
			this.flowHeaderPanel = new TORLAFEN.UI.BufferedFlowPanel();
			this.collapser = new System.Windows.Forms.PictureBox();
			this.lbName = new System.Windows.Forms.Label();
			this.pnBack.SuspendLayout();
			this.pnHeader.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.collapser)).BeginInit();
			this.SuspendLayout();
			// 
			// pnBack
			// 
			this.pnBack.BackColor = System.Drawing.Color.Transparent;
			this.pnBack.BackgroundColor = System.Drawing.SystemColors.Window;
			this.pnBack.BackgroundColor2 = System.Drawing.SystemColors.Window;
			this.pnBack.BorderColor = System.Drawing.Color.Gray;
			this.pnBack.BorderWidth = 1.5F;
			this.pnBack.Controls.Add(this.pnHeader);
			resources.ApplyResources(this.pnBack, "pnBack");
			this.pnBack.Name = "pnBack";
			this.pnBack.Radius = 1F;
			// 
			// pnHeader
			// 
			this.pnHeader.BackColor = System.Drawing.Color.Transparent;
			this.pnHeader.BackgroundColor = System.Drawing.SystemColors.Control;
			this.pnHeader.BackgroundColor2 = System.Drawing.SystemColors.Control;
			this.pnHeader.BorderColor = System.Drawing.Color.Gray;
			this.pnHeader.BorderWidth = 1.5F;
			this.pnHeader.Controls.Add(this.flowHeaderPanel);
			this.pnHeader.Controls.Add(this.lbName);
			this.pnHeader.Controls.Add(this.collapser);
			resources.ApplyResources(this.pnHeader, "pnHeader");
			this.pnHeader.Name = "pnHeader";
			this.pnHeader.Radius = 1F;
			this.pnHeader.MouseDown += new System.Windows.Forms.MouseEventHandler(this.HeaderMouseDown);
			// 
			// flowHeaderPanel
			// 
			resources.ApplyResources(this.flowHeaderPanel, "flowHeaderPanel");
			this.flowHeaderPanel.Name = "flowHeaderPanel";
			this.flowHeaderPanel.MouseDown += new System.Windows.Forms.MouseEventHandler(this.HeaderMouseDown);
			// 
			// collapser
			// 
			this.collapser.Image = global::TORLAFEN.API.UI.Properties.Resources.tree_minus16x16;
			resources.ApplyResources(this.collapser, "collapser");
			this.collapser.Name = "collapser";
			this.collapser.TabStop = false;
			this.collapser.Click += new System.EventHandler(this.CollapserClick);
			// 
			// lbName
			// 
			this.lbName.AutoEllipsis = true;
			resources.ApplyResources(this.lbName, "lbName");
			this.lbName.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lbName.Name = "lbName";
			this.lbName.MouseDown += new System.Windows.Forms.MouseEventHandler(this.HeaderMouseDown);

			// 
			// this
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.pnBack);
			this.Name = "AccountSummary";
			this.pnBack.ResumeLayout(false);
			this.pnHeader.ResumeLayout(false);
			this.pnHeader.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.collapser)).EndInit();
			this.ResumeLayout(false);

		}

		#endregion

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.PictureBox collapser;
		private System.Windows.Forms.Label lbName;
		protected TORLAFEN.UI.SmoothPanel pnBack;
		protected TORLAFEN.UI.SmoothPanel pnHeader;
		private TORLAFEN.UI.BufferedFlowPanel flowHeaderPanel;

		#endregion
	}
}
