namespace TORLAFEN.API.UI.Controls.DealWidget
{
    partial class DealBracket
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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DealBracket));
            this.backGroundPane = new TORLAFEN.UI.ExtPanel();
            this.tblBracket = new TORLAFEN.UI.BufferedTable();
            this.dealLeg1 = new DealLeg();
            this.dealLeg2 = new DealLeg();
            this.lbPrice2 = new System.Windows.Forms.Label();
            this.lbPrice1 = new System.Windows.Forms.Label();
            this.backGroundPane.SuspendLayout();
            this.tblBracket.SuspendLayout();
            this.SuspendLayout();
            // 
            // backGroundPane
            // 
            this.backGroundPane.BorderColor = System.Drawing.Color.Black;
            this.backGroundPane.BorderStyleEx = TORLAFEN.UI.ExtBorderStyle.Solid;
            this.backGroundPane.BorderStyleSides = TORLAFEN.UI.ExtBorderStyleSides.None;
            this.backGroundPane.BorderWidth = 1F;
            this.backGroundPane.Controls.Add(this.tblBracket);
            this.backGroundPane.Controls.Add(this.lbPrice2);
            this.backGroundPane.Controls.Add(this.lbPrice1);
            resources.ApplyResources(this.backGroundPane, "backGroundPane");
            this.backGroundPane.Name = "backGroundPane";
            // 
            // tblBracket
            // 
            resources.ApplyResources(this.tblBracket, "tblBracket");
            this.tblBracket.Controls.Add(this.dealLeg1, 0, 0);
            this.tblBracket.Controls.Add(this.dealLeg2, 0, 1);
            this.tblBracket.Name = "tblBracket";
            // 
            // dealLeg1
            // 
            this.dealLeg1.Active = false;
            this.dealLeg1.Contract = null;
            resources.ApplyResources(this.dealLeg1, "dealLeg1");
            this.dealLeg1.Factor = 0D;
            this.dealLeg1.Name = "dealLeg1";
            this.dealLeg1.Side = TORLAFEN.Data.OrderSide.Buy;
            this.dealLeg1.Type = TORLAFEN.Data.OrderType.Stop;
            // 
            // dealLeg2
            // 
            this.dealLeg2.Active = false;
            this.dealLeg2.Contract = null;
            resources.ApplyResources(this.dealLeg2, "dealLeg2");
            this.dealLeg2.Factor = 0D;
            this.dealLeg2.Name = "dealLeg2";
            this.dealLeg2.Side = TORLAFEN.Data.OrderSide.Buy;
            this.dealLeg2.Type = TORLAFEN.Data.OrderType.Limit;
            // 
            // lbPrice2
            // 
            resources.ApplyResources(this.lbPrice2, "lbPrice2");
            this.lbPrice2.Name = "lbPrice2";
            // 
            // lbPrice1
            // 
            resources.ApplyResources(this.lbPrice1, "lbPrice1");
            this.lbPrice1.Name = "lbPrice1";
            // 
            // DealBracket
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.backGroundPane);
            this.DoubleBuffered = true;
            this.Name = "DealBracket";
            this.backGroundPane.ResumeLayout(false);
            this.tblBracket.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private TORLAFEN.UI.ExtPanel backGroundPane;
        private System.Windows.Forms.Label lbPrice2;
        private System.Windows.Forms.Label lbPrice1;
        private DealLeg dealLeg2;
        private DealLeg dealLeg1;
        private TORLAFEN.UI.BufferedTable tblBracket;


    }
}
