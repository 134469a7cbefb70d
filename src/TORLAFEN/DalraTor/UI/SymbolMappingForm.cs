/*
 * Shows a modal dialog that edits one SymbolMapping in place. The constructor loads the mapping
 * into the controls, and Save validates the fields before writing them back. Typing a symbol can
 * prefill the other fields from a list of default mappings. Picking a base contract narrows the
 * continuous combo to that contract. Save As Default writes the current fields into the matching
 * default entry, or into a new entry that is added to the list and sorted.
 */
namespace TORLAFEN.DalraTor.UI
{
	using System;
	using System.Collections.Generic;
	using System.Windows.Forms;
	using TORLAFEN.API;
	using TORLAFEN.UI;

	public class SymbolMappingForm : DialogBase
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.NumericUpDown nudMultiplier;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TextBox tbTS;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label1;
		private TORLAFEN.API.UI.Controls.BaseContractCombo cmbTORLAFEN;
		private System.Windows.Forms.Label lblContinuos;
		private ContractCombo cmbContinuous;
		private System.Windows.Forms.Button btnSaveDefault;

		/// <summary>
		/// The object the dialog edits; OK writes into it directly.
		/// </summary>
		private SymbolMapping SymbolMapping;
		private readonly List<SymbolMapping> DefaultMapping;

