namespace TORLAFEN.API.UI
{
    partial class TraderSelectionDialog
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TraderSelectionDialog));
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.traderCombo = new TORLAFEN.API.UI.Controls.TraderCombo();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.Name = "btnOK";
            this.btnOK.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // traderCombo
            // 
            this.traderCombo.DisabledBackColor = System.Drawing.SystemColors.ButtonFace;
            this.traderCombo.DisabledForeColor = System.Drawing.SystemColors.GrayText;
            this.traderCombo.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.traderCombo.DropDownHeight = 150;
            this.traderCombo.FormattingEnabled = true;
            resources.ApplyResources(this.traderCombo, "traderCombo");
            this.traderCombo.Name = "traderCombo";
            this.traderCombo.SelectedValue = null;
            this.traderCombo.SelectedValueChanged += new System.EventHandler(this.traderCombo_SelectedValueChanged);
            // 
            // TraderSelectionDialog
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.traderCombo);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.label1);
            this.Name = "TraderSelectionDialog";
            this.StoreParameters = false;
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Label label1;
        private TORLAFEN.API.UI.Controls.TraderCombo traderCombo;
    }
}
