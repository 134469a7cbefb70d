/*
 * A dialog over a tracing service's order list. It marks the selected orders inverse while open,
 * and offers actions to switch tracing on or off, edit the selected order and cancel the selected
 * orders. The action list's Update event recomputes which actions are enabled and mirrors the
 * service's Enabled state in the tracing check. Closing the form clears every order's inverse
 * mark.
 */
namespace TORLAFEN.API.UI.Chart
{
	using System;
	using System.Collections.Generic;
	using System.Windows.Forms;
	using TORLAFEN.UI;
	using TORLAFEN.UI.View;
	using TORLAFEN.API.UI;
    using TORLAFEN.UI.Actions;

	public partial class TracingOrdersForm: DialogBase
	{
        private System.ComponentModel.IContainer components;
        private TracedOrderListView listView;
        private ToolStrip toolStrip;
        private ActionList actionList;
        private ActionGroup actionGroup1;
        private TORLAFEN.UI.Actions.Action actEdit;
        private TORLAFEN.UI.Actions.Action actTracing;
        private TORLAFEN.UI.Actions.Action actCancel;
        private ToolStripButton toolStripButton1;
        private ToolStripButton toolStripButton2;
        private ToolStripButton toolStripButton4;
        private TracingService TracingService;

		private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TracingOrdersForm));
            this.toolStrip = new System.Windows.Forms.ToolStrip();
            this.toolStripButton1 = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton2 = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton4 = new System.Windows.Forms.ToolStripButton();
            this.actionList = new TORLAFEN.UI.Actions.ActionList(this.components);
            this.actionGroup1 = new TORLAFEN.UI.Actions.ActionGroup();
            this.actEdit = new TORLAFEN.UI.Actions.Action();
            this.actTracing = new TORLAFEN.UI.Actions.Action();
            this.actCancel = new TORLAFEN.UI.Actions.Action();
            this.listView = new TORLAFEN.API.UI.Chart.TracedOrderListView();
            this.toolStrip.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.actionList)).BeginInit();
            this.SuspendLayout();
            // 
            // toolStrip
            // 
            this.toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButton1,
            this.toolStripButton2,
            this.toolStripButton4});
            this.toolStrip.Location = new System.Drawing.Point(0, 0);
            this.toolStrip.Name = "toolStrip";
            this.toolStrip.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.toolStrip.Size = new System.Drawing.Size(414, 25);
            this.toolStrip.TabIndex = 1;
            this.toolStrip.Text = "toolStrip1";
            // 
            // toolStripButton1
            // 
            this.actionList.SetAction(this.toolStripButton1, "actTracing");
            this.toolStripButton1.Checked = true;
            this.toolStripButton1.CheckState = System.Windows.Forms.CheckState.Checked;
            this.toolStripButton1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButton1.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton1.Image")));
            this.toolStripButton1.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton1.Name = "toolStripButton1";
            this.toolStripButton1.Size = new System.Drawing.Size(46, 22);
            this.toolStripButton1.Text = "Tracing";
            this.toolStripButton1.ToolTipText = "Tracing";
            // 
            // toolStripButton2
            // 
            this.actionList.SetAction(this.toolStripButton2, "actEdit");
            this.toolStripButton2.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButton2.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton2.Image")));
            this.toolStripButton2.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton2.Name = "toolStripButton2";
            this.toolStripButton2.Size = new System.Drawing.Size(29, 22);
            this.toolStripButton2.Text = "Edit";
            this.toolStripButton2.ToolTipText = "Edit";
            // 
            // toolStripButton4
            // 
            this.actionList.SetAction(this.toolStripButton4, "actCancel");
            this.toolStripButton4.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButton4.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton4.Image")));
            this.toolStripButton4.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton4.Name = "toolStripButton4";
            this.toolStripButton4.Size = new System.Drawing.Size(43, 22);
            this.toolStripButton4.Text = "Cancel";
            this.toolStripButton4.ToolTipText = "Cancel";
            // 
            // actionList
            // 
            this.actionList.ActionGroups.Add(this.actionGroup1);
            this.actionList.DesignAtRuntime = false;
            this.actionList.Images = null;
            this.actionList.UpdateEnabled = true;
            this.actionList.Update += new System.EventHandler(this.actionList_Update);
            // 
            // actionGroup1
            // 
            this.actionGroup1.Actions.AddRange(new TORLAFEN.UI.Actions.Action[] {
            this.actEdit,
            this.actTracing,
            this.actCancel});
            this.actionGroup1.Name = "actionGroup1";
            this.actionGroup1.Text = "actionGroup1";
            // 
            // actEdit
            // 
            this.actEdit.Name = "actEdit";
            this.actEdit.Text = "Edit";
            this.actEdit.Click += new System.EventHandler(this.actEdit_Click);
            // 
            // actTracing
            // 
            this.actTracing.Checked = true;
            this.actTracing.Name = "actTracing";
            this.actTracing.Text = "Tracing";
            this.actTracing.Click += new System.EventHandler(this.actTracing_Click);
            // 
            // actCancel
            // 
            this.actCancel.Name = "actCancel";
            this.actCancel.Text = "Cancel";
            this.actCancel.Click += new System.EventHandler(this.actCancel_Click);
            // 
            // listView
            // 
            this.listView.AllowColumnReorder = true;
            this.listView.CheckBoxes = true;
            this.listView.CustomColor = TORLAFEN.UI.View.CustomColor.Full;
            this.listView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listView.FullRowSelect = true;
            this.listView.Location = new System.Drawing.Point(0, 25);
            this.listView.Name = "listView";
            this.listView.SelectedObject = null;
            this.listView.Size = new System.Drawing.Size(414, 241);
            this.listView.SortColumn = "TracedOrder";
            this.listView.SortReverse = false;
            this.listView.TabIndex = 0;
            this.listView.UseCompatibleStateImageBehavior = false;
            this.listView.View = System.Windows.Forms.View.Details;
            this.listView.VirtualMode = true;
            this.listView.SelectedIndexChanged += new System.EventHandler(this.listView_SelectedIndexChanged);
            // 
            // TracingOrdersForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(414, 266);
            this.Controls.Add(this.listView);
            this.Controls.Add(this.toolStrip);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
            this.MaximizeBox = true;
            this.Name = "TracingOrdersForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Tracing";
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.actionList)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

		/// <summary>
		/// Lists the chart's traced orders.
		/// </summary>
		public TracingOrdersForm(TracingService TracingService)
		{
			this.TracingService = TracingService;
			InitializeComponent();
			// Binding has to come after InitializeComponent, because that is where listView is
			// created.
			listView.List = TracingService.OrderList;
		}

		public static void Execute(TracingService TracingService)
		{
			using (TracingOrdersForm dlg = new TracingOrdersForm(TracingService))
				dlg.ShowDialog();
		}

		protected override void OnClosed(EventArgs e)
		{
			this.UnselectAll();
			base.OnClosed(e);
		}

		private void UnselectAll() {
			foreach (TracedOrder order in listView.List)
				order.Inverse = false;
		}

		private void listView_SelectedIndexChanged(object sender, EventArgs e)	{
			// Clearing every order first means only the current selection stays inverse.
			this.UnselectAll();
			foreach (TracedOrder order in listView.SelectedObjects)
				order.Inverse = true;
		}

		private void actTracing_Click(object sender, EventArgs e)
		{
			TracingService.Enabled = !TracingService.Enabled;
		}

		private void actCancel_Click(object sender, EventArgs e)
		{
			foreach (TracedOrder order in listView.SelectedObjects)
				order.Cancel();
			listView.List.Reload();
		}

		private void actEdit_Click(object sender, EventArgs e)
		{
			TracedOrderForm.Execute(TracingService.Profile, listView.SelectedObject);
			listView.List.Changed(listView.SelectedObject);
			listView.List.Reload();
		}

		private void actionList_Update(object sender, EventArgs e)
		{
			TracedOrder order = listView.SelectedObject;
			// Cancel needs an order that is already placed; edit also allows a draft with no order
			// yet (Order null). Neither is allowed once the order has reached a final state.
			actCancel.Enabled = (order != null) && (order.Order != null) && !order.Order.IsFinalState;
			actEdit.Enabled = (order != null) && ((order.Order == null) || !order.Order.IsFinalState);

            actTracing.Checked = TracingService.Enabled;
		}
	}
}
