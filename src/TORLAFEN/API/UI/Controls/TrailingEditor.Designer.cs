namespace TORLAFEN.API.UI.Controls
{
    partial class TrailingEditor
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TrailingEditor));
            this.lbDelta = new System.Windows.Forms.Label();
            this.pedDelta = new TORLAFEN.API.UI.Controls.PriceEditBox();
            this.rbTrailingPercent = new System.Windows.Forms.RadioButton();
            this.rbTrailingPoints = new System.Windows.Forms.RadioButton();
            this.cbTrigger = new TORLAFEN.API.UI.Controls.TriggerCombo();
            this.label1 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lbDelta
            // 
            resources.ApplyResources(this.lbDelta, "lbDelta");
            this.lbDelta.Name = "lbDelta";
            // 
            // pedDelta
            // 
            resources.ApplyResources(this.pedDelta, "pedDelta");
            this.pedDelta.BackColor = System.Drawing.SystemColors.Window;
            this.pedDelta.ForeColor = System.Drawing.SystemColors.WindowText;
            this.pedDelta.MaxValue = 1000000D;
            this.pedDelta.MinValue = 0D;
            this.pedDelta.Name = "pedDelta";
            this.pedDelta.Price = 0D;
            // 
            // rbTrailingPercent
            // 
            resources.ApplyResources(this.rbTrailingPercent, "rbTrailingPercent");
            this.rbTrailingPercent.BackColor = System.Drawing.Color.Transparent;
            this.rbTrailingPercent.Name = "rbTrailingPercent";
            this.rbTrailingPercent.UseVisualStyleBackColor = false;
            this.rbTrailingPercent.CheckedChanged += new System.EventHandler(this.rbTrailingPoints_CheckedChanged);
            // 
            // rbTrailingPoints
            // 
            resources.ApplyResources(this.rbTrailingPoints, "rbTrailingPoints");
            this.rbTrailingPoints.BackColor = System.Drawing.Color.Transparent;
            this.rbTrailingPoints.Checked = true;
            this.rbTrailingPoints.Name = "rbTrailingPoints";
            this.rbTrailingPoints.TabStop = true;
            this.rbTrailingPoints.UseVisualStyleBackColor = false;
            this.rbTrailingPoints.CheckedChanged += new System.EventHandler(this.rbTrailingPoints_CheckedChanged);
            // 
            // cbTrigger
            // 
            this.cbTrigger.DisabledBackColor = System.Drawing.SystemColors.ButtonFace;
            this.cbTrigger.DisabledForeColor = System.Drawing.SystemColors.GrayText;
            this.cbTrigger.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cbTrigger.DropDownHeight = 150;
            this.cbTrigger.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbTrigger.FormattingEnabled = true;
            resources.ApplyResources(this.cbTrigger, "cbTrigger");
            this.cbTrigger.Name = "cbTrigger";
            this.cbTrigger.SelectedValue = TORLAFEN.Data.TriggerType.Default;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // TrailingEditor
            // 
            this.Controls.Add(this.cbTrigger);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.rbTrailingPercent);
            this.Controls.Add(this.rbTrailingPoints);
            this.Controls.Add(this.pedDelta);
            this.Controls.Add(this.lbDelta);
            this.MaximumSize = new System.Drawing.Size(713, 28);
            this.MinimumSize = new System.Drawing.Size(122, 28);
            this.Name = "TrailingEditor";
            resources.ApplyResources(this, "$this");
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private PriceEditBox pedDelta;
        private System.Windows.Forms.Label lbDelta;
        private System.Windows.Forms.RadioButton rbTrailingPercent;
        private System.Windows.Forms.RadioButton rbTrailingPoints;
        private TriggerCombo cbTrigger;
        private System.Windows.Forms.Label label1;
    }
}
