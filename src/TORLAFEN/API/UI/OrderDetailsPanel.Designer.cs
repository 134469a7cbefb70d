using System.ComponentModel;
using System.Windows.Forms;
using TORLAFEN.Data;
using TORLAFEN.UI;
using TORLAFEN.UI.Actions;
using TORLAFEN.UI.Layout;

namespace TORLAFEN.API.UI {
	[BusinessPanel("Order Details")]
	public class OrderDetailsPanel : qvOrderDetailsPanel {
		private System.ComponentModel.IContainer components;
		// Commands
		protected ActionGroup grpOrder;
		protected ActionGroup grpCommand;
		protected Action actAccept;
		protected Action actReject;
		protected Action actCancel;
		protected Action actModify;
		protected Action actAcceptCmd;
		protected Action actRejectCmd;
		protected ActionGroup grpFill;
		protected Action actAddFill;
		protected Action actCancelFill;
		protected Action actComplete;

		public OrderDetailsPanel() {
			InitializeComponent();
			if (_LastActivePanel == null || _LastActivePanel.IsDisposed)
				_LastActivePanel = this;
		}
		protected internal override void OnShow() {
			base.OnShow();
			Hub.Instance.SelectedOrder.OnPropertyChanged += SelectedOrder_OnPropertyChanged;
			if (_LastActivePanel == this)
				ListView.List.Load(Hub.Instance.SelectedOrder.Value);
		}
		protected internal override void OnHide() {
			Hub.Instance.SelectedOrder.OnPropertyChanged -= SelectedOrder_OnPropertyChanged;
			base.OnHide();
		}

		protected override void OnEnter(System.EventArgs e) {
			base.OnEnter(e);
			_LastActivePanel = this;
		}
		void SelectedOrder_OnPropertyChanged(Order value) {
			if (_LastActivePanel == this) {
				ListView.List.Load(value);
				Text = value != null ? value.ToString() : TORLAFEN.UI.Resources.Localize("Order Details");
			}
			actionList.ForceUpdate();
		}

		private void actionList_Update(object sender, System.EventArgs e) {
			var isAdmin = TORLAFENClient.Global.Administrator.IsAdmin;
			var order = Hub.Instance.SelectedOrder.Value;
			var detail = ListView.SelectedObject;
			// order commands
			actAccept.Enabled = actReject.Enabled = isAdmin && order != null && (order.CurrentState == OrderState.Opening || order.CurrentState == OrderState.New);
			actComplete.Enabled = isAdmin && order != null && !order.IsFinalState && order.CurrentState != OrderState.Opening;
			actModify.Enabled = actCancel.Enabled = order != null && !order.IsFinalState;
			var cmd = detail != null ? detail.Command : null;
			actAcceptCmd.Enabled = actRejectCmd.Enabled = isAdmin && cmd != null && cmd.State == CommandState.Sent;
			// order fill
			actAddFill.Enabled = isAdmin && order != null;
			actCancelFill.Enabled = isAdmin && detail != null && detail.Fill != null && detail.Fill.Active;
		}

		private void actAccept_Click(object sender, System.EventArgs e) {
			var order = Hub.Instance.SelectedOrder.Value;
			if (order != null)
				TORLAFENClient.Global.AcceptOrder(order);
		}

		private void actAcceptCmd_Click(object sender, System.EventArgs e) {
			if (ListView.SelectedObject.Command != null)
				TORLAFENClient.Global.AcceptCommand(ListView.SelectedObject.Command);
		}

		private void actAddFill_Click(object sender, System.EventArgs e) {
			FillDialog.Execute(Hub.Instance.SelectedOrder.Value);
		}

		private void actCancel_Click(object sender, System.EventArgs e) {
			Hub.Instance.CancelOrder(Hub.Instance.SelectedOrder.Value);
		}

		private void actCancelFill_Click(object sender, System.EventArgs e) {
			if (ListView.SelectedObject.Fill != null)
				TORLAFENClient.Global.CancelFill(ListView.SelectedObject.Fill);
		}

		private void actModify_Click(object sender, System.EventArgs e) {
			ActivateOrderPanel();
		}

		private static System.Type AbbreviatedOrderPanelT = typeof(OrderEntry);
		public static void RegisterOrderPanel<TOrderPanel>() where TOrderPanel: OrderEntry {
			AbbreviatedOrderPanelT = typeof(TOrderPanel);
		}
		protected virtual void ActivateOrderPanel() {
			(ViewManager.Manager.Activate(AbbreviatedOrderPanelT) as OrderEntry).ShowOrder(Hub.Instance.SelectedOrder.Value);
		}

		private void actReject_Click(object sender, System.EventArgs e) {
			string reason = TORLAFEN.UI.InputBox.ExecuteLocalized("Reject Order", "Please enter comments:", "");
			if (reason != null)
				TORLAFENClient.Global.RejectOrder(Hub.Instance.SelectedOrder.Value, reason);
		}

		private void actRejectCmd_Click(object sender, System.EventArgs e) {
			string reason = TORLAFEN.UI.InputBox.ExecuteLocalized("Reject Command", "Please enter comments:", "");
			if (reason != null)
				TORLAFENClient.Global.RejectCommand(ListView.SelectedObject.Command, reason);
		}

		private void actComplete_Click(object sender, System.EventArgs e) {
			TORLAFENClient.Global.CompleteOrder(Hub.Instance.SelectedOrder.Value, "");
		}

