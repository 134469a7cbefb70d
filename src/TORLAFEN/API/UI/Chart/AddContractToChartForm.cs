/*
 * Shows a dialog that adds the contract picked in contractCombo to a chart panel's profile as a
 * history time series. The constructor lists the titles of the profile's Financial-scale areas in
 * cmbArea. The shared radio handler turns the area list and axis panel on or off. On OK, either a
 * new Financial area is created or an existing one is found by title. A series is then built with
 * the panel's timeframe and the contract's info, placed on the chosen axis and added to the area.
 * Finally an axis flag is set and the panel reloads its sources.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using TORLAFEN.UI.View;
using TORLAFEN.UI;

namespace TORLAFEN.API.UI.Chart
{
    public class AddContractToChartForm : TORLAFEN.UI.DialogBase
    {
	/// <summary>
	/// Required designer variable.
	/// </summary>
	private System.ComponentModel.IContainer components;
	private System.Windows.Forms.Label label1;
	private TORLAFEN.API.UI.Controls.ContractSelectorCombo contractCombo;
	private System.Windows.Forms.RadioButton rbNewArea;
	private System.Windows.Forms.RadioButton rbOldArea;
	private System.Windows.Forms.ComboBox cmbArea;
	private System.Windows.Forms.Panel panel1;
	private System.Windows.Forms.RadioButton rbLeftAxis;
	private System.Windows.Forms.RadioButton rbRightAxis;
	private System.Windows.Forms.Button btnOK;
	private System.Windows.Forms.Button btnCancel;
	/// <summary>
	/// Set by the constructor and read again on OK, whose handler changes this panel's Profile.
	/// </summary>
	private API.UI.Chart.ChartPanel ChartPanel;

	/// <summary>
	/// Clean up any resources being used.
	/// </summary>
	protected override void Dispose( bool disposing )
	{
	    if (disposing)
	    {
		if(components != null)
		    components.Dispose();
	    }
	    base.Dispose( disposing );
	}

	#region Windows Form Designer generated code
	/// <summary>
	/// Required method for Designer support - do not modify
	/// the contents of this method with the code editor.
	/// </summary>
	private void InitializeComponent()
	{
	    this.label1 = new System.Windows.Forms.Label();
	    this.contractCombo = new TORLAFEN.API.UI.Controls.ContractSelectorCombo();
	    this.rbNewArea = new System.Windows.Forms.RadioButton();
	    this.rbOldArea = new System.Windows.Forms.RadioButton();
	    this.cmbArea = new System.Windows.Forms.ComboBox();
	    this.panel1 = new System.Windows.Forms.Panel();
	    this.rbLeftAxis = new System.Windows.Forms.RadioButton();
	    this.rbRightAxis = new System.Windows.Forms.RadioButton();
	    this.btnOK = new System.Windows.Forms.Button();
	    this.btnCancel = new System.Windows.Forms.Button();
	    this.panel1.SuspendLayout();
	    this.SuspendLayout();
	    // 
	    // label1
	    // 
	    this.label1.AutoSize = true;
	    this.label1.Location = new System.Drawing.Point(12, 12);
	    this.label1.Name = "label1";
	    this.label1.Size = new System.Drawing.Size(50, 13);
	    this.label1.TabIndex = 0;
	    this.label1.Text = "Contract:";
	    // 
	    // contractCombo
	    // 
	    this.contractCombo.Location = new System.Drawing.Point(68, 12);
	    this.contractCombo.Name = "contractCombo";
	    this.contractCombo.SelectedValue = null;
	    this.contractCombo.Size = new System.Drawing.Size(133, 21);
	    this.contractCombo.TabIndex = 1;
	    // 
	    // rbNewArea
	    // 
	    this.rbNewArea.AutoSize = true;
	    this.rbNewArea.Checked = true;
	    this.rbNewArea.Location = new System.Drawing.Point(15, 39);
	    this.rbNewArea.Name = "rbNewArea";
	    this.rbNewArea.Size = new System.Drawing.Size(72, 17);
	    this.rbNewArea.TabIndex = 2;
	    this.rbNewArea.TabStop = true;
	    this.rbNewArea.Text = "New Area";
	    this.rbNewArea.UseVisualStyleBackColor = true;
	    this.rbNewArea.CheckedChanged += new System.EventHandler(this.rbOldArea_CheckedChanged);
	    // 
	    // rbOldArea
	    // 
	    this.rbOldArea.AutoSize = true;
	    this.rbOldArea.Location = new System.Drawing.Point(15, 62);
	    this.rbOldArea.Name = "rbOldArea";
	    this.rbOldArea.Size = new System.Drawing.Size(14, 13);
	    this.rbOldArea.TabIndex = 3;
	    this.rbOldArea.UseVisualStyleBackColor = true;
	    this.rbOldArea.CheckedChanged += new System.EventHandler(this.rbOldArea_CheckedChanged);
	    // 
	    // cmbArea
	    // 
	    this.cmbArea.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
	    this.cmbArea.Enabled = false;
	    this.cmbArea.FormattingEnabled = true;
	    this.cmbArea.Location = new System.Drawing.Point(35, 62);
	    this.cmbArea.Name = "cmbArea";
	    this.cmbArea.Size = new System.Drawing.Size(166, 21);
	    this.cmbArea.TabIndex = 4;
	    // 
	    // panel1
	    // 
	    this.panel1.Controls.Add(this.rbLeftAxis);
	    this.panel1.Controls.Add(this.rbRightAxis);
	    this.panel1.Enabled = false;
	    this.panel1.Location = new System.Drawing.Point(35, 89);
	    this.panel1.Name = "panel1";
	    this.panel1.Size = new System.Drawing.Size(166, 51);
	    this.panel1.TabIndex = 5;
	    // 
	    // rbLeftAxis
	    // 
	    this.rbLeftAxis.AutoSize = true;
	    this.rbLeftAxis.Checked = true;
	    this.rbLeftAxis.Location = new System.Drawing.Point(3, 3);
	    this.rbLeftAxis.Name = "rbLeftAxis";
	    this.rbLeftAxis.Size = new System.Drawing.Size(65, 17);
	    this.rbLeftAxis.TabIndex = 0;
	    this.rbLeftAxis.TabStop = true;
	    this.rbLeftAxis.Text = "Left Axis";
	    this.rbLeftAxis.UseVisualStyleBackColor = true;
	    // 
	    // rbRightAxis
	    // 
	    this.rbRightAxis.AutoSize = true;
	    this.rbRightAxis.Location = new System.Drawing.Point(3, 26);
	    this.rbRightAxis.Name = "rbRightAxis";
	    this.rbRightAxis.Size = new System.Drawing.Size(72, 17);
	    this.rbRightAxis.TabIndex = 1;
	    this.rbRightAxis.Text = "Right Axis";
	    this.rbRightAxis.UseVisualStyleBackColor = true;
	    // 
	    // btnOK
	    // 
	    this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
	    this.btnOK.Location = new System.Drawing.Point(45, 146);
	    this.btnOK.Name = "btnOK";
	    this.btnOK.Size = new System.Drawing.Size(75, 23);
	    this.btnOK.TabIndex = 6;
	    this.btnOK.Text = "OK";
	    this.btnOK.UseVisualStyleBackColor = true;
	    this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
	    // 
	    // btnCancel
	    // 
	    this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
	    this.btnCancel.Location = new System.Drawing.Point(126, 146);
	    this.btnCancel.Name = "btnCancel";
	    this.btnCancel.Size = new System.Drawing.Size(75, 23);
	    this.btnCancel.TabIndex = 7;
	    this.btnCancel.Text = "Cancel";
	    this.btnCancel.UseVisualStyleBackColor = true;
	    // 
	    // AddContractToChartForm
	    // 
	    this.AcceptButton = this.btnOK;
	    this.CancelButton = this.btnCancel;
	    this.ClientSize = new System.Drawing.Size(219, 180);
	    this.Controls.Add(this.btnCancel);
	    this.Controls.Add(this.btnOK);
	    this.Controls.Add(this.panel1);
	    this.Controls.Add(this.cmbArea);
	    this.Controls.Add(this.rbOldArea);
	    this.Controls.Add(this.rbNewArea);
	    this.Controls.Add(this.contractCombo);
	    this.Controls.Add(this.label1);
	    this.Name = "AddContractToChartForm";
	    this.Text = "Add New Contract";
	    this.panel1.ResumeLayout(false);
	    this.panel1.PerformLayout();
	    this.ResumeLayout(false);
	    this.PerformLayout();

	}
	#endregion

	#region Constractor

	public AddContractToChartForm(API.UI.Chart.ChartPanel	ChartPanel)
	{
	    InitializeComponent();
	    // The contract list uses the shared ContractUpdatableFilter instance.
	    contractCombo.List.Filter = Singleton<ContractUpdatableFilter>.Instance;
	    this.ChartPanel = ChartPanel;

	    foreach (TORLAFEN.Chart.AreaProfile ap in ChartPanel.Profile.Areas)
	    {
		// Only Financial-scale areas are listed, matching the scale that CreateNew uses for a new
		// area.
		if (ap.Scale == TORLAFEN.Chart.AreaScale.Financial)
		{
		    cmbArea.Items.Add(ap.Title);
		}
	    }
	    if (cmbArea.Items.Count > 0)
	    {
		cmbArea.SelectedIndex = 0;
	    }
	    else
	    {
		// With no financial area to offer, only New Area can be chosen.
		rbOldArea.Enabled = cmbArea.Enabled = false;
	    }
	}
	#endregion Constractor

	private void btnOK_Click(object sender, EventArgs e)
	{
	    Contract c = contractCombo.SelectedValue;
	    if (c != null)
	    {
		TORLAFEN.Chart.AreaProfile ap = null;
		if (rbNewArea.Checked)
		{
		    ap = ChartPanel.Profile.Areas.CreateNew(TORLAFEN.Chart.AreaScale.Financial);
		}
		else
		{
		    // Areas are matched by title, the text listed in cmbArea.
		    ap = ChartPanel.Profile.Areas.Find(delegate(TORLAFEN.Chart.AreaProfile _ap)
		    {
			return _ap.Title == cmbArea.SelectedItem.ToString();
		    });
		}

		// If no area is found, nothing is added, yet the dialog still closes with OK.
		if (ap != null)
		{
		    // The factory is asked by type, and the result is cast with as to reach the
		    // history-specific members set below.
		    TORLAFEN.Chart.HistoryTimeSeries ts = TORLAFEN.Chart.TimeSeriesFactory.Factory.Create(typeof(TORLAFEN.Chart.HistoryTimeSeries))
			as TORLAFEN.Chart.HistoryTimeSeries;

		    // The contract's general info is taken from the DataHub instance, indexed by the
		    // selected contract.
		    TORLAFEN.Chart.Details.GeneralContractInfo gci = TORLAFEN.Chart.DataHub.Instance[c];

		    // The new series follows the panel's current timeframe rather than one chosen in this
		    // dialog.
		    ts.CurrentTimeframe = ChartPanel.State.Timeframe;
		    ts.ContractInfo = gci;

		    // The axis choice applies only to an existing area; a new area keeps the AxisType the
		    // factory gave the series.
		    if (rbOldArea.Checked)
		    {
			if (rbLeftAxis.Checked)
			{
			    ts.AxisType = TORLAFEN.Chart.Details.AxisType.Left;
			}
			else
			{
			    ts.AxisType = TORLAFEN.Chart.Details.AxisType.Right;
			}
		    }

		    ap.Add(ts);

		    // A Left series turns on ShowSecondaryAxis, and any other axis turns on
		    // ShowPrimaryAxis. So choosing Right Axis in an existing area sets ShowPrimaryAxis.
		    if (ts.AxisType == TORLAFEN.Chart.Details.AxisType.Left)
		    {
			ChartPanel.Profile.ShowSecondaryAxis = true;
		    }
		    else
		    {
			ChartPanel.Profile.ShowPrimaryAxis = true;
		    }

		    // Runs only after the series is added and the axis flag is set.
		    ChartPanel.ReloadSources();
		}
	    }
	    else
	    {
		// Reached when no contract is selected; nothing is added.
		MessageDialog.Alert("Please select contract");
		contractCombo.Focus();
		// btnOK carries DialogResult.OK, which would close the dialog after this handler;
		// resetting it to None keeps the dialog open so the user can pick a contract.
		this.DialogResult = DialogResult.None;
	    }
	}

	private void rbOldArea_CheckedChanged(object sender, EventArgs e)
	{
	    // Both area radio buttons share this handler, so the area list and axis panel are enabled
	    // only while an existing area is chosen.
	    cmbArea.Enabled = panel1.Enabled = rbOldArea.Checked;
	}
    }
}
