namespace TORLAFEN.API.UI.Dialogs
{
	partial class CustomCompoundInfoDialog
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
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
			this.rtbInfo = new TORLAFEN.UI.Controls.ScrollableRichTextBox();
			this.pnlBottom = new System.Windows.Forms.Panel();
			this.btnOK = new System.Windows.Forms.Button();
			this.pnlBack = new System.Windows.Forms.Panel();
			this.pnlBottom.SuspendLayout();
			this.pnlBack.SuspendLayout();
			this.SuspendLayout();
			// 
			// rtbInfo
			// 
			this.rtbInfo.BackColor = System.Drawing.SystemColors.Control;
			this.rtbInfo.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.rtbInfo.ContentAutoSize = true;
			this.rtbInfo.DetectUrls = true;
			this.rtbInfo.Dock = System.Windows.Forms.DockStyle.Top;
			this.rtbInfo.Location = new System.Drawing.Point(10, 10);
			this.rtbInfo.Margin = new System.Windows.Forms.Padding(10);
			this.rtbInfo.Name = "rtbInfo";
			this.rtbInfo.ReadOnly = true;
			this.rtbInfo.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.None;
			this.rtbInfo.Size = new System.Drawing.Size(543, 13);
			this.rtbInfo.TabIndex = 0;
			this.rtbInfo.Text = "";
			this.rtbInfo.LinkToolTipRequest += new System.EventHandler<TORLAFEN.UI.Controls.ToolTipRequestEventArgs>(this.rtbInfo_LinkToolTipRequest);
			this.rtbInfo.LinkClicked += new System.Windows.Forms.LinkClickedEventHandler(this.rtbInfo_LinkClicked);
			// 
			// pnlBottom
			// 
			this.pnlBottom.Controls.Add(this.btnOK);
			this.pnlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.pnlBottom.Location = new System.Drawing.Point(0, 54);
			this.pnlBottom.Name = "pnlBottom";
			this.pnlBottom.Size = new System.Drawing.Size(563, 39);
			this.pnlBottom.TabIndex = 1;
			// 
			// btnOK
			// 
			this.btnOK.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(243, 8);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(76, 23);
			this.btnOK.TabIndex = 0;
			this.btnOK.Text = "OK";
			this.btnOK.UseVisualStyleBackColor = true;
			// 
			// pnlBack
			// 
			this.pnlBack.Controls.Add(this.rtbInfo);
			this.pnlBack.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pnlBack.Location = new System.Drawing.Point(0, 0);
			this.pnlBack.Name = "pnlBack";
			this.pnlBack.Padding = new System.Windows.Forms.Padding(10);
			this.pnlBack.Size = new System.Drawing.Size(563, 54);
			this.pnlBack.TabIndex = 2;
			// 
			// CustomCompoundInfoDialog
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnOK;
			this.ClientSize = new System.Drawing.Size(563, 93);
			this.Controls.Add(this.pnlBack);
			this.Controls.Add(this.pnlBottom);
			this.Name = "CustomCompoundInfoDialog";
			this.StoreParameters = false;
			this.Text = "Custom Compound Info";
			this.pnlBottom.ResumeLayout(false);
			this.pnlBack.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		#endregion

		private TORLAFEN.UI.Controls.ScrollableRichTextBox rtbInfo;
		private System.Windows.Forms.Panel pnlBottom;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Panel pnlBack;
	}
}
