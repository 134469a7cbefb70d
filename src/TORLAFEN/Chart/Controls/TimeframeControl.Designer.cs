#region using directives

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

#endregion

namespace TORLAFEN.Chart.Controls
{
	public partial class TimeframeControl : UserControl
	{
		private IContainer components;

		private Label lblPips;

		private NumericUpDown nudPips;

		private RadioButton rbRangeBar;

		private Label label3;

		private NumericUpDown nudContracts;

		private RadioButton rbVolumeBar;

		private Label label2;

		private NumericUpDown nudTicks;

		private RadioButton rbTickBar;

		private Label label1;

		private NumericUpDown nudMins;

		private RadioButton rbBar;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
				components.Dispose();
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			lblPips = new Label();
			nudPips = new NumericUpDown();
			rbRangeBar = new RadioButton();
			label3 = new Label();
			nudContracts = new NumericUpDown();
			rbVolumeBar = new RadioButton();
			label2 = new Label();
			nudTicks = new NumericUpDown();
			rbTickBar = new RadioButton();
			label1 = new Label();
			nudMins = new NumericUpDown();
			rbBar = new RadioButton();
			( (ISupportInitialize)nudPips ).BeginInit();
			( (ISupportInitialize)nudContracts ).BeginInit();
			( (ISupportInitialize)nudTicks ).BeginInit();
			( (ISupportInitialize)nudMins ).BeginInit();
			SuspendLayout();
			// 
			// lblPips
			// 
			lblPips.AutoSize = true;
			lblPips.Location = new Point( 179, 83 );
			lblPips.Name = "lblPips";
			lblPips.Size = new Size( 26, 13 );
			lblPips.TabIndex = 25;
			lblPips.Text = "pips";
			// 
			// nudPips
			// 
			nudPips.Location = new Point( 104, 81 );
			nudPips.Maximum = new decimal( new int[] {
			100000000,
			0,
			0,
			0} );
			nudPips.Minimum = new decimal( new int[] {
			1,
			0,
			0,
			0} );
			nudPips.Name = "nudPips";
			nudPips.Size = new Size( 69, 20 );
			nudPips.TabIndex = 24;
			nudPips.TextAlign = HorizontalAlignment.Right;
			nudPips.Value = new decimal( new int[] {
			1,
			0,
			0,
			0} );
			// 
			// rbRangeBar
			// 
			rbRangeBar.AutoSize = true;
			rbRangeBar.Location = new Point( 3, 81 );
			rbRangeBar.Name = "rbRangeBar";
			rbRangeBar.Size = new Size( 78, 17 );
			rbRangeBar.TabIndex = 23;
			rbRangeBar.TabStop = true;
			rbRangeBar.Text = "Range bar:";
			rbRangeBar.UseVisualStyleBackColor = true;
			rbRangeBar.CheckedChanged += new EventHandler( rbBar_CheckedChanged );
			// 
			// label3
			// 
			label3.AutoSize = true;
			label3.Location = new Point( 179, 57 );
			label3.Name = "label3";
			label3.Size = new Size( 51, 13 );
			label3.TabIndex = 22;
			label3.Text = "contracts";
			// 
			// nudContracts
			// 
			nudContracts.Location = new Point( 104, 55 );
			nudContracts.Maximum = new decimal( new int[] {
			100000000,
			0,
			0,
			0} );
			nudContracts.Minimum = new decimal( new int[] {
			1,
			0,
			0,
			0} );
			nudContracts.Name = "nudContracts";
			nudContracts.Size = new Size( 69, 20 );
			nudContracts.TabIndex = 21;
			nudContracts.TextAlign = HorizontalAlignment.Right;
			nudContracts.Value = new decimal( new int[] {
			1,
			0,
			0,
			0} );
			// 
			// rbVolumeBar
			// 
			rbVolumeBar.AutoSize = true;
			rbVolumeBar.Location = new Point( 3, 55 );
			rbVolumeBar.Name = "rbVolumeBar";
			rbVolumeBar.Size = new Size( 95, 17 );
			rbVolumeBar.TabIndex = 20;
			rbVolumeBar.TabStop = true;
			rbVolumeBar.Text = "Volume-based:";
			rbVolumeBar.UseVisualStyleBackColor = true;
			rbVolumeBar.CheckedChanged += new EventHandler( rbBar_CheckedChanged );
			// 
			// label2
			// 
			label2.AutoSize = true;
			label2.Location = new Point( 179, 31 );
			label2.Name = "label2";
			label2.Size = new Size( 29, 13 );
			label2.TabIndex = 19;
			label2.Text = "ticks";
			// 
			// nudTicks
			// 
			nudTicks.Location = new Point( 104, 29 );
			nudTicks.Maximum = new decimal( new int[] {
			10000000,
			0,
			0,
			0} );
			nudTicks.Minimum = new decimal( new int[] {
			1,
			0,
			0,
			0} );
			nudTicks.Name = "nudTicks";
			nudTicks.Size = new Size( 69, 20 );
			nudTicks.TabIndex = 18;
			nudTicks.TextAlign = HorizontalAlignment.Right;
			nudTicks.Value = new decimal( new int[] {
			2,
			0,
			0,
			0} );
			// 
			// rbTickBar
			// 
			rbTickBar.AutoSize = true;
			rbTickBar.Location = new Point( 3, 29 );
			rbTickBar.Name = "rbTickBar";
			rbTickBar.Size = new Size( 67, 17 );
			rbTickBar.TabIndex = 17;
			rbTickBar.TabStop = true;
			rbTickBar.Text = "Tick bar:";
			rbTickBar.UseVisualStyleBackColor = true;
			rbTickBar.CheckedChanged += new EventHandler( rbBar_CheckedChanged );
			// 
			// label1
			// 
			label1.AutoSize = true;
			label1.Location = new Point( 179, 5 );
			label1.Name = "label1";
			label1.Size = new Size( 43, 13 );
			label1.TabIndex = 16;
			label1.Text = "minutes";
			// 
			// nudMins
			// 
			nudMins.Location = new Point( 104, 3 );
			nudMins.Maximum = new decimal( new int[] {
			1440,
			0,
			0,
			0} );
			nudMins.Minimum = new decimal( new int[] {
			1,
			0,
			0,
			0} );
			nudMins.Name = "nudMins";
			nudMins.Size = new Size( 69, 20 );
			nudMins.TabIndex = 15;
			nudMins.TextAlign = HorizontalAlignment.Right;
			nudMins.Value = new decimal( new int[] {
			6,
			0,
			0,
			0} );
			// 
			// rbBar
			// 
			rbBar.AutoSize = true;
			rbBar.Location = new Point( 3, 3 );
			rbBar.Name = "rbBar";
			rbBar.Size = new Size( 83, 17 );
			rbBar.TabIndex = 14;
			rbBar.TabStop = true;
			rbBar.Text = "Time-based:";
			rbBar.UseVisualStyleBackColor = true;
			rbBar.CheckedChanged += new EventHandler( rbBar_CheckedChanged );
			// 
			// TimeframeControl
			// 
			AutoScaleDimensions = new SizeF( 6F, 13F );
			AutoScaleMode = AutoScaleMode.Font;
			Controls.Add( this.lblPips );
			Controls.Add( this.nudPips );
			Controls.Add( this.rbRangeBar );
			Controls.Add( this.label3 );
			Controls.Add( this.nudContracts );
			Controls.Add( this.rbVolumeBar );
			Controls.Add( this.label2 );
			Controls.Add( this.nudTicks );
			Controls.Add( this.rbTickBar );
			Controls.Add( this.label1 );
			Controls.Add( this.nudMins );
			Controls.Add( this.rbBar );
			Name = "TimeframeControl";
			Size = new Size( 232, 106 );
			( (ISupportInitialize)nudPips ).EndInit();
			( (ISupportInitialize)nudContracts ).EndInit();
			( (ISupportInitialize)nudTicks ).EndInit();
			( (ISupportInitialize)nudMins ).EndInit();
			ResumeLayout( false );
			PerformLayout();
		}
	}
}
