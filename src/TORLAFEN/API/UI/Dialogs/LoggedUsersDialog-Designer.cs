/*
 * Designer half of the logged-users dialog. InitializeComponent builds the controls, applies their
 * text and layout from resources, and wires selection, click and checkbox events to handlers in
 * the other half, which later toggle these fields.
 */
using System;
using TORLAFEN.UI.View;

namespace TORLAFEN.API.UI.Dialogs
{
	partial class LoggedUsersDialog
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			// The null check keeps Dispose from throwing while no container was ever created.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary>
		/// btOk is both AcceptButton and CancelButton, so Enter and Esc both close with OK.
		/// Selection changes in listView drive Disconnect's enabled state.
		/// </summary>
		private void InitializeComponent()
		{
			var resources = new System.ComponentModel.ComponentResourceManager(typeof(LoggedUsersDialog));
			this.label1 = new System.Windows.Forms.Label();
			this.listView = new TORLAFEN.API.UI.Dialogs.LoggedUsersListView();
			this.btOk = new System.Windows.Forms.Button();
			this.btDisconnect = new System.Windows.Forms.Button();
			this.chbShowOnStart = new System.Windows.Forms.CheckBox();
			this.labelForce = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// listView
			// 
			this.listView.AllowColumnReorder = true;
			resources.ApplyResources(this.listView, "listView");
			this.listView.CustomColor = TORLAFEN.UI.View.CustomColor.Value1;
			this.listView.FullRowSelect = true;
			this.listView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.listView.Name = "listView";
			this.listView.SelectedObject = null;
			this.listView.SortColumn = "LoggedUserClient";
			this.listView.SortReverse = false;
			this.listView.UseCompatibleStateImageBehavior = false;
			this.listView.View = System.Windows.Forms.View.Details;
			this.listView.VirtualMode = true;
			this.listView.OnSelectedObjectsChanged += new System.EventHandler(this.listView_OnSelectedObjectsChanged);
			// 
			// btOk
			// 
			resources.ApplyResources(this.btOk, "btOk");
			this.btOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btOk.Name = "btOk";
			this.btOk.UseVisualStyleBackColor = true;
			// 
			// btDisconnect
			// 
			resources.ApplyResources(this.btDisconnect, "btDisconnect");
			this.btDisconnect.Name = "btDisconnect";
			this.btDisconnect.UseVisualStyleBackColor = true;
			this.btDisconnect.Click += new System.EventHandler(this.btDisconnect_Click);
			// 
			// chbShowOnStart
			// 
			resources.ApplyResources(this.chbShowOnStart, "chbShowOnStart");
			this.chbShowOnStart.Name = "chbShowOnStart";
			this.chbShowOnStart.UseVisualStyleBackColor = true;
			this.chbShowOnStart.CheckedChanged += new System.EventHandler(this.chbShowOnStart_CheckedChanged);
			// 
			// labelForce
			// 
			resources.ApplyResources(this.labelForce, "labelForce");
			this.labelForce.Name = "labelForce";
			// 
			// LoggedUsersDialog
			// 
			this.AcceptButton = this.btOk;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btOk;
			this.Controls.Add(this.labelForce);
			this.Controls.Add(this.chbShowOnStart);
			this.Controls.Add(this.btDisconnect);
			this.Controls.Add(this.btOk);
			this.Controls.Add(this.listView);
			this.Controls.Add(this.label1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
			this.Name = "LoggedUsersDialog";
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		private System.Windows.Forms.Label label1;
		private API.UI.Dialogs.LoggedUsersListView listView;
		private System.Windows.Forms.Button btOk;
		private System.Windows.Forms.Button btDisconnect;
		private System.Windows.Forms.CheckBox chbShowOnStart;
		/// <summary>
		/// ShowLoggedUsers makes this visible after a failed login.
		/// </summary>
		private System.Windows.Forms.Label labelForce;
	}
}
