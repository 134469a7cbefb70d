namespace TORLAFEN.API.UI
{
    partial class OptionsChainPanel
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private TORLAFEN.UI.Actions.ActionGroup grpMovements;
        private TORLAFEN.UI.Actions.Action actScrollUp;
        private TORLAFEN.UI.Actions.Action actScrollDown;
        private TORLAFEN.UI.Actions.Action actSelector;
        private TORLAFEN.UI.Actions.Action actCenter;
        private TORLAFEN.API.UI.Controls.OptionsChainControl callsPanel;
        private TORLAFEN.API.UI.Controls.OptionsChainControl putsPanel;
        private System.Windows.Forms.Panel chainContainerPanel;
        private TORLAFEN.API.UI.Controls.OptionsChainControl strikePanel;
        private System.Windows.Forms.FontDialog fontDialog;
        
        private TORLAFEN.UI.Actions.ActionGroup grpGeneral;
        private TORLAFEN.UI.Actions.Action actFont;
        private System.Windows.Forms.Label labelLast;
        private TORLAFEN.UI.Actions.Action actColumnSetup;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip;
        private TORLAFEN.UI.Actions.Action actRowsNumber;
        private TORLAFEN.UI.Actions.Action actAddToQuotes;
        private TORLAFEN.API.UI.Controls.HeaderListPanel fillPanel;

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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OptionsChainPanel));
            this.grpMovements = new TORLAFEN.UI.Actions.ActionGroup();
            this.actScrollUp = new TORLAFEN.UI.Actions.Action();
            this.actScrollDown = new TORLAFEN.UI.Actions.Action();
            this.actCenter = new TORLAFEN.UI.Actions.Action();
            this.actSelector = new TORLAFEN.UI.Actions.Action();
            this.actRowsNumber = new TORLAFEN.UI.Actions.Action();
            this.chainContainerPanel = new System.Windows.Forms.Panel();
            this.labelLast = new System.Windows.Forms.Label();
            this.fontDialog = new System.Windows.Forms.FontDialog();
            this.grpGeneral = new TORLAFEN.UI.Actions.ActionGroup();
            this.actAddToQuotes = new TORLAFEN.UI.Actions.Action();
            this.actFont = new TORLAFEN.UI.Actions.Action();
            this.actColumnSetup = new TORLAFEN.UI.Actions.Action();
            this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.fillPanel = new TORLAFEN.API.UI.Controls.HeaderListPanel();
            this.putsPanel = new TORLAFEN.API.UI.Controls.OptionsChainControl();
            this.strikePanel = new TORLAFEN.API.UI.Controls.OptionsChainControl();
            this.callsPanel = new TORLAFEN.API.UI.Controls.OptionsChainControl();
            ((System.ComponentModel.ISupportInitialize)(this.actionList)).BeginInit();
            this.chainContainerPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // actionList
            // 
            this.actionList.ActionGroups.Add(this.grpMovements);
            this.actionList.ActionGroups.Add(this.grpGeneral);
            this.actionList.Update += new System.EventHandler(this.actionList_Update);
            // 
            // imageList
            // 
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.Images.SetKeyName(0, "Navigation 2 Down.png");
            this.imageList.Images.SetKeyName(1, "Navigation 2 Up.png");
            this.imageList.Images.SetKeyName(2, "Symbol Add.png");
            this.imageList.Images.SetKeyName(3, "Fit to Height.png");
            this.imageList.Images.SetKeyName(4, "Favorites.png");
            this.imageList.Images.SetKeyName(5, "Window Split Horizontal.png");
            this.imageList.Images.SetKeyName(6, "History.png");
            // 
            // grpMovements
            // 
            this.grpMovements.Actions.Add(this.actScrollUp);
            this.grpMovements.Actions.Add(this.actScrollDown);
            this.grpMovements.Actions.Add(this.actCenter);
            this.grpMovements.Name = "grpMovements";
            this.grpMovements.Text = "Movements";
            // 
            // actScrollUp
            // 
            this.actScrollUp.ImageIndex = 1;
            this.actScrollUp.IntroductionDate = new System.DateTime(2008, 4, 2, 21, 49, 32, 703);
            this.actScrollUp.Name = "actScrollUp";
            this.actScrollUp.Shortcut = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Up;
            this.actScrollUp.Text = "Scroll Up";
            this.actScrollUp.Click += new System.EventHandler(this.actMoveUp_Click);
            // 
            // actScrollDown
            // 
            this.actScrollDown.ImageIndex = 0;
            this.actScrollDown.IntroductionDate = new System.DateTime(2008, 4, 2, 21, 50, 42, 515);
            this.actScrollDown.Name = "actScrollDown";
            this.actScrollDown.Shortcut = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Down;
            this.actScrollDown.Text = "Scroll Down";
            this.actScrollDown.Click += new System.EventHandler(this.actMoveDown_Click);
            // 
            // actCenter
            // 
            this.actCenter.ImageIndex = 5;
            this.actCenter.IntroductionDate = new System.DateTime(2008, 4, 5, 19, 43, 6, 484);
            this.actCenter.Name = "actCenter";
            this.actCenter.Text = "Center";
            this.actCenter.Click += new System.EventHandler(this.actCenter_Click);
            // 
            // actSelector
            // 
            this.actSelector.ImageIndex = 6;
            this.actSelector.IntroductionDate = new System.DateTime(2008, 4, 2, 23, 53, 13, 968);
            this.actSelector.Name = "actSelector";
            this.actSelector.Text = "Market Selection";
            this.actSelector.Click += new System.EventHandler(this.actSelector_Click);
            // 
            // actRowsNumber
            // 
            this.actRowsNumber.HasCases = true;
            this.actRowsNumber.ImageIndex = 3;
            this.actRowsNumber.IntroductionDate = new System.DateTime(2008, 4, 28, 15, 17, 16, 62);
            this.actRowsNumber.Name = "actRowsNumber";
            this.actRowsNumber.Text = "Rows";
            this.actRowsNumber.CaseClick += new TORLAFEN.UI.Actions.CaseEventHandler(this.actRowsNumber_CaseClick);
            // 
            // chainContainerPanel
            // 
            this.chainContainerPanel.AutoScroll = true;
            this.chainContainerPanel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.chainContainerPanel.ContextMenuStrip = this.contextMenuStrip;
            this.chainContainerPanel.Controls.Add(this.fillPanel);
            this.chainContainerPanel.Controls.Add(this.labelLast);
            this.chainContainerPanel.Controls.Add(this.putsPanel);
            this.chainContainerPanel.Controls.Add(this.strikePanel);
            this.chainContainerPanel.Controls.Add(this.callsPanel);
            this.chainContainerPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.chainContainerPanel.Location = new System.Drawing.Point(0, 0);
            this.chainContainerPanel.Name = "chainContainerPanel";
            this.chainContainerPanel.Size = new System.Drawing.Size(808, 361);
            this.chainContainerPanel.TabIndex = 2;
            this.chainContainerPanel.SizeChanged += new System.EventHandler(this.chainContainerPanel_SizeChanged);
            // 
            // labelLast
            // 
            this.labelLast.AutoSize = true;
            this.labelLast.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.labelLast.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.labelLast.Location = new System.Drawing.Point(245, 0);
            this.labelLast.Margin = new System.Windows.Forms.Padding(3);
            this.labelLast.Name = "labelLast";
            this.labelLast.Padding = new System.Windows.Forms.Padding(5);
            this.labelLast.Size = new System.Drawing.Size(115, 23);
            this.labelLast.TabIndex = 4;
            this.labelLast.Text = "ESU8 @ 1250.25";
            this.labelLast.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // grpGeneral
            // 
            this.grpGeneral.Actions.Add(this.actSelector);
            this.grpGeneral.Actions.Add(this.actAddToQuotes);
            this.grpGeneral.Actions.Add(this.actRowsNumber);
            this.grpGeneral.Actions.Add(this.actFont);
            this.grpGeneral.Actions.Add(this.actColumnSetup);
            this.grpGeneral.Name = "grpGeneral";
            this.grpGeneral.Text = "General";
            // 
            // actAddToQuotes
            // 
            this.actAddToQuotes.ImageIndex = 2;
            this.actAddToQuotes.IntroductionDate = new System.DateTime(2008, 5, 1, 9, 48, 27, 171);
            this.actAddToQuotes.Name = "actAddToQuotes";
            this.actAddToQuotes.Text = "Add To Quotes";
            this.actAddToQuotes.Click += new System.EventHandler(this.actAddToQuotes_Click);
            // 
            // actFont
            // 
            this.actFont.Image = global::TORLAFEN.API.UI.Properties.Resources.FontDialogHS;
            this.actFont.IntroductionDate = new System.DateTime(2008, 4, 24, 21, 12, 20, 227);
            this.actFont.Name = "actFont";
            this.actFont.Text = "Font...";
            this.actFont.Click += new System.EventHandler(this.actFont_Click);
            // 
            // actColumnSetup
            // 
            this.actColumnSetup.Image = global::TORLAFEN.API.UI.Properties.Resources.Configuration_Tools;
            this.actColumnSetup.IntroductionDate = new System.DateTime(2008, 4, 24, 23, 47, 42, 526);
            this.actColumnSetup.Name = "actColumnSetup";
            this.actColumnSetup.Text = "Columns Setup...";
            this.actColumnSetup.Click += new System.EventHandler(this.actColumnSetup_Click);
            // 
            // contextMenuStrip
            // 
            this.contextMenuStrip.Name = "contextMenuStrip1";
            this.contextMenuStrip.Size = new System.Drawing.Size(61, 4);
            // 
            // fillPanel
            // 
            this.fillPanel.AutoSize = true;
            this.fillPanel.ContextMenuStrip = this.contextMenuStrip;
            this.fillPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.fillPanel.Location = new System.Drawing.Point(567, 0);
            this.fillPanel.Name = "fillPanel";
            this.fillPanel.Size = new System.Drawing.Size(237, 357);
            this.fillPanel.TabIndex = 5;
            // 
            // putsPanel
            // 
            this.putsPanel.AutoSize = true;
            this.putsPanel.Call = false;
            this.putsPanel.ContextMenuStrip = this.contextMenuStrip;
            this.putsPanel.Dock = System.Windows.Forms.DockStyle.Left;
            this.putsPanel.Location = new System.Drawing.Point(303, 0);
            this.putsPanel.MinimumSize = new System.Drawing.Size(264, 0);
            this.putsPanel.Name = "putsPanel";
            this.putsPanel.Put = true;
            this.putsPanel.Size = new System.Drawing.Size(264, 357);
            this.putsPanel.Strike = false;
            this.putsPanel.TabIndex = 1;
            this.putsPanel.SizeChanged += new System.EventHandler(this.putsPanel_SizeChanged);
            // 
            // strikePanel
            // 
            this.strikePanel.AutoSize = true;
            this.strikePanel.Call = false;
            this.strikePanel.ContextMenuStrip = this.contextMenuStrip;
            this.strikePanel.Dock = System.Windows.Forms.DockStyle.Left;
            this.strikePanel.Location = new System.Drawing.Point(264, 0);
            this.strikePanel.MinimumSize = new System.Drawing.Size(39, 2);
            this.strikePanel.Name = "strikePanel";
            this.strikePanel.Put = false;
            this.strikePanel.Size = new System.Drawing.Size(39, 357);
            this.strikePanel.Strike = true;
            this.strikePanel.TabIndex = 2;
            this.strikePanel.SizeChanged += new System.EventHandler(this.strikePanel_SizeChanged);
            // 
            // callsPanel
            // 
            this.callsPanel.AutoSize = true;
            this.callsPanel.Call = true;
            this.callsPanel.ContextMenuStrip = this.contextMenuStrip;
            this.callsPanel.Dock = System.Windows.Forms.DockStyle.Left;
            this.callsPanel.Location = new System.Drawing.Point(0, 0);
            this.callsPanel.MinimumSize = new System.Drawing.Size(264, 0);
            this.callsPanel.Name = "callsPanel";
            this.callsPanel.Put = false;
            this.callsPanel.Size = new System.Drawing.Size(264, 357);
            this.callsPanel.Strike = false;
            this.callsPanel.TabIndex = 0;
            this.callsPanel.SizeChanged += new System.EventHandler(this.callsPanel_SizeChanged);
            // 
            // OptionsChainPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ContextMenuStrip = this.contextMenuStrip;
            this.Controls.Add(this.chainContainerPanel);
            this.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.MinimumSize = new System.Drawing.Size(149, 100);
            this.Name = "OptionsChainPanel";
            this.Size = new System.Drawing.Size(808, 361);
            ((System.ComponentModel.ISupportInitialize)(this.actionList)).EndInit();
            this.chainContainerPanel.ResumeLayout(false);
            this.chainContainerPanel.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
