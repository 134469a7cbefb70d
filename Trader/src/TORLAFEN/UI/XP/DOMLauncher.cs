/*
 * Keeps a saved list of DOM option sets and shows them as owner-drawn tiles in a ListView, with
 * row 0 as a placeholder for adding a new one. Drawing moves hidden child controls (a contract
 * combo, an Add button and a Launch button) over the selected tile and shows them. Selection
 * changes and leaving the panel hide them again. Adding creates a DomOptions for the chosen
 * contract's symbol unless one with that symbol already exists, and Launch opens a popup for the
 * selected options. Because row 0 is the placeholder, list row i maps to DOMs[i - 1].
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Xml.Serialization;
using TORLAFEN.UI.Layout;
using TORLAFEN.API;
using TORLAFEN.API.UI;


namespace TORLAFEN.UI.XP
{
    [BusinessPanel("Depth Of Market Order Entry",MultipleMode = MultipleMode.Instance, TabHeader = "DOM", SuperCategory = "Order Tickets",Order=4)]
    public class DOMLauncher : BasePanel
    {
        /// <summary>
        /// Option sets marked for XML serialization. Their order must match the ListView rows after
        /// the placeholder, because removal deletes DOMs[index - 1].
        /// </summary>
        [XmlSerializable]
        public List<DomOptions> DOMs = new List<DomOptions>();
        private System.ComponentModel.IContainer components;
        private ListView ListView;
        private TORLAFEN.UI.Actions.ActionGroup groupDefault;
        private TORLAFEN.UI.Actions.Action actLaunch;
        private TORLAFEN.UI.Actions.Action actRemove;
        private TORLAFEN.UI.Actions.Action actClear;
        private ContextMenuStrip contextMenuStrip;
	private Font _Cursive;
	/// <summary>
	/// Created on first use from ListView.Font, so InitializeComponent must already have created
	/// ListView.
	/// </summary>
	private Font Cursive
	{
		get
		{
			if( _Cursive == null )
			{
				_Cursive = new Font( ListView.Font, FontStyle.Italic );
			}
			return _Cursive;
		}
	}
	private Font _Bold;
	private Font Bold
	{
		get
		{
			if( _Bold == null )
			{
				_Bold = new Font( ListView.Font, FontStyle.Bold );
			}
			return _Bold;
		}
	}
	private TORLAFEN.API.UI.Controls.ContractCombo _Contracts;
	/// <summary>
	/// Created on the first draw of the selected placeholder and parented to the panel above the
	/// ListView. It stays hidden until DrawItem gives it bounds.
	/// </summary>
	private TORLAFEN.API.UI.Controls.ContractCombo Contracts
	{
		get
		{
			if( _Contracts == null )
			{
				_Contracts = new TORLAFEN.API.UI.Controls.ContractCombo();
				_Contracts.Parent = this;
				_Contracts.BringToFront();
				_Contracts.Visible = false;
			}
			return _Contracts;
		}
	}
	private Button _Launch;
	/// <summary>
	/// Linked to actLaunch through actionList.SetAction and parented to the panel over the tiles.
	/// DrawItem places it beside the selected tile's symbol.
	/// </summary>
	private Button Launch
	{
		get
		{
			if( _Launch == null )
			{
				_Launch = new Button();
				_Launch.Text = "Launch";
				_Launch.Parent = this;
				_Launch.BringToFront();
				_Launch.Visible = false;
				actionList.SetAction( _Launch, actLaunch.Name );
			}
			return _Launch;
		}
	}
	private Button _NewDOM;
	/// <summary>
	/// Auto-sizes to its text, so its width is known before DrawItem uses it to lay out the combo
	/// to its left.
	/// </summary>
	private Button NewDOM
	{
		get
		{
			if( _NewDOM == null )
			{
				_NewDOM = new Button();
				_NewDOM.Text = "Add";
				_NewDOM.Parent = this;
				_NewDOM.BringToFront();
				_NewDOM.Visible = false;
				_NewDOM.AutoSizeMode = AutoSizeMode.GrowAndShrink;
				_NewDOM.AutoSize = true;
				_NewDOM.Click += new EventHandler( NewDOM_Click );
			}
			return _NewDOM;
		}
	}
	private Pen _SelPen;
	private Pen SelPen
	{
		get
		{
			if( _SelPen == null )
			{
				_SelPen = new Pen( Color.Black, 1.2f );
			}
			return _SelPen;
		}
	}
	private Brush _TextBrush;
	private Brush TextBrush
	{
		get
		{
			if( _TextBrush == null )
			{
				_TextBrush = new SolidBrush( ListView.ForeColor );
			}
			return _TextBrush;
		}
	}
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.ListView = new ListView();
            this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(components);
            this.groupDefault = new TORLAFEN.UI.Actions.ActionGroup();
            this.actLaunch = new TORLAFEN.UI.Actions.Action();
            this.actRemove = new TORLAFEN.UI.Actions.Action();
            this.actClear = new TORLAFEN.UI.Actions.Action();
            ((System.ComponentModel.ISupportInitialize)(this.actionList)).BeginInit();
            this.SuspendLayout();
            // 
            // actionList
            // 
            this.actionList.ActionGroups.Add(this.groupDefault);
            this.actionList.Update += new System.EventHandler(this.actionList_Update);
            // 
            // ListView
            // 
            this.ListView.Activation = System.Windows.Forms.ItemActivation.OneClick;
            this.ListView.ContextMenuStrip = this.contextMenuStrip;
            this.ListView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ListView.FullRowSelect = true;
            this.ListView.HideSelection = false;
            this.ListView.Location = new System.Drawing.Point(0, 0);
            this.ListView.MultiSelect = false;
            this.ListView.Name = "ListView";
            this.ListView.OwnerDraw = true;
            this.ListView.Size = new System.Drawing.Size(496, 245);
            this.ListView.TabIndex = 0;
            this.ListView.UseCompatibleStateImageBehavior = false;
            this.ListView.View = System.Windows.Forms.View.Tile;
            this.ListView.ItemActivate += new System.EventHandler(this.ListView_ItemActivate);
            this.ListView.DrawItem += new System.Windows.Forms.DrawListViewItemEventHandler(this.ListView_DrawItem);
            this.ListView.SelectedIndexChanged += new System.EventHandler(this.ListView_SelectedIndexChanged);
            // 
            // contextMenuStrip
            // 
            this.contextMenuStrip.Name = "contextMenuStrip";
            this.contextMenuStrip.Size = new System.Drawing.Size(61, 4);
            // 
            // groupDefault
            // 
            this.groupDefault.Actions.AddRange(new TORLAFEN.UI.Actions.Action[] {
            this.actLaunch,
            this.actRemove,
            this.actClear});
            this.groupDefault.Name = "groupDefault";
            this.groupDefault.Text = "Default";
            // 
            // actLaunch
            //
            this.actLaunch.Name = "actLaunch";
            this.actLaunch.Text = "Launch";
            this.actLaunch.Click += new System.EventHandler(this.actLaunch_Click);
            // 
            // actRemove
            // 
            this.actRemove.Name = "actRemove";
            this.actRemove.Text = "Remove";
            this.actRemove.Click += new System.EventHandler(this.actRemove_Click);
            // 
            // actClear
            // 
            this.actClear.Name = "actClear";
            this.actClear.Text = "Clear";
            this.actClear.Click += new System.EventHandler(this.actClear_Click);
            // 
            // DOMLauncher
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Controls.Add(this.ListView);
            this.Name = "DOMLauncher";
            ((System.ComponentModel.ISupportInitialize)(this.actionList)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
	public DOMLauncher()
	{
		InitializeComponent();
		HeaderText = Category;
	}
	public override ContextMenuStrip ContextMenu
	{
		get
		{
			return contextMenuStrip;
		}
	}
	protected override void OnLoad( EventArgs e )
	{
		base.OnLoad( e );
		// The list is filled only at run time, not in the designer.
		if( !DesignMode )
		{
			FillDOMs();
		}
	}
	/// <summary>
	/// Rebuilds every row: first the placeholder with a null Tag, then one row per DomOptions in
	/// list order, labelled with its StartupAccount. With an empty DOMs list only the placeholder
	/// remains.
	/// </summary>
	private void FillDOMs()
	{
		ListView.Items.Clear();
		ListViewItem item = new ListViewItem();
		item.Tag = null;
		item.Text = "Please select to add new DOM";
		ListView.Items.Add( item );
		foreach( DomOptions dom in DOMs )
		{
			item = new ListViewItem( dom.StartupAccount );
			item.Tag = dom;
			ListView.Items.Add( item );
		}
	}

	private void ListView_DrawItem( object sender, DrawListViewItemEventArgs e )
	{
		e.DrawBackground();
		bool selected = e.Item.Selected;
		Rectangle bounds = e.Item.GetBounds( ItemBoundsPortion.Entire );
		// A null Tag marks the placeholder row.
		if( e.Item.Tag == null )
		{
			if( selected )
			{
				// The overlays are shown only when the whole tile lies inside the client area.
				bool visible = selected && ListView.ClientRectangle.Contains( bounds );
				// The button is right-aligned in the tile. For example, with bounds.Right 300 and
				// a button 40 wide, it starts at x 260, vertically centred plus 2px.
				Rectangle btb = new Rectangle( bounds.Right - NewDOM.Width, bounds.Top + 2 + (bounds.Height - NewDOM.Height)/2, NewDOM.Width, NewDOM.Height );
				NewDOM.Bounds = btb;
				// The combo fills the space from 5px inside the left edge to 5px before the
				// button. With bounds.Left 0 and NewDOM.Left 260, it is 250 wide and spans x 5 to
				// 255.
				Rectangle cb = new Rectangle( bounds.Left + 5, bounds.Top + 2 + (bounds.Height - Contracts.Height)/2, NewDOM.Left - bounds.Left - 10, Contracts.Height );
				Contracts.Bounds = cb;
				Contracts.Visible = NewDOM.Visible = visible;
			}
			else
			{
				SizeF sizeClick = e.Graphics.MeasureString( "Click for new DOM", Cursive );
				Rectangle rClick = new Rectangle( bounds.Left + 5, (int)(bounds.Top + (bounds.Height - sizeClick.Height)/2), (int)sizeClick.Width + 5,(int)sizeClick.Height);
				e.Graphics.DrawString( "Click for new DOM", Cursive, TextBrush, rClick );
				Contracts.Visible = NewDOM.Visible = false;
			}
		}
		else
		{
			// A saved tile draws a "Symbol: " label followed by the contract symbol in bold.
			SizeF sizeSym = e.Graphics.MeasureString( "Symbol: ", ListView.Font );
			Rectangle rSym = new Rectangle( bounds.Left + 5, (int)(e.Bounds.Top + (ListView.TileSize.Height - sizeSym.Height)/2), (int)sizeSym.Width + 2, (int)sizeSym.Height );
			e.Graphics.DrawString( "Symbol: ", ListView.Font, TextBrush, rSym );
			DomOptions dom = e.Item.Tag as DomOptions;
			SizeF sizeC = e.Graphics.MeasureString( dom.StartupContract, Bold );
			sizeC.Width += 2;
			// The symbol width is capped so the text stops 7px before the tile's right edge.
			Rectangle rC = new Rectangle( rSym.Right, rSym.Top, (int)Math.Min( sizeC.Width, bounds.Right - rSym.Right - 7 ), rSym.Height );
			SolidBrush brush = null;
			// A hot-tracked tile draws its symbol in the system HotTrack colour.
			if( (e.State & ListViewItemStates.Hot) != 0 )
			{
				brush = new SolidBrush( Color.FromKnownColor( KnownColor.HotTrack ) );
			}
			else
			{
				brush = new SolidBrush( ListView.ForeColor );
			}
			e.Graphics.DrawString( dom.StartupContract, Bold, brush, rC );
			if( selected )
			{
				rSym = rC;
				// Launch spans from 5px after the symbol to 5px before the right edge. It stays
				// hidden unless it lies fully inside the client area.
				Rectangle rlbtn = new Rectangle( rSym.Right + 5, (int)(bounds.Top + 2 + ( bounds.Height - Launch.Height )/2.0), bounds.Right - rSym.Right - 10, Launch.Height );
				Launch.Bounds = rlbtn;
				Launch.Visible = ListView.ClientRectangle.Contains( rlbtn );
			}
		}
		// The selection outline is four straight edges inset from the tile, joined by 8px quarter
		// arcs at the corners.
		if( selected )
		{
			e.Graphics.DrawLine( SelPen, bounds.Left + 5, bounds.Top + 1, bounds.Right - 5, bounds.Top + 1 );
			e.Graphics.DrawLine( SelPen, bounds.Left + 5, bounds.Bottom - 1, bounds.Right - 5, bounds.Bottom - 1 );
			e.Graphics.DrawLine( SelPen, bounds.Left + 1, bounds.Top + 5, bounds.Left + 1, bounds.Bottom - 5 );
			e.Graphics.DrawLine( SelPen, bounds.Right - 1, bounds.Top + 5, bounds.Right - 1, bounds.Bottom - 5 );
			e.Graphics.DrawArc( SelPen, bounds.Left + 1, bounds.Top + 1, 8, 8, 180, 90 );
			e.Graphics.DrawArc( SelPen, bounds.Left + 1, bounds.Bottom - 9, 8, 8, 90, 90 );
			e.Graphics.DrawArc( SelPen, bounds.Right - 9, bounds.Top + 1, 8, 8, 270, 90 );
			e.Graphics.DrawArc( SelPen, bounds.Right - 9, bounds.Bottom - 9, 8, 8, 0, 90 );
		}
	}
	private void ListView_SelectedIndexChanged( object sender, EventArgs e )
	{
		// Only Launch is hidden here. The next DrawItem re-shows it for a newly selected tile,
		// while the combo and Add button hide when the placeholder redraws unselected.
		Launch.Visible = false;
	}
	private void actLaunch_Click( object sender, EventArgs e )
	{
		// This assumes a selected row. actionList_Update enables the action only when that row is
		// not the placeholder.
		DOMPanel.CreatePopup( ListView.SelectedItems[0].Tag as DomOptions, false,true );
	}
	private void NewDOM_Click(object sender, EventArgs e)
	{
		// The method does nothing when no contract is chosen or when an entry already uses the
		// chosen symbol.
		Contract c = Contracts.SelectedValue;
		if( c == null )
		{
			return;
		}
		if( FindContract( c ) != null )
		{
			return;
		}
		DomOptions dom = new DomOptions();
		dom.StartupContract = c.Symbol;
		DOMs.Add( dom );
		// The item has no text, because DrawItem draws its contents from the Tag. Appending it
		// keeps rows aligned with DOMs.
		ListViewItem item = new ListViewItem();
		item.Tag = dom;
		ListView.Items.Add( item );
		item = ListView.Items[ ListView.Items.Count - 1 ];
		item.Selected = true;
		item.EnsureVisible();
	}
	/// <summary>
	/// Linear search that returns the first entry whose StartupContract equals the contract's
	/// Symbol, or null.
	/// </summary>
	private DomOptions FindContract( Contract Contract )
	{
		foreach( DomOptions d in DOMs )
		{
			if( d.StartupContract == Contract.Symbol )
			{
				return d;
			}
		}
		return null;
	}
	private void actionList_Update(object sender, System.EventArgs e)
	{
		// Remove and Launch are enabled only for a selected non-placeholder row.
		actRemove.Enabled = actLaunch.Enabled = ListView.SelectedItems.Count > 0 && ListView.SelectedItems[0].Tag != null;
		actClear.Enabled = DOMs.Count > 0;
	}
	protected override void OnLeave( EventArgs e )
	{
		base.OnLeave( e );
		// All overlay controls are hidden when focus leaves the panel.
		Launch.Visible = false;
		Contracts.Visible = false;
		NewDOM.Visible = false;
	}
	private void actRemove_Click(object sender, System.EventArgs e)
	{
		// For example, selecting row 3 removes DOMs[2] and then row 3.
		int i = ListView.SelectedIndices[0];
		DOMs.RemoveAt( i - 1 );
		ListView.Items.RemoveAt( i );
	}
	private void actClear_Click(object sender, System.EventArgs e)
	{
		// Clearing the list and then rebuilding it leaves only the placeholder row.
		DOMs.Clear();
		FillDOMs();
		Launch.Visible = false;
		Contracts.Visible = false;
	}
	private void ListView_ItemActivate(object sender, System.EventArgs e)
	{
		// With one-click activation, clicking a tile runs the Launch action.
		actLaunch.Execute();
	}
}
}
