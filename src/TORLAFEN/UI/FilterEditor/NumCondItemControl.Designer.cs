namespace TORLAFEN.UI.FilterEditor {
	partial class NumCondItemControl {
		/// <summary> 
		/// Variable nécessaire au concepteur.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary> 
		/// Nettoyage des ressources utilisées.
		/// </summary>
		/// <param name="disposing">true si les ressources managées doivent être supprimées ; sinon, false.</param>
		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Code généré par le Concepteur de composants

		/// <summary> 
		/// Méthode requise pour la prise en charge du concepteur - ne modifiez pas 
		/// le contenu de cette méthode avec l'éditeur de code.
		/// </summary>
		private void InitializeComponent() {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NumCondItemControl));
			this.cmbColumn = new CaseBox();
			this.rbColumn = new System.Windows.Forms.RadioButton();
			this.nudConst = new System.Windows.Forms.NumericUpDown();
			this.rbConst = new System.Windows.Forms.RadioButton();
			((System.ComponentModel.ISupportInitialize)(this.nudConst)).BeginInit();
			this.SuspendLayout();
			// 
			// cmbColumn
			// 
			this.cmbColumn.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
			this.cmbColumn.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
			this.cmbColumn.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbColumn.FormattingEnabled = true;
			resources.ApplyResources(this.cmbColumn, "cmbColumn");
			this.cmbColumn.Name = "cmbColumn";
			this.cmbColumn.SelectedIndexChanged += new System.EventHandler(this.cmbColumn_SelectedIndexChanged);
			this.cmbColumn.SizeChanged += new System.EventHandler(this.cmbColumn_SizeChanged);
			// 
			// rbColumn
			// 
			resources.ApplyResources(this.rbColumn, "rbColumn");
			this.rbColumn.Name = "rbColumn";
			this.rbColumn.TabStop = true;
			this.rbColumn.UseVisualStyleBackColor = true;
			this.rbColumn.CheckedChanged += new System.EventHandler(this.rbConst_CheckedChanged);
			// 
			// nudConst
			// 
			resources.ApplyResources(this.nudConst, "nudConst");
			this.nudConst.Maximum = new decimal(new int[] {
            1215752192,
            23,
            0,
            0});
			this.nudConst.Minimum = new decimal(new int[] {
            1000000000,
            0,
            0,
            -2147483648});
			this.nudConst.Name = "nudConst";
			// 
			// rbConst
			// 
			resources.ApplyResources(this.rbConst, "rbConst");
			this.rbConst.Name = "rbConst";
			this.rbConst.TabStop = true;
			this.rbConst.UseVisualStyleBackColor = true;
			this.rbConst.CheckedChanged += new System.EventHandler(this.rbConst_CheckedChanged);
			// 
			// NumCondItemControl
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.cmbColumn);
			this.Controls.Add(this.rbColumn);
			this.Controls.Add(this.nudConst);
			this.Controls.Add(this.rbConst);
			this.Name = "NumCondItemControl";
			((System.ComponentModel.ISupportInitialize)(this.nudConst)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion
		private CaseBox cmbColumn;
		private System.Windows.Forms.RadioButton rbColumn;
		private System.Windows.Forms.NumericUpDown nudConst;
		private System.Windows.Forms.RadioButton rbConst;



	}
}