		private void _ListView_SelectedIndexChanged(object sender, System.EventArgs e) {
			actionList.ForceUpdate();
		}

		protected override void Dispose(bool disposing) {
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			var resources = new System.ComponentModel.ComponentResourceManager(typeof(OrderDetailsPanel));
			this.grpOrder = new TORLAFEN.UI.Actions.ActionGroup();
			this.actAccept = new TORLAFEN.UI.Actions.Action();
			this.actReject = new TORLAFEN.UI.Actions.Action();
			this.actCancel = new TORLAFEN.UI.Actions.Action();
			this.actModify = new TORLAFEN.UI.Actions.Action();
			this.actComplete = new TORLAFEN.UI.Actions.Action();
			this.grpCommand = new TORLAFEN.UI.Actions.ActionGroup();
			this.actAcceptCmd = new TORLAFEN.UI.Actions.Action();
			this.actRejectCmd = new TORLAFEN.UI.Actions.Action();
			this.grpFill = new TORLAFEN.UI.Actions.ActionGroup();
			this.actAddFill = new TORLAFEN.UI.Actions.Action();
			this.actCancelFill = new TORLAFEN.UI.Actions.Action();
			((System.ComponentModel.ISupportInitialize)(this.actionList)).BeginInit();
			this.SuspendLayout();
			// 
			// ListView
			// 
			this.ListView.SelectedIndexChanged += new System.EventHandler(this._ListView_SelectedIndexChanged);
			// 
			// actionList
			// 
			this.actionList.ActionGroups.Add(this.grpOrder);
			this.actionList.ActionGroups.Add(this.grpCommand);
			this.actionList.ActionGroups.Add(this.grpFill);
			this.actionList.Update += new System.EventHandler(this.actionList_Update);
			// 
			// grpOrder
			// 
			this.grpOrder.Actions.Add(this.actAccept);
			this.grpOrder.Actions.Add(this.actReject);
			this.grpOrder.Actions.Add(this.actCancel);
			this.grpOrder.Actions.Add(this.actModify);
			this.grpOrder.Actions.Add(this.actComplete);
			this.grpOrder.Name = "grpOrder";
			resources.ApplyResources(this.grpOrder, "grpOrder");
			// 
			// actAccept
			// 
			this.actAccept.Name = "actAccept";
			resources.ApplyResources(this.actAccept, "actAccept");
			this.actAccept.Click += new System.EventHandler(this.actAccept_Click);
			// 
			// actReject
			// 
			this.actReject.Name = "actReject";
			resources.ApplyResources(this.actReject, "actReject");
			this.actReject.Click += new System.EventHandler(this.actReject_Click);
			// 
			// actCancel
			// 
			this.actCancel.Name = "actCancel";
			resources.ApplyResources(this.actCancel, "actCancel");
			this.actCancel.Click += new System.EventHandler(this.actCancel_Click);
			// 
			// actModify
			// 
			this.actModify.Name = "actModify";
			resources.ApplyResources(this.actModify, "actModify");
			this.actModify.Click += new System.EventHandler(this.actModify_Click);
			// 
			// actComplete
			// 
			this.actComplete.Name = "actComplete";
			resources.ApplyResources(this.actComplete, "actComplete");
			this.actComplete.Click += new System.EventHandler(this.actComplete_Click);
			// 
			// grpCommand
			// 
			this.grpCommand.Actions.Add(this.actAcceptCmd);
			this.grpCommand.Actions.Add(this.actRejectCmd);
			this.grpCommand.Name = "grpCommand";
			resources.ApplyResources(this.grpCommand, "grpCommand");
			// 
			// actAcceptCmd
			// 
			this.actAcceptCmd.Name = "actAcceptCmd";
			resources.ApplyResources(this.actAcceptCmd, "actAcceptCmd");
			this.actAcceptCmd.Click += new System.EventHandler(this.actAcceptCmd_Click);
			// 
			// actRejectCmd
			// 
			this.actRejectCmd.Name = "actRejectCmd";
			resources.ApplyResources(this.actRejectCmd, "actRejectCmd");
			this.actRejectCmd.Click += new System.EventHandler(this.actRejectCmd_Click);
			// 
			// grpFill
			// 
			this.grpFill.Actions.Add(this.actAddFill);
			this.grpFill.Actions.Add(this.actCancelFill);
			this.grpFill.Name = "grpFill";
			resources.ApplyResources(this.grpFill, "grpFill");
			// 
			// actAddFill
			// 
			this.actAddFill.Name = "actAddFill";
			resources.ApplyResources(this.actAddFill, "actAddFill");
			this.actAddFill.Click += new System.EventHandler(this.actAddFill_Click);
			// 
			// actCancelFill
			// 
			this.actCancelFill.Name = "actCancelFill";
			resources.ApplyResources(this.actCancelFill, "actCancelFill");
			this.actCancelFill.Click += new System.EventHandler(this.actCancelFill_Click);
			// 
			// OrderDetailsPanel
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Name = "OrderDetailsPanel";
			((System.ComponentModel.ISupportInitialize)(this.actionList)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
		private static OrderDetailsPanel _LastActivePanel;
	}
	public class qvOrderDetailsPanel: QuickViewPanel<Views.OrderDetailListView> {
	}
}