		public SymbolMappingForm(SymbolMapping sm, List<SymbolMapping> DefaultMapping)
		{
			InitializeComponent();

			this.SymbolMapping = sm;
			// DefaultMapping must be set before tbTS.Text below, because the TextChanged handler
			// looks it up.
			this.DefaultMapping = DefaultMapping;
			// Zero or negative multipliers become 1, keeping Log10 below defined and Value within
			// the control's range.
			if (sm.Multiplier <= 0)
			{
				sm.Multiplier = 1;
			}
			this.nudMultiplier.Value = (Decimal) sm.Multiplier;
			// Setting the text fires tbTS_TextChanged, which may prefill fields from a matching
			// default. The combo assignments after this line then select sm's own contracts
			// wherever the lookups find them.
			this.tbTS.Text = sm.TS;
			// The lookup can return null, for example for an unknown or empty symbol. Only a found
			// contract is selected, so the combo otherwise keeps whatever the text handler chose.
			BaseContract bs = TORLAFENClient.Global.BaseContracts[sm.TORLAFEN];
			if (bs != null)
			{
				this.cmbTORLAFEN.SelectedValue = bs;
			}

			Contract ct = TORLAFENClient.Global.Contracts[sm.Continuous];
			if (ct != null)
			{
				this.cmbContinuous.SelectedValue = ct;
			}

			// Offered only when a default list exists and sm is not already one of its entries.
			this.btnSaveDefault.Visible = DefaultMapping != null && DefaultMapping.IndexOf(sm) == -1;
			// Decimal places follow the multiplier's magnitude: 0.01 gives 2, 0.25 gives 1,
			// anything from 1 up gives 0.
			this.nudMultiplier.DecimalPlaces = (Int32) Math.Max(0, -Math.Floor(Math.Log10(sm.Multiplier)));
		}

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
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnOK = new System.Windows.Forms.Button();
			this.nudMultiplier = new System.Windows.Forms.NumericUpDown();
			this.label3 = new System.Windows.Forms.Label();
			this.tbTS = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.cmbTORLAFEN = new TORLAFEN.API.UI.Controls.BaseContractCombo();
			this.lblContinuos = new System.Windows.Forms.Label();
			this.cmbContinuous = new ContractCombo();
			this.btnSaveDefault = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.nudMultiplier)).BeginInit();
			this.SuspendLayout();
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(201, 115);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 6;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			// 
			// btnOK
			// 
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(119, 115);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(75, 23);
			this.btnOK.TabIndex = 5;
			this.btnOK.Text = "OK";
			this.btnOK.UseVisualStyleBackColor = true;
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// nudMultiplier
			// 
			this.nudMultiplier.DecimalPlaces = 3;
			this.nudMultiplier.Location = new System.Drawing.Point(124, 89);
			this.nudMultiplier.Maximum = new decimal(new int[] {
				1000000,
				0,
				0,
				0});
			this.nudMultiplier.Minimum = new decimal(new int[] {
				1,
				0,
				0,
				393216});
			this.nudMultiplier.Name = "nudMultiplier";
			this.nudMultiplier.Size = new System.Drawing.Size(82, 20);
			this.nudMultiplier.TabIndex = 4;
			this.nudMultiplier.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.nudMultiplier.Value = new decimal(new int[] {
				1,
				0,
				0,
				0});
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(12, 94);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(51, 13);
			this.label3.TabIndex = 15;
			this.label3.Text = "Multiplier:";
			// 
			// tbTS
			// 
			this.tbTS.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
			this.tbTS.Location = new System.Drawing.Point(124, 9);
			this.tbTS.Name = "tbTS";
			this.tbTS.Size = new System.Drawing.Size(152, 20);
			this.tbTS.TabIndex = 1;
			this.tbTS.TextChanged += new System.EventHandler(this.tbTS_TextChanged);
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(12, 12);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(76, 13);
			this.label2.TabIndex = 13;
			this.label2.Text = "AutoX Symbol:";
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(12, 38);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(44, 13);
			this.label1.TabIndex = 12;
			this.label1.Text = "Symbol:";
			// 
			// cmbTORLAFEN
			// 
			this.cmbTORLAFEN.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.cmbTORLAFEN.DropDownHeight = 150;
			this.cmbTORLAFEN.FormattingEnabled = true;
			this.cmbTORLAFEN.IntegralHeight = false;
			this.cmbTORLAFEN.Location = new System.Drawing.Point(124, 35);
			this.cmbTORLAFEN.Name = "cmbTORLAFEN";
			this.cmbTORLAFEN.SelectedValue = null;
			this.cmbTORLAFEN.Size = new System.Drawing.Size(152, 21);
			this.cmbTORLAFEN.TabIndex = 2;
			this.cmbTORLAFEN.SelectedValueChanged += new System.EventHandler(this.cmbTORLAFEN_SelectedValueChanged);
			// 
			// lblContinuos
			// 
			this.lblContinuos.AutoSize = true;
			this.lblContinuos.Location = new System.Drawing.Point(12, 65);
			this.lblContinuos.Name = "lblContinuos";
			this.lblContinuos.Size = new System.Drawing.Size(100, 13);
			this.lblContinuos.TabIndex = 20;
			this.lblContinuos.Text = "Continuous Symbol:";
			// 
			// cmbContinuous
			// 
			this.cmbContinuous.BaseContract = null;
			this.cmbContinuous.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.cmbContinuous.DropDownHeight = 150;
			this.cmbContinuous.FormattingEnabled = true;
			this.cmbContinuous.IntegralHeight = false;
			this.cmbContinuous.Location = new System.Drawing.Point(124, 62);
			this.cmbContinuous.Name = "cmbContinuous";
			this.cmbContinuous.SelectedValue = null;
			this.cmbContinuous.Size = new System.Drawing.Size(152, 21);
			this.cmbContinuous.TabIndex = 3;
			// 
			// btnSaveDefault
			// 
			this.btnSaveDefault.Location = new System.Drawing.Point(15, 115);
			this.btnSaveDefault.Name = "btnSaveDefault";
			this.btnSaveDefault.Size = new System.Drawing.Size(98, 23);
			this.btnSaveDefault.TabIndex = 21;
			this.btnSaveDefault.Text = "Save As Default";
			this.btnSaveDefault.UseVisualStyleBackColor = true;
			this.btnSaveDefault.Click += new System.EventHandler(this.btnSaveDefault_Click);
			// 
			// SymbolMappingForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(288, 155);
			this.Controls.Add(this.btnSaveDefault);
			this.Controls.Add(this.lblContinuos);
			this.Controls.Add(this.cmbContinuous);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.nudMultiplier);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.tbTS);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.cmbTORLAFEN);
			this.Name = "SymbolMappingForm";
			this.StoreParameters = false;
			this.Text = "Mapping";
			((System.ComponentModel.ISupportInitialize)(this.nudMultiplier)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		/// <summary>
		/// Changes are written into sm itself; true only when the dialog closes with OK.
		/// </summary>
		public static Boolean Execute(SymbolMapping sm, List<SymbolMapping> DefaultMapping)
		{
			// ShowDialog returns before the using block disposes the form, so the result is read
			// while the form still exists.
			using (SymbolMappingForm smp = new SymbolMappingForm(sm, DefaultMapping))
			{
				return smp.ShowDialog() == DialogResult.OK;
			}
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
			Save(this.SymbolMapping);
		}

		/// <summary>
		/// Writes into the given mapping rather than always the edited one, so the Save As Default
		/// button can reuse it. On a failed check it returns before any field is written.
		/// </summary>
		private void Save(SymbolMapping SymbolMapping)
		{
			if (this.cmbTORLAFEN.SelectedValue == null)
			{
				this.cmbTORLAFEN.Select();
				MessageDialog.Alert("Please select TORLAFEN symbol");
				// None cancels the OK button's DialogResult, so the dialog stays open.
				this.DialogResult = DialogResult.None;
				return;
			}

			if (this.tbTS.Text.Trim() == string.Empty)
			{
				this.tbTS.Select();
				MessageDialog.Alert("Please enter AutoX symbol");
				this.DialogResult = DialogResult.None;
				return;
			}

			SymbolMapping.TS = this.tbTS.Text.Trim();
			// This cannot throw on null, because the first check above has already returned for an
			// empty selection.
			SymbolMapping.TORLAFEN = this.cmbTORLAFEN.SelectedValue.Symbol;
			if (this.cmbContinuous.SelectedValue != null)
			{
				SymbolMapping.Continuous = this.cmbContinuous.SelectedValue.Symbol;
			}
			else
			{
				// No continuous contract is stored as an empty string, not null.
				SymbolMapping.Continuous = string.Empty;
			}
			SymbolMapping.Multiplier = (Double) this.nudMultiplier.Value;
		}

		private void tbTS_TextChanged(object sender, EventArgs e)
		{
			if (string.IsNullOrEmpty(this.tbTS.Text))
			{
				this.lblContinuos.Text = "Continuous Contract:";
			}
			else
			{
				this.lblContinuos.Text = "@" + this.tbTS.Text + ":";
				// A matching default fills every field; otherwise the base contract is guessed
				// from the typed symbol only if none is chosen.
				SymbolMapping sm = FindDefaultSymbolMapping(this.tbTS.Text);
				if (sm != null)
				{
					this.cmbTORLAFEN.SelectedValue = TORLAFENClient.Global.BaseContracts[sm.TORLAFEN];
					this.cmbContinuous.SelectedValue = TORLAFENClient.Global.Contracts[sm.Continuous];
					this.nudMultiplier.Value = (Decimal) sm.Multiplier;
				}
				else
				{
					if (this.cmbTORLAFEN.SelectedValue == null)
					{
						this.cmbTORLAFEN.SelectedValue = TORLAFENClient.Global.BaseContracts[this.tbTS.Text];
					}
				}
			}
		}

		private SymbolMapping FindDefaultSymbolMapping(string TS)
		{
			if (this.DefaultMapping == null)
				return null;

			// List.Find returns the first entry whose TS matches exactly, or null when none does.
			return this.DefaultMapping.Find((sm) =>
			{
				return sm.TS == TS;
			});
		}

		private void cmbTORLAFEN_SelectedValueChanged(object sender, EventArgs e)
		{
			if (this.cmbTORLAFEN.SelectedValue != null)
			{
				// Clearing the base selection does not reset the continuous combo, which keeps its
				// last base contract.
				this.cmbContinuous.BaseContract = this.cmbTORLAFEN.SelectedValue;
			}
		}

		private void btnSaveDefault_Click(object sender, EventArgs e)
		{
			SymbolMapping sm = FindDefaultSymbolMapping(this.tbTS.Text);
			Boolean isNew = sm == null;
			if (isNew)
			{
				sm = new SymbolMapping();
			}
			this.Save(sm);
			// Save may have returned early without filling sm. Repeating its two checks here keeps
			// a half-filled entry out of the list, while an existing entry has already been
			// updated in place.
			if (isNew && this.cmbTORLAFEN.SelectedValue != null && this.tbTS.Text.Trim() != string.Empty)
			{
				this.DefaultMapping.Add(sm);
				this.DefaultMapping.Sort();
			}
		}
	}
}
