/*
 * A panel that lets the user manage the shared message queue held by CaptureManager.Instance,
 * using a "Messages" action group with Clear and Remove actions. Clear empties the whole queue,
 * and Remove deletes only the messages selected in the list view. Both ask the user to confirm
 * first. The panel also registers its list view for drag, drop and DDE linking of TSMessage items.
 */
namespace TORLAFEN.DalraTor.UI
{
	using System;
	using System.Collections.Generic;
	using System.Windows.Forms;
	using TORLAFEN.API;
	using TORLAFEN.DalraTor;
	using TORLAFEN.UI;
	using TORLAFEN.UI.Actions;
	using TORLAFEN.UI.Controls;
	using TORLAFEN.UI.Layout;
	using TORLAFEN.UI.View;
	using TORLAFEN.API.UI.Controls;

	[BusinessPanel("AutoX Queued Messages", MultipleMode = MultipleMode.Single, SuperCategory = "AutoX")]
	public class QueuedMessagesPanel : qvTSMessagesPanel, IDropDragDdeLinkView
	{
		private System.ComponentModel.IContainer components;
		private TORLAFEN.UI.Actions.ActionGroup groupMessages;
		private TORLAFEN.UI.Actions.Action actClear;
		private System.Windows.Forms.ContextMenuStrip contextMenuStrip;
		private TORLAFEN.UI.Actions.Action actRemove;

		public QueuedMessagesPanel()
		{
			InitializeComponent();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.groupMessages = new TORLAFEN.UI.Actions.ActionGroup();
			this.actClear = new TORLAFEN.UI.Actions.Action();
			this.actRemove = new TORLAFEN.UI.Actions.Action();
			this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
			((System.ComponentModel.ISupportInitialize)(this.actionList)).BeginInit();
			this.SuspendLayout();
			// 
			// _ListView
			// 
			this._ListView.ContextMenuStrip = this.contextMenuStrip;
			this._ListView.Size = new System.Drawing.Size(176, 95);
			// 
			// actionList
			// 
			this.actionList.ActionGroups.Add(this.groupMessages);
			// 
			// groupMessages
			// 
			this.groupMessages.Actions.AddRange(new TORLAFEN.UI.Actions.Action[] {
				this.actClear,
				this.actRemove});
			this.groupMessages.Name = "groupMessages";
			this.groupMessages.Text = "Messages";
			// 
			// actClear
			// 
			this.actClear.CaseEditor = null;
			this.actClear.Name = "actClear";
			this.actClear.Text = "Clear";
			this.actClear.ToolTipText = "Remove all messages";
			this.actClear.Click += new System.EventHandler(this.actClear_Click);
			// 
			// actRemove
			// 
			this.actRemove.CaseEditor = null;
			this.actRemove.Name = "actRemove";
			this.actRemove.Text = "Remove";
			this.actRemove.ToolTipText = "Remove selected messages";
			this.actRemove.Click += new System.EventHandler(this.actRemove_Click);
			// 
			// contextMenuStrip
			// 
			this.contextMenuStrip.Name = "contextMenuStrip";
			this.contextMenuStrip.Size = new System.Drawing.Size(61, 4);
			// 
			// QueuedMessagesPanel
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.Name = "QueuedMessagesPanel";
			this.Controls.SetChildIndex(this._ListView, 0);
			((System.ComponentModel.ISupportInitialize)(this.actionList)).EndInit();
			this.ResumeLayout(false);
		}

		public override ContextMenuStrip ContextMenu
		{
			get { return this.contextMenuStrip; }
		}

		#region IDropDragDdeLink Members

		public void Initialize(IDropDragDdeLinkSupport support)
		{
			// Each message is keyed by its ID as a string, and the field names that follow are
			// passed along to the registration.
			support.Register<TSMessage, TSMessageExtList>(this.ListView, (msg) =>
			{
				return msg.ID.ToString();
			} , "Signal", "Workspace", "Interval", "ReportType", "Timespan", "Symbol", "TSOrder");
		}

		#endregion

		private void actClear_Click(object sender, EventArgs e)
		{
			// If the user declines, the method returns and the queue is left unchanged.
			if (MessageDialog.Confirm("Are you sure you want to clear queue", "AutoX Queue", true) == false)
				return;

			CaptureManager.Instance.MessageQueue.Clear();
		}

		private void actRemove_Click(object sender, EventArgs e)
		{
			// The selection is copied into a separate list so the removal loop works on a fixed
			// set. An empty selection returns before any dialog appears.
			List<TSMessage> messages = new List<TSMessage>(this.ListView.SelectedObjects);
			if (messages.Count == 0)
				return;

			if (MessageDialog.Confirm("Are you sure you want to remove selected messages", "AutoX Queue", true) == false)
				return;

			foreach (TSMessage m in messages)
				CaptureManager.Instance.MessageQueue.Remove(m);
		}
	}
}
