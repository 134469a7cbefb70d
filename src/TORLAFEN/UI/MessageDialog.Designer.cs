namespace TORLAFEN.UI
{
    partial class MessageDialog
    {
        private System.ComponentModel.Container components;

        public System.Windows.Forms.Panel panel3;
        public System.Windows.Forms.Panel pnlButtons;
        public System.Windows.Forms.Button btnCancel;
        public System.Windows.Forms.Button btnOK;
        public System.Windows.Forms.Panel pnlText;
        public System.Windows.Forms.Label lText;
        protected System.Windows.Forms.Panel pRight;
        protected System.Windows.Forms.PictureBox mdIcon;
        protected System.Windows.Forms.Panel pnlSupress;
        protected System.Windows.Forms.CheckBox cbSupress;
        private System.Windows.Forms.Panel panel4;

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MessageDialog));
            this.panel3 = new System.Windows.Forms.Panel();
            this.pnlButtons = new System.Windows.Forms.Panel();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.panel4 = new System.Windows.Forms.Panel();
            this.pnlText = new System.Windows.Forms.Panel();
            this.lText = new System.Windows.Forms.Label();
            this.mdIcon = new System.Windows.Forms.PictureBox();
            this.pRight = new System.Windows.Forms.Panel();
            this.pnlSupress = new System.Windows.Forms.Panel();
            this.cbSupress = new System.Windows.Forms.CheckBox();
            this.panel3.SuspendLayout();
            this.pnlButtons.SuspendLayout();
            this.panel4.SuspendLayout();
            this.pnlText.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mdIcon)).BeginInit();
            this.pnlSupress.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.pnlButtons);
            resources.ApplyResources(this.panel3, "panel3");
            this.panel3.Name = "panel3";
            // 
            // pnlButtons
            // 
            this.pnlButtons.Controls.Add(this.btnCancel);
            this.pnlButtons.Controls.Add(this.btnOK);
            resources.ApplyResources(this.pnlButtons, "pnlButtons");
            this.pnlButtons.Name = "pnlButtons";
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.Name = "btnOK";
            // 
            // panel4
            // 
            this.panel4.Controls.Add(this.pnlText);
            this.panel4.Controls.Add(this.mdIcon);
            this.panel4.Controls.Add(this.pRight);
            resources.ApplyResources(this.panel4, "panel4");
            this.panel4.Name = "panel4";
            // 
            // pnlText
            // 
            this.pnlText.Controls.Add(this.lText);
            resources.ApplyResources(this.pnlText, "pnlText");
            this.pnlText.Name = "pnlText";
            // 
            // lText
            // 
            resources.ApplyResources(this.lText, "lText");
            this.lText.Name = "lText";
            // 
            // mdIcon
            // 
            resources.ApplyResources(this.mdIcon, "mdIcon");
            this.mdIcon.Name = "mdIcon";
            this.mdIcon.TabStop = false;
            // 
            // pRight
            // 
            resources.ApplyResources(this.pRight, "pRight");
            this.pRight.Name = "pRight";
            // 
            // pnlSupress
            // 
            resources.ApplyResources(this.pnlSupress, "pnlSupress");
            this.pnlSupress.Controls.Add(this.cbSupress);
            this.pnlSupress.Name = "pnlSupress";
            // 
            // cbSupress
            // 
            resources.ApplyResources(this.cbSupress, "cbSupress");
            this.cbSupress.Name = "cbSupress";
            this.cbSupress.UseVisualStyleBackColor = true;
            // 
            // MessageDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.panel4);
            this.Controls.Add(this.panel3);
            this.Controls.Add(this.pnlSupress);
            this.Name = "MessageDialog";
            this.Load += new System.EventHandler(this.MessageDialog_Load);
            this.panel3.ResumeLayout(false);
            this.pnlButtons.ResumeLayout(false);
            this.panel4.ResumeLayout(false);
            this.pnlText.ResumeLayout(false);
            this.pnlText.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mdIcon)).EndInit();
            this.pnlSupress.ResumeLayout(false);
            this.pnlSupress.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
