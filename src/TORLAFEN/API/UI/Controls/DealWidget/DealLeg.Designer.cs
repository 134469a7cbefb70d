namespace TORLAFEN.API.UI.Controls.DealWidget {
    partial class DealLeg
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

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DealLeg));
            this.smoothPanel1 = new TORLAFEN.UI.ExtPanel();
            this.btOrder = new PriceButton();
            this.edFactor = new PriceEditBox();
            this.chbActive = new System.Windows.Forms.CheckBox();
            this.smoothPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // smoothPanel1
            // 
            this.smoothPanel1.BorderColor = System.Drawing.Color.Black;
            this.smoothPanel1.BorderStyleEx = TORLAFEN.UI.ExtBorderStyle.None;
            this.smoothPanel1.BorderStyleSides = TORLAFEN.UI.ExtBorderStyleSides.All;
            this.smoothPanel1.BorderWidth = 1F;
            this.smoothPanel1.Controls.Add(this.btOrder);
            this.smoothPanel1.Controls.Add(this.edFactor);
            this.smoothPanel1.Controls.Add(this.chbActive);
            resources.ApplyResources(this.smoothPanel1, "smoothPanel1");
            this.smoothPanel1.Name = "smoothPanel1";
            // 
            // btOrder
            // 
            resources.ApplyResources(this.btOrder, "btOrder");
            this.btOrder.BorderColor = System.Drawing.Color.Black;
            this.btOrder.BorderStyleEx = TORLAFEN.UI.ExtBorderStyle.Rounded;
            this.btOrder.BorderStyleSides = TORLAFEN.UI.ExtBorderStyleSides.All;
            this.btOrder.BorderWidth = 2F;
            this.btOrder.BottomOffset = 0F;
            this.btOrder.CaptionOffset = 0;
            this.btOrder.ClickedColor = System.Drawing.Color.Empty;
            this.btOrder.DisabledColor = System.Drawing.Color.FromArgb(150, 150, 150);
            this.btOrder.HoverColor = System.Drawing.Color.Empty;
            this.btOrder.Name = "btOrder";
            this.btOrder.TopOffset = 0F;
            this.btOrder.Click += new System.EventHandler(this.smoothButton1_Click);
            // 
            // edFactor
            // 
            resources.ApplyResources(this.edFactor, "edFactor");
            this.edFactor.ForeColor = System.Drawing.SystemColors.WindowText;
            this.edFactor.MaxValue = 1000000000D;
            this.edFactor.MinValue = 0D;
            this.edFactor.Name = "edFactor";
            this.edFactor.Price = 4D;
            this.edFactor.TextChanged += new System.EventHandler(this.edFactor_TextChanged);
            // 
            // chbActive
            // 
            resources.ApplyResources(this.chbActive, "chbActive");
            this.chbActive.Name = "chbActive";
            this.chbActive.UseVisualStyleBackColor = true;
            this.chbActive.CheckedChanged += new System.EventHandler(this.chbActive_CheckedChanged);
            // 
            // DealLeg
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.smoothPanel1);
            this.DoubleBuffered = true;
            this.Name = "DealLeg";
            this.smoothPanel1.ResumeLayout(false);
            this.smoothPanel1.PerformLayout();
            this.ResumeLayout(false);
        }

        private TORLAFEN.UI.ExtPanel smoothPanel1;
        private PriceButton btOrder;
        private PriceEditBox edFactor;
        private System.Windows.Forms.CheckBox chbActive;
    }
}
