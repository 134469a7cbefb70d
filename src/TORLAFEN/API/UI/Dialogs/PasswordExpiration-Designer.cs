/*
 * Designer layout for the password-expiration dialog: a title label, a link label whose link spans
 * ten characters from index 44, and Change Now (OK, accept) and Cancel buttons.
 */
using System.Windows.Forms;

namespace TORLAFEN.API.UI.Dialogs
{
	partial class PasswordExpiration
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Designer generated code

		private void InitializeComponent()
		{
			lbTitle = new System.Windows.Forms.Label();
			linkLabel1 = new System.Windows.Forms.LinkLabel();
			btChange = new System.Windows.Forms.Button();
			btCancel = new System.Windows.Forms.Button();
			SuspendLayout();
			// 
			// lbTitle
			// 
			lbTitle.Location = new System.Drawing.Point(12, 14);
			lbTitle.Name = "lbTitle";
			lbTitle.Size = new System.Drawing.Size(252, 15);
			lbTitle.TabIndex = 0;
			lbTitle.Text = "Your password will expire in  5 days.";
			lbTitle.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// linkLabel1
			// 
			linkLabel1.LinkArea = new System.Windows.Forms.LinkArea(44, 10);
			linkLabel1.Location = new System.Drawing.Point(12, 42);
			linkLabel1.Name = "linkLabel1";
			linkLabel1.Size = new System.Drawing.Size(252, 31);
			linkLabel1.TabIndex = 1;
			linkLabel1.TabStop = true;
			linkLabel1.Text = "Press 'Change now' button to open web page (copy link) for changing password";
			linkLabel1.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			linkLabel1.UseCompatibleTextRendering = true;
			linkLabel1.LinkClicked += this.linkLabel1_LinkClicked;
			// 
			// btChange
			// 
			btChange.DialogResult = System.Windows.Forms.DialogResult.OK;
			btChange.Location = new System.Drawing.Point(51, 88);
			btChange.Name = "btChange";
			btChange.Size = new System.Drawing.Size(94, 23);
			btChange.TabIndex = 2;
			btChange.Text = "Change Now";
			btChange.UseVisualStyleBackColor = true;
			// 
			// btCancel
			// 
			btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			btCancel.Location = new System.Drawing.Point(151, 88);
			btCancel.Name = "btCancel";
			btCancel.Size = new System.Drawing.Size(75, 23);
			btCancel.TabIndex = 3;
			btCancel.Text = "Cancel";
			btCancel.UseVisualStyleBackColor = true;
			// 
			// PasswordExpiration
			// 
			AcceptButton = btChange;
			AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			CancelButton = btCancel;
			ClientSize = new System.Drawing.Size(276, 126);
			Controls.Add(btCancel);
			Controls.Add(btChange);
			Controls.Add(linkLabel1);
			Controls.Add(lbTitle);
			Name = "PasswordExpiration";
			Text = "Password Expiration";
			ResumeLayout(false);
		}

		#endregion

		private System.Windows.Forms.Label lbTitle;
		private System.Windows.Forms.LinkLabel linkLabel1;
		private System.Windows.Forms.Button btChange;
		private System.Windows.Forms.Button btCancel;
	}
}
