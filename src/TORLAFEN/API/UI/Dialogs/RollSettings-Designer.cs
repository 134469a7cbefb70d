/*
 * Designer layout for roll settings: a "Days to warning" label beside a NumericUpDown capped at 30
 * (default minimum 0), and a checkbox for not offering to roll short options.
 */
using System.Windows.Forms;

namespace TORLAFEN.API.UI.Dialogs
{
	partial class RollSettings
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

		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.chbRollShortOptions = new System.Windows.Forms.CheckBox();
			this.edDays = new System.Windows.Forms.NumericUpDown();
			((System.ComponentModel.ISupportInitialize)(this.edDays)).BeginInit();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(14, 19);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(86, 13);
			this.label1.TabIndex = 2;
			this.label1.Text = "Days to warning:";
			// 
			// chbRollShortOptions
			// 
			this.chbRollShortOptions.AutoSize = true;
			this.chbRollShortOptions.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.chbRollShortOptions.Location = new System.Drawing.Point(13, 46);
			this.chbRollShortOptions.Name = "chbRollShortOptions";
			this.chbRollShortOptions.Size = new System.Drawing.Size(173, 17);
			this.chbRollShortOptions.TabIndex = 3;
			this.chbRollShortOptions.Text = "Do not offer to roll short options";
			this.chbRollShortOptions.UseVisualStyleBackColor = true;
			// 
			// edDays
			// 
			this.edDays.Location = new System.Drawing.Point(146, 17);
			this.edDays.Maximum = new decimal(new int[] {
            30,
            0,
            0,
            0});
			this.edDays.Name = "edDays";
			this.edDays.Size = new System.Drawing.Size(42, 20);
			this.edDays.TabIndex = 4;
			// 
			// RollSettings
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(220, 112);
			this.Controls.Add(this.edDays);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.chbRollShortOptions);
			this.Name = "RollSettings";
			this.Text = "Roll Settings";
			this.Controls.SetChildIndex(this.chbRollShortOptions, 0);
			this.Controls.SetChildIndex(this.label1, 0);
			this.Controls.SetChildIndex(this.edDays, 0);
			((System.ComponentModel.ISupportInitialize)(this.edDays)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.CheckBox chbRollShortOptions;
		private System.Windows.Forms.NumericUpDown edDays;
	}
}
