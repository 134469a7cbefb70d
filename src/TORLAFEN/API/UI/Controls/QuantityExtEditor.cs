/*
 * Lets a user enter a size either as a whole share count or as a two-decimal amount, chosen by two
 * radio buttons beside a numeric editor. Switching mode resets the value to zero and changes the
 * decimal places, so callers set the mode before the value. Every value change is re-raised as
 * QtyChanged.
 */
#region Using directives

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Globalization;

#endregion

namespace TORLAFEN.API.UI.Controls
{
	/// <summary>
	/// Summary description for QuantityExtEditor.
	/// </summary>
	[ToolboxBitmap(typeof(NumericUpDown))]
	public class QuantityExtEditor : System.Windows.Forms.UserControl
	{
        System.Windows.Forms.NumericUpDown edQty;
		System.Windows.Forms.RadioButton rbShares;
		System.Windows.Forms.RadioButton rbAmount;
		private System.ComponentModel.Container components = null;

        public QuantityExtEditor()
		{
			InitializeComponent();
            // Runs after InitializeComponent, so these limits replace the designer's Maximum;
            // values below zero or above int.MaxValue passed to Qty or SetQuantity make
            // NumericUpDown throw.
            edQty.Minimum = 0;
            edQty.Maximum = int.MaxValue;
		}

        #region Public Props

        public event EventHandler QtyChanged;

        public bool IsEmpty
        {
            get { return edQty.Value == 0; }
        }

        public string SharesLabel
        {
            get { return rbShares.Text; }
            set { rbShares.Text = value; }
        }

        public decimal Qty
        {
            get { return edQty.Value; }
            set { edQty.Value = value; }
        }

        public bool IsAmount
        {
            get { return rbAmount.Checked; }
            set
            {
                // Checking one radio button unchecks the other, which raises rbAmount's
                // CheckedChanged and clears the value.
                if (value)
                    rbAmount.Checked = true;
                else
                    rbShares.Checked = true;
            }
        }
        #endregion

        #region Public Methods
		public void SetAmount(decimal value)
        {
            // Mode goes first because switching mode zeroes the value, so a Qty set before it
            // would be lost.
            IsAmount = true;
            Qty = value;
        }

		public void SetQuantity(int value)
        {
            IsAmount = false;
            Qty = value;
        }

        public void UpdateMaxQty()
        {
        }

        public void SetMultiplier(int mult)
        {
        }

        #endregion

        #region protected methods

        private void rbAmount_CheckedChanged(object sender, System.EventArgs e)
        {
            edQty.Value = 0;
            // Fires on both checking and unchecking; for example, switching from amount to shares
            // turns 12.50 into 0 shown with no decimals.
            edQty.DecimalPlaces = IsAmount ? 2 : 0;
        }

        private void edQty_ValueChanged(object sender, System.EventArgs e)
        {
            if (QtyChanged != null)
                QtyChanged(this, e);
        }

        private void rbAmount_Enter(object sender, System.EventArgs e)
        {
            System.Windows.Forms.RadioButton rb = (System.Windows.Forms.RadioButton)sender;
            // The entered button is raised above the other one, then the editor above both,
            // keeping the editor topmost.
            rb.BringToFront();
            edQty.BringToFront();
        }

        private void rbAmount_Click(object sender, System.EventArgs e)
        {
            edQty.Select();
            // Selects the integer part for quick retyping: 12.50 with a "." separator gives pos 2
            // and selects "12"; with no separator the whole text is selected.
            int pos = edQty.Value.ToString().IndexOf(System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
            edQty.Select(0, pos > -1 ? pos : edQty.Value.ToString().Length);

        }

        #endregion

		#region Component Designer generated code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(QuantityExtEditor));
            this.rbShares = new System.Windows.Forms.RadioButton();
            this.rbAmount = new System.Windows.Forms.RadioButton();
            this.edQty = new System.Windows.Forms.NumericUpDown();
            ((System.ComponentModel.ISupportInitialize)(this.edQty)).BeginInit();
            this.SuspendLayout();
            // 
            // rbShares
            // 
            resources.ApplyResources(this.rbShares, "rbShares");
            this.rbShares.Checked = true;
            this.rbShares.Name = "rbShares";
            this.rbShares.TabStop = true;
            this.rbShares.UseVisualStyleBackColor = true;
            this.rbShares.Click += new System.EventHandler(this.rbAmount_Click);
            this.rbShares.Enter += new System.EventHandler(this.rbAmount_Enter);
            // 
            // rbAmount
            // 
            resources.ApplyResources(this.rbAmount, "rbAmount");
            this.rbAmount.Name = "rbAmount";
            this.rbAmount.UseVisualStyleBackColor = true;
            this.rbAmount.CheckedChanged += new System.EventHandler(this.rbAmount_CheckedChanged);
            this.rbAmount.Click += new System.EventHandler(this.rbAmount_Click);
            this.rbAmount.Enter += new System.EventHandler(this.rbAmount_Enter);
            // 
            // edQty
            // 
            resources.ApplyResources(this.edQty, "edQty");
            this.edQty.Maximum = new decimal(new int[] {
            -727379968,
            232,
            0,
            0});
            this.edQty.Name = "edQty";
            this.edQty.ValueChanged += new System.EventHandler(this.edQty_ValueChanged);
            // 
            // QuantityExtEditor
            // 
            this.Controls.Add(this.edQty);
            this.Controls.Add(this.rbAmount);
            this.Controls.Add(this.rbShares);
            this.MinimumSize = new System.Drawing.Size(131, 32);
            this.Name = "QuantityExtEditor";
            resources.ApplyResources(this, "$this");
            ((System.ComponentModel.ISupportInitialize)(this.edQty)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

	}
}
