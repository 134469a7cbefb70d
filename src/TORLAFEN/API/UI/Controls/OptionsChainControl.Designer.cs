namespace TORLAFEN.API.UI.Controls {
    public partial class OptionsChainControl {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if(disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            this.lblHeader = new System.Windows.Forms.Label();
            this.listView = new TORLAFEN.API.UI.Views.OptionsChainListView();
            this.SuspendLayout();
            // 
            // lblHeader
            // 
            this.lblHeader.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.lblHeader.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblHeader.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.lblHeader.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblHeader.Location = new System.Drawing.Point(0, 0);
            this.lblHeader.Name = "lblHeader";
            this.lblHeader.Padding = new System.Windows.Forms.Padding(5);
            this.lblHeader.Size = new System.Drawing.Size(342, 23);
            this.lblHeader.TabIndex = 0;
            this.lblHeader.Text = "Сalls";
            this.lblHeader.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // listView
            // 
            this.listView.AllowAutoFilter = false;
            this.listView.AllowColumnReorder = true;
            this.listView.AllowCustomSort = false;
            this.listView.AllowFilter = false;
            this.listView.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.listView.Call = false;
            this.listView.CustomColor = TORLAFEN.UI.View.CustomColor.Gray;
            this.listView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listView.FullRowSelect = true;
            this.listView.Location = new System.Drawing.Point(0, 23);
            this.listView.MultiSelect = false;
            this.listView.Name = "listView";
            this.listView.Put = true;
            this.listView.Scrollable = false;
            this.listView.SelectedObject = null;
            this.listView.Size = new System.Drawing.Size(342, 187);
            this.listView.SortColumn = "OptionsChainItem";
            this.listView.SortReverse = false;
            this.listView.Strike = false;
            this.listView.TabIndex = 1;
            this.listView.UseCompatibleStateImageBehavior = false;
            this.listView.View = System.Windows.Forms.View.Details;
            this.listView.VirtualMode = true;
            this.listView.Leave += new System.EventHandler(this.listView_Leave);
            // 
            // OptionsChainControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.AutoSize = true;
            this.Controls.Add(this.listView);
            this.Controls.Add(this.lblHeader);
            this.Name = "OptionsChainControl";
            this.Size = new System.Drawing.Size(342, 210);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label lblHeader;
        private TORLAFEN.API.UI.Views.OptionsChainListView listView;
    }
}
