/*
 * A user control that keeps three views of one offset in step: a whole tick count in a spinner,
 * the price (ticks times the contract's tick size) and the currency amount (price times contract
 * size). Each control's change handler recomputes the other two. Tick limits set through MinValue
 * and MaxValue are copied to the price and currency boxes. The handlers and limit setters read
 * Contract, so it is set through the second constructor.
 */
using System;
using System.Windows.Forms;
using TORLAFEN.API.UI.Controls;

namespace TORLAFEN.API.UI
{
	public class FactorEditorControl : System.Windows.Forms.UserControl
	{
		private TORLAFEN.API.UI.Controls.PriceEditBox pePrice;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label lbCurrency;
		private TORLAFEN.API.UI.Controls.PriceEditBox peCurrency;
		private System.Windows.Forms.NumericUpDown udTicks;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public FactorEditorControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}
		private TORLAFEN.API.Contract Contract;
		public FactorEditorControl(TORLAFEN.API.Contract contract) : this()
		{
			this.Contract = contract;
			pePrice.setParameters(contract, 0);
			peCurrency.setParameters(2, 0, (contract.ContractSize*contract.TickSize), 0);
			// The range setters read Contract, so they run only after it is assigned; they also
			// set matching price and currency limits.
			MinValue = -100;
			MaxValue = 100;
		}
		private void udTicks_ValueChanged(object sender, System.EventArgs e)
		{
			int value = (int)udTicks.Value;
			pePrice.Price = value*Contract.TickSize;
			peCurrency.Price = pePrice.Price*Contract.ContractSize;
		}

		private void pePrice_TextChanged(object sender, System.EventArgs e)
		{
			// The price is rounded to the nearest tick and clamped, since NumericUpDown.Value
			// rejects values outside its range. For example, a price of 0.37 with a tick size of
			// 0.25 is 1.48 ticks, which rounds to 1.
			udTicks.Value = Constrain(udTicks, (decimal)Math.Round(pePrice.Price/Contract.TickSize));
			peCurrency.Price = pePrice.Price*Contract.ContractSize;
		}

		private void peCurrency_TextChanged(object sender, System.EventArgs e)
		{
			// Currency becomes a price first, then ticks. For example, 50 with a contract size of
			// 100 is a price of 0.5.
			pePrice.Price = peCurrency.Price/Contract.ContractSize;
			udTicks.Value = Constrain(udTicks, (decimal)Math.Round(pePrice.Price/Contract.TickSize));
		}
		/// <summary>
		/// Returns the value limited to the control's Minimum and Maximum, or unchanged if the
		/// control is null.
		/// </summary>
		private decimal Constrain(NumericUpDown control, decimal value)
		{
			if(control!=null)
			{
				if(value<control.Minimum) 
				{
					value = control.Minimum;
				}
				if(value>control.Maximum) 
				{
					value = control.Maximum;
				}
			}
			return value;
		}
		public int Value 
		{
			get
			{
				return (int)udTicks.Value;
			}
			set
			{
				udTicks.Value = Constrain(udTicks, value);
				// Called directly because ValueChanged does not fire when the limited value equals
				// the current one.
				udTicks_ValueChanged(udTicks,null);
			}
		}
		public int MinValue
		{
			get
			{
				return (int)udTicks.Minimum;
			}
			set
			{
				udTicks.Minimum = value;
				// For example, -100 ticks at a tick size of 0.25 gives a price limit of -25.
				pePrice.MinValue = (double)udTicks.Minimum*Contract.TickSize;
				peCurrency.MinValue = pePrice.MinValue*Contract.ContractSize;
			}
		}
		public int MaxValue
		{
			get
			{
				return (int)udTicks.Maximum;
			}
			set
			{
				udTicks.Maximum = value;
				pePrice.MaxValue = (double)udTicks.Maximum*Contract.TickSize;
				peCurrency.MaxValue = pePrice.MaxValue*Contract.ContractSize;
			}
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if(disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FactorEditorControl));
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.lbCurrency = new System.Windows.Forms.Label();
			this.pePrice = new TORLAFEN.API.UI.Controls.PriceEditBox();
			this.peCurrency = new TORLAFEN.API.UI.Controls.PriceEditBox();
			this.udTicks = new System.Windows.Forms.NumericUpDown();
			((System.ComponentModel.ISupportInitialize)(this.udTicks)).BeginInit();
			this.SuspendLayout();
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// lbCurrency
			// 
			resources.ApplyResources(this.lbCurrency, "lbCurrency");
			this.lbCurrency.Name = "lbCurrency";
			// 
			// pePrice
			// 
			this.pePrice.ForeColor = System.Drawing.SystemColors.WindowText;
			resources.ApplyResources(this.pePrice, "pePrice");
			this.pePrice.MaxValue = 1000000000;
			this.pePrice.MinValue = -1000000000;
			this.pePrice.Name = "pePrice";
			this.pePrice.Price = 0;
			this.pePrice.TextChanged += new System.EventHandler(this.pePrice_TextChanged);
			// 
			// peCurrency
			// 
			this.peCurrency.ForeColor = System.Drawing.SystemColors.WindowText;
			resources.ApplyResources(this.peCurrency, "peCurrency");
			this.peCurrency.MaxValue = 1000000000;
			this.peCurrency.MinValue = -1000000000;
			this.peCurrency.Name = "peCurrency";
			this.peCurrency.Price = 0;
			this.peCurrency.TextChanged += new System.EventHandler(this.peCurrency_TextChanged);
			// 
			// udTicks
			// 
			resources.ApplyResources(this.udTicks, "udTicks");
			this.udTicks.Minimum = new decimal(new int[] {
			100,
			0,
			0,
			-2147483648});
			this.udTicks.Name = "udTicks";
			this.udTicks.ValueChanged += new System.EventHandler(this.udTicks_ValueChanged);
			// 
			// FactorEditorControl
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.udTicks);
			this.Controls.Add(this.peCurrency);
			this.Controls.Add(this.pePrice);
			this.Controls.Add(this.lbCurrency);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label1);
			this.Name = "FactorEditorControl";
			((System.ComponentModel.ISupportInitialize)(this.udTicks)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}
}
