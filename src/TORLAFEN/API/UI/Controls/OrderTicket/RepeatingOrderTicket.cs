using TORLAFEN.Data;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace TORLAFEN.API.UI.Controls.OrderTicket
{
    public class RepeatingOrderTicket : SimpleTicket
    {

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private PriceEditBox pedTarget;
        private Label label3;

        public RepeatingOrderTicket() : base()
        {
            InitializeComponent();
            SetUIAssetClass(AssetPolicyType.Futures);
        }

        /// <summary>
        /// Subscribes on every call, so calling this twice makes the target recalculate twice per
        /// keystroke.
        /// </summary>
        public void SwitchToLimitView()
        {
            LockOnType(TORLAFEN.Data.OrderType.LMT);
            PedLimit.TextChanged += new EventHandler(PedLimit_TextChanged);
        }

        /// <summary>
        /// A buy target must be at or above the limit, a sell target between one tick and the
        /// limit. The target keeps the same tick distance: limit 100, Factor 4, tick 0.25 gives
        /// 101.
        /// </summary>
        void PedLimit_TextChanged(object sender, EventArgs e)
        {
            pedTarget.MinValue = this.TickSize;
            pedTarget.MaxValue = double.MaxValue;
            if (IsBuy)
            {
                pedTarget.MaxValue = double.MaxValue;
                pedTarget.MinValue = PedLimit.Price;
            }
            else
            {
                pedTarget.MaxValue = PedLimit.Price;
                pedTarget.MinValue = this.TickSize;
            }
            // Detached while setting the price so this write does not feed back into Factor
            // through pedTarget_TextChanged.
            pedTarget.TextChanged -= new EventHandler(pedTarget_TextChanged);
            // The target is placed above the limit for a buy and below it for a sell, whose
            // maximum is the limit itself.
            pedTarget.Price = IsBuy ? PedLimit.Price + Factor * TickSize : PedLimit.Price - Factor * TickSize;
            pedTarget.TextChanged += new EventHandler(pedTarget_TextChanged);
        }


        public double TickSize
        {
            get
            {
                var contract = ContractSelector.SelectedValue;
                // Falls back to 0.01 when no contract is selected.
                return contract != null ? contract.TickSize : 0.01;
            }
        }

        protected override void UpdatePriceControls()
        {
            base.UpdatePriceControls();

            var contract = ContractSelector.SelectedValue;

            if (contract != null)
            {
                pedTarget.setParameters(contract.PriceFormat, contract.PriceMultiplier, contract.TickSize, contract.CurrentPrice != null ? contract.CurrentPrice.LastPrice : 0);
            }
            else
                pedTarget.setParameters(0, 1, 1, 0);
            // A new contract or price format makes the old tick distance meaningless, so it is
            // reset.
            Factor = 0;
        }

        /// <summary>
        /// when target price is set in ticks
        /// </summary>
        public Int32 Factor { get; private set; }

        void pedTarget_TextChanged(object sender, EventArgs e)
        {
            // Truncates toward zero: a 0.6 tick gap gives 0. Rounding to 6 decimals first makes a
            // quotient such as 2.9999999999999996 count as 3. Division by a zero TickSize yields
            // Infinity or NaN before the cast.
            Factor = (int)Math.Round(Math.Abs(PedLimit.Price - pedTarget.Price) / TickSize, 6);
        }
        #region Component Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.pedTarget = new TORLAFEN.API.UI.Controls.PriceEditBox();
            this.label3 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // pedTarget
            // 
            this.pedTarget.ForeColor = System.Drawing.SystemColors.WindowText;
            this.pedTarget.Location = new System.Drawing.Point(206, 119);
            this.pedTarget.MaxValue = 1000000000D;
            this.pedTarget.MinValue = 0D;
            this.pedTarget.Name = "pedTarget";
            this.pedTarget.Price = 0D;
            this.pedTarget.Size = new System.Drawing.Size(93, 20);
            this.pedTarget.TabIndex = 7;
            this.pedTarget.Text = "0.0000";
            this.pedTarget.TextChanged += new System.EventHandler(this.pedTarget_TextChanged);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(157, 122);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(38, 13);
            this.label3.TabIndex = 28;
            this.label3.Text = "Target";
            // 
            // RepeatingOrderTicket
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.label3);
            this.Controls.Add(this.pedTarget);
            this.Name = "RepeatingOrderTicket";
            this.Controls.SetChildIndex(this.pedTarget, 0);
            this.Controls.SetChildIndex(this.label3, 0);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

    }
}
