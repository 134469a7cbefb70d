using System.Windows.Forms;

namespace TORLAFEN.API.UI.Controls
{
    partial class TodaysActivity
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private GroupBox groupBox9;
        private ContractLookup contractSelector;
        private Label lbSymbol;
        private PriceBarView barView;
        private Panel pnSymbol;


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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TodaysActivity));
            this.groupBox9 = new System.Windows.Forms.GroupBox();
            this.barView = new TORLAFEN.API.UI.Controls.PriceBarView();
            this.pnSymbol = new System.Windows.Forms.Panel();
            this.lbSymbol = new System.Windows.Forms.Label();
            this.contractSelector = new TORLAFEN.API.UI.Controls.ContractLookup();
            this.groupBox9.SuspendLayout();
            this.pnSymbol.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox9
            // 
            this.groupBox9.Controls.Add(this.barView);
            this.groupBox9.Controls.Add(this.pnSymbol);
            resources.ApplyResources(this.groupBox9, "groupBox9");
            this.groupBox9.Name = "groupBox9";
            this.groupBox9.TabStop = false;
            // 
            // barView
            // 
            resources.ApplyResources(this.barView, "barView");
            this.barView.HeaderFont = new System.Drawing.Font("Microsoft Sans Serif", 7.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 204);
            this.barView.Name = "barView";
            this.barView.SpaceWidth = 10;
            this.barView.ValuesFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 204);
            // 
            // pnSymbol
            // 
            this.pnSymbol.Controls.Add(this.lbSymbol);
            this.pnSymbol.Controls.Add(this.contractSelector);
            resources.ApplyResources(this.pnSymbol, "pnSymbol");
            this.pnSymbol.Name = "pnSymbol";
            // 
            // lbSymbol
            // 
            resources.ApplyResources(this.lbSymbol, "lbSymbol");
            this.lbSymbol.Name = "lbSymbol";
            // 
            // contractSelector
            // 
            resources.ApplyResources(this.contractSelector, "contractSelector");
            this.contractSelector.BackColor = System.Drawing.Color.Transparent;
            this.contractSelector.Name = "contractSelector";
            this.contractSelector.ShowLinkToQuotes = true;
            this.contractSelector.SelectedValueChanged += new System.EventHandler(this.ContractSelectorSelectedValueChanged);
            // 
            // TodaysActivity
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox9);
            this.MinimumSize = new System.Drawing.Size(225, 49);
            this.Name = "TodaysActivity";
            this.groupBox9.ResumeLayout(false);
            this.pnSymbol.ResumeLayout(false);
            this.pnSymbol.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
