/*
 * A single-instance tool window lists regular futures base contracts in a searchable view and lets
 * the user edit, save or reset each one's continuous-contract splicing rule. Picking a contract
 * goes through SelectedRule, which first offers to save pending edits, then FillForm fills the
 * combo boxes and swaps in a splicing control that matches the rule type. Save and reset requests
 * go to the global client. The client's rule-changed event refreshes the form when the rule
 * belongs to the contract on screen. The list, view and combo box classes below supply the
 * contract list, its columns and the editor's enum pickers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BRIRETO.Filtering.Filters;
using TORLAFEN.API;
using TORLAFEN.API.UI;
using TORLAFEN.ContinuousContracts;
using TORLAFEN.Data;
using TORLAFEN.UI;
using TORLAFEN.UI.Controls;
using TORLAFEN.UI.View;
using Resources=TORLAFEN.UI.Resources;
using Tools=TORLAFEN.Tools;

namespace TORLAFEN.API.UI
{
	public class ContinuousContractRulesForm : DialogBase
	{
		private SplicingRuleControl control;
		private readonly SearchListViewControl<FutureBaseSymbolListView> searchListView;
		/// <summary>
		/// Holds the id returned by the last submit or remove request; a list click resets it to
		/// -1.
		/// </summary>
		private int lastRequestID;
		/// <summary>
		/// Set while FillForm writes the combo boxes, so their change handlers neither mark the
		/// rule edited nor rebuild the splicing control.
		/// </summary>
		private bool isCreationRuleSuppressed;
		private bool isChanged;
		/// <summary>
		/// The list selection is put back to this contract when the user cancels the save prompt.
		/// </summary>
		private BaseContract lastSelectedContract;
		private ContinuousContractRule selectedRule;

		private bool IsChanged
		{
			// Edits made on the form itself and edits reported by the current splicing control
			// both count.
			get { return isChanged || (control!=null && control.IsChanged); }
			set { isChanged=value; }
		}

		private FutureBaseSymbolListView ListView { get { return searchListView.ListView; } }
		private TORLAFENClient Client { get { return TORLAFENClient.Global; } }
		private ContinuousContractRule SelectedRule
		{
			get { return selectedRule; }
			set
			{
				if(selectedRule!=null)
				{
					if(selectedRule==value)
						return;
					if(!SaveChanged())
					{
						ListView.SelectedObject=lastSelectedContract;
						return;
					}
				}
				SetSelectedRule(value);
			}
		}

		/// <summary>
		/// Skips the save prompt. The old rule is passed on as the previous rule only when the new
		/// value is null or has the same base contract.
		/// </summary>
		private void SetSelectedRule(ContinuousContractRule value)
		{
			ContinuousContractRule prevRule=null;
			if(selectedRule!=null && (value==null || selectedRule.BaseContract==value.BaseContract))
				prevRule=selectedRule;
			selectedRule=value;
			lastSelectedContract=SelectedContract;
			IsChanged=false;
			FillForm(selectedRule, prevRule);
		}

		private BaseContract BaseSymbol { set { lBaseSymbol.Text=value==null? string.Empty: string.Format("{0} – {1}", value.Symbol, value.Name); } }
		private SplicingRulePriceAdjustment Adjustment
		{
			get { return (SplicingRulePriceAdjustment) cbAdjustment.SelectedItem; }
			set { cbAdjustment.SelectedItem=value; }
		}

		private SplicingRuleType Splicing
		{
			get { return cbType.SelectedValue; }
			set { cbType.SelectedItem=value; }
		}

		private bool EditorEnabled { set { pRule.Enabled=value; } }

		private BaseContract SelectedContract
		{
			// Falls back to the shown rule's base contract when the list has no selection, and
			// gives null when there is neither.
			get
			{
				var contract=ListView.SelectedObject;
				if(contract==null)
				{
					if(SelectedRule==null)
						return null;
					contract=SelectedRule.BaseContract;
				}
				return contract;
			}
		}

		/// <summary>
		/// The one open instance; the Closed handler clears it so the next
		/// ShowContinuousContractRules call builds a new form.
		/// </summary>
		static ContinuousContractRulesForm dialog;

		public ContinuousContractRulesForm()
		{
			SuspendLayout();
			try
			{
				InitializeComponent();
				searchListView=new SearchListViewControl<FutureBaseSymbolListView>
				{
					Parent=pSearchControlHolder,
					Dock=DockStyle.Fill
				};
				searchListView.Initialize(tbSearch);
				// Volume cannot be picked in the type box.
				cbType.ExcludeItems=new[] { SplicingRuleType.Volume };
				EditorEnabled=false;
				Client.OnContinuousContractRuleChanged+=Client_OnContinuousContractRuleChanged;
				ListView.KeyUp+=ListView_OnKeyUp;
				ListView.ItemClicked+=ListView_OnItemClicked;
				// With no rule shown yet, this goes straight to SetSelectedRule and fills the
				// editor with default settings.
				SelectedRule=null;
			}
			finally
			{
				ResumeLayout();
			}
		}

		private void ListView_OnKeyUp(object sender, KeyEventArgs keyEventArgs)
		{
			// Lets keyboard navigation load the rule the same way a click does.
			ListView_OnItemClicked(SelectedContract);
		}

		private void ListView_OnItemClicked(BaseContract value)
		{
			if(value==null)
				return;
			// A contract without a rule gives null here, which fills the editor with defaults.
			SelectedRule=value.ContinuousContractRule;
			EditorEnabled=ListView.SelectedObject!=null;
			lastRequestID=-1;
		}

		private void Client_OnContinuousContractRuleChanged(int requestID, ContinuousContractRule rule)
		{
			// Uses SetSelectedRule, so unsaved edits on the shown contract are replaced without a
			// prompt.
			if(rule.BaseContract==SelectedContract)
				SetSelectedRule(rule);
		}

		protected override void OnShown(EventArgs e)
		{
			base.OnShown(e);
			ListView.SortColumn="Symbol";
		}

		public static void ShowContinuousContractRules()
		{
			// A second call only focuses the open window.
			if(dialog!=null)
			{
				dialog.Focus();
				return;
			}
			dialog=new ContinuousContractRulesForm();
			dialog.Show();
		}

		/// <summary>
		/// Returns false only when the user picks Cancel. Yes saves through bSave_Click, and No
		/// discards the edits. No prompt is shown when no rule is loaded, even if the form has
		/// edits.
		/// </summary>
		private bool SaveChanged()
		{
			if(SelectedRule!=null && IsChanged)
				switch(MessageBox.Show(Resources.Localize("Selected rule has been changed. Do you want to save it?"),
					Resources.Localize("Save"), MessageBoxButtons.YesNoCancel))
				{
					case DialogResult.Cancel:
						return false;
					case DialogResult.Yes:
						bSave_Click(null, EventArgs.Empty);
						break;
					case DialogResult.No:
						break;
				}
			return true;
		}

		private void FillForm(ContinuousContractRule rule, ContinuousContractRule prevRule)
		{
			isCreationRuleSuppressed=true;
			try
			{
				// An existing rule loads its own settings, and Restore Default is enabled only for
				// user-defined rules. Without a rule, the form shows SpotMonth with Additive
				// adjustment and an empty splicing control.
				if(rule!=null)
				{
					BaseSymbol=rule.BaseContract;
					Splicing=rule.Splicing;
					Adjustment=rule.Adjustment;
					var prev=prevRule!=null? prevRule.Rule: null;
					InitiateSplicingControl(CreateSplicingControl(rule.Splicing, rule.Rule, prev));
					bRestoreDefault.Enabled=rule.IsUserDefined;
				}
				else
				{
					BaseSymbol=SelectedContract;
					Splicing=SplicingRuleType.SpotMonth;
					Adjustment=SplicingRulePriceAdjustment.Additive;
					InitiateSplicingControl(CreateSplicingControl(Splicing, null, null));
					bRestoreDefault.Enabled=false;
				}
				// A rule can be saved only when there is a contract to attach it to.
				bSave.Enabled=SelectedContract!=null;
			}
			finally
			{
				isCreationRuleSuppressed=false;
			}
		}

		private SplicingRuleControl CreateSplicingControl(SplicingRuleType splicing, SplicingRule rule, SplicingRule prevRule)
		{
			// A null rule gives an empty control of that type. Only the schedule control receives
			// the client, the contract and the previous rule.
			switch(splicing)
			{
				case SplicingRuleType.SpotMonth:
					return new SpotMonthSplicingRuleControl((SpotMonthSplicingRule) rule);
				case SplicingRuleType.Volume:
					return new VolumeSplicingRuleControl((VolumeSplicingRule) rule);
				case SplicingRuleType.Schedule:
				{
					var scheduleRule=(ScheduleSplicingRule)rule;
					return new ScheduleSplicingRuleControl(Client, SelectedContract, scheduleRule, prevRule);
				}
				default:
					return null;
			}
		}

		private void InitiateSplicingControl(SplicingRuleControl ruleControl)
		{
			// The old control is removed and disposed before the new one takes its place, so
			// IsChanged reads only the new control.
			if(control!=null)
			{
				pSplicing.Controls.Clear();
				control.Dispose();
			}
			control=ruleControl;
			control.Parent=pSplicing;
			control.Dock=DockStyle.Fill;
		}

		private void cbType_SelectedIndexChanged(object sender, EventArgs e)
		{
			if(isCreationRuleSuppressed)
				return;
			var splicing=Splicing;
			SplicingRule rule=null;
			SplicingRule prevRule=null;
			if(SelectedRule!=null)
			{
				prevRule=SelectedRule.Rule;
				// The saved settings are reused only when the user switches back to the saved
				// type. Any other type starts empty, but still gets the saved rule as its previous
				// rule.
				if(splicing==prevRule.Splicing)
					rule=prevRule;
			}
			InitiateSplicingControl(CreateSplicingControl(splicing, rule, prevRule));
			IsChanged=true;
		}

		private void cbAdjustment_SelectedIndexChanged(object sender, EventArgs e)
		{
			if(isCreationRuleSuppressed)
				return;
			IsChanged=true;
		}

		private void bRestoreDefault_Click(object sender, EventArgs e)
		{
			if(SelectedRule==null)
				return;
			// Only sends the request; the form itself refreshes only through
			// Client_OnContinuousContractRuleChanged.
			lastRequestID=Client.RemoveContinuousContractRule(SelectedRule);
		}

		private void bSave_Click(object sender, EventArgs e)
		{
			// The splicing type comes from the control's result, and the adjustment comes from the
			// combo box. Neither change flag is cleared here.
			var rule=new ContinuousContractRule(SelectedContract, control.Result, Adjustment);
			lastRequestID=Client.SubmitContinuousContractRule(rule);
		}

		private void bClose_Click(object sender, EventArgs e)
		{
			Close();
		}

		private void ContinuousContractRulesForm_Closing(object sender, CancelEventArgs e)
		{
			// Cancelling the save prompt keeps the window open.
			e.Cancel=!SaveChanged();
		}

		private void ContinuousContractRulesForm_Closed(object sender, EventArgs eventArgs)
		{
			dialog = null;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Runs whether or not disposing is true, so the long-lived global client stops calling
			// into this form.
			Client.OnContinuousContractRuleChanged-=Client_OnContinuousContractRuleChanged;
			if(disposing)
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources=new System.ComponentModel.ComponentResourceManager(typeof (ContinuousContractRulesForm));
			this.pBackPanel=new System.Windows.Forms.Panel();
			this.pSearchControlHolder=new System.Windows.Forms.Panel();
			this.tbSearch=new System.Windows.Forms.TextBox();
			this.lblSearch=new System.Windows.Forms.Label();
			this.pRight=new System.Windows.Forms.Panel();
			this.pRule=new System.Windows.Forms.Panel();
			this.pSplicing=new System.Windows.Forms.Panel();
			this.panel4=new System.Windows.Forms.Panel();
			this.bSave=new System.Windows.Forms.Button();
			this.lBaseSymbol=new System.Windows.Forms.Label();
			this.label1=new System.Windows.Forms.Label();
			this.bRestoreDefault=new System.Windows.Forms.Button();
			this.label3=new System.Windows.Forms.Label();
			this.label4=new System.Windows.Forms.Label();
			this.panel1=new System.Windows.Forms.Panel();
			this.bClose=new System.Windows.Forms.Button();
			this.cbAdjustment=new SplicingRulePriceAdjustmentComboBox();
			this.cbType=new SplicingRuleTypeComboBox();
			this.pBackPanel.SuspendLayout();
			this.pRight.SuspendLayout();
			this.pRule.SuspendLayout();
			this.panel4.SuspendLayout();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// pBackPanel
			// 
			this.pBackPanel.Controls.Add(this.pSearchControlHolder);
			this.pBackPanel.Controls.Add(this.tbSearch);
			this.pBackPanel.Controls.Add(this.lblSearch);
			resources.ApplyResources(this.pBackPanel, "pBackPanel");
			this.pBackPanel.Name="pBackPanel";
			// 
			// pSearchControlHolder
			// 
			resources.ApplyResources(this.pSearchControlHolder, "pSearchControlHolder");
			this.pSearchControlHolder.Name="pSearchControlHolder";
			// 
			// tbSearch
			// 
			resources.ApplyResources(this.tbSearch, "tbSearch");
			this.tbSearch.Name="tbSearch";
			// 
			// lblSearch
			// 
			resources.ApplyResources(this.lblSearch, "lblSearch");
			this.lblSearch.Name="lblSearch";
			// 
			// pRight
			// 
			this.pRight.Controls.Add(this.pRule);
			this.pRight.Controls.Add(this.panel1);
			resources.ApplyResources(this.pRight, "pRight");
			this.pRight.Name="pRight";
			// 
			// pRule
			// 
			this.pRule.Controls.Add(this.pSplicing);
			this.pRule.Controls.Add(this.panel4);
			resources.ApplyResources(this.pRule, "pRule");
			this.pRule.Name="pRule";
			// 
			// pSplicing
			// 
			resources.ApplyResources(this.pSplicing, "pSplicing");
			this.pSplicing.Name="pSplicing";
			// 
			// panel4
			// 
			this.panel4.Controls.Add(this.bSave);
			this.panel4.Controls.Add(this.lBaseSymbol);
			this.panel4.Controls.Add(this.label1);
			this.panel4.Controls.Add(this.bRestoreDefault);
			this.panel4.Controls.Add(this.label3);
			this.panel4.Controls.Add(this.cbAdjustment);
			this.panel4.Controls.Add(this.label4);
			this.panel4.Controls.Add(this.cbType);
			resources.ApplyResources(this.panel4, "panel4");
			this.panel4.Name="panel4";
			// 
			// bSave
			// 
			resources.ApplyResources(this.bSave, "bSave");
			this.bSave.Name="bSave";
			this.bSave.UseVisualStyleBackColor=true;
			this.bSave.Click+=new System.EventHandler(this.bSave_Click);
			// 
			// lBaseSymbol
			// 
			resources.ApplyResources(this.lBaseSymbol, "lBaseSymbol");
			this.lBaseSymbol.Name="lBaseSymbol";
			this.lBaseSymbol.UseMnemonic=false;
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name="label1";
			// 
			// bRestoreDefault
			// 
			resources.ApplyResources(this.bRestoreDefault, "bRestoreDefault");
			this.bRestoreDefault.Name="bRestoreDefault";
			this.bRestoreDefault.UseVisualStyleBackColor=true;
			this.bRestoreDefault.Click+=new System.EventHandler(this.bRestoreDefault_Click);
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name="label3";
			// 
			// label4
			// 
			resources.ApplyResources(this.label4, "label4");
			this.label4.Name="label4";
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.bClose);
			resources.ApplyResources(this.panel1, "panel1");
			this.panel1.Name="panel1";
			// 
			// bClose
			// 
			resources.ApplyResources(this.bClose, "bClose");
			this.bClose.Name="bClose";
			this.bClose.UseVisualStyleBackColor=true;
			this.bClose.Click+=new System.EventHandler(this.bClose_Click);
			// 
			// cbAdjustment
			// 
			this.cbAdjustment.DisabledBackColor=System.Drawing.SystemColors.ButtonFace;
			this.cbAdjustment.DisabledForeColor=System.Drawing.SystemColors.GrayText;
			this.cbAdjustment.DrawMode=System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.cbAdjustment.DropDownHeight=150;
			this.cbAdjustment.DropDownStyle=System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbAdjustment.FormattingEnabled=true;
			resources.ApplyResources(this.cbAdjustment, "cbAdjustment");
			this.cbAdjustment.Name="cbAdjustment";
			this.cbAdjustment.SelectedValue=TORLAFEN.Data.SplicingRulePriceAdjustment.Additive;
			this.cbAdjustment.SelectedIndexChanged+=new System.EventHandler(this.cbAdjustment_SelectedIndexChanged);
			// 
			// cbType
			// 
			this.cbType.DisabledBackColor=System.Drawing.SystemColors.ButtonFace;
			this.cbType.DisabledForeColor=System.Drawing.SystemColors.GrayText;
			this.cbType.DrawMode=System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.cbType.DropDownHeight=150;
			this.cbType.DropDownStyle=System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbType.FormattingEnabled=true;
			resources.ApplyResources(this.cbType, "cbType");
			this.cbType.Name="cbType";
			this.cbType.SelectedValue=TORLAFEN.Data.SplicingRuleType.SpotMonth;
			this.cbType.SelectedIndexChanged+=new System.EventHandler(this.cbType_SelectedIndexChanged);
			// 
			// $this
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode=System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.pRight);
			this.Controls.Add(this.pBackPanel);
			this.FormBorderStyle=System.Windows.Forms.FormBorderStyle.SizableToolWindow;
			this.Name="ContinuousContractRulesForm";
			this.Closing+=new System.ComponentModel.CancelEventHandler(this.ContinuousContractRulesForm_Closing);
			this.Closed+=new System.EventHandler(this.ContinuousContractRulesForm_Closed);
			this.pBackPanel.ResumeLayout(false);
			this.pBackPanel.PerformLayout();
			this.pRight.ResumeLayout(false);
			this.pRule.ResumeLayout(false);
			this.panel4.ResumeLayout(false);
			this.panel4.PerformLayout();
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		#region Form Items
		private IContainer components;

		private Panel pBackPanel;
		private Panel pRight;
		private Panel pSplicing;
		private Panel panel4;
		private Button bRestoreDefault;
		private Label label3;
		private SplicingRulePriceAdjustmentComboBox cbAdjustment;
		private Label label4;
		private SplicingRuleTypeComboBox cbType;
		private Panel panel1;
		private Button bClose;
		private Label lBaseSymbol;
		private Label label1;
		private Button bSave;
		private Panel pRule;
		private Panel pSearchControlHolder;
		private TextBox tbSearch;
		private Label lblSearch;
		#endregion

	}

	/// <summary>
	/// Holds the global client's base contracts that pass the filter, meaning futures of the
	/// regular type. The list loads again after each login completes.
	/// </summary>
	public class FutureBaseSymbolList: ExtList<BaseContract>
	{
		private IEnumerable<BaseContract> Source { get { return TORLAFENClient.Global.BaseContracts; } }

		private class FutureBaseContractFilter: Filter<BaseContract>
		{
			public override bool Test(BaseContract contract)
			{
				return
					contract.ContractKind==ContractKind.Future &&
					contract.Type==ContractType.Regular;
			}
		}

		public FutureBaseSymbolList()
			: base(new FutureBaseContractFilter())
		{
			// With no global client the list stays empty and no login handler is attached.
			if(TORLAFENClient.Global!=null)
			{
				TORLAFENClient.Global.OnLoginComplete+=Global_OnLoginComplete;
				Load(Source);
			}
		}

		private void Global_OnLoginComplete()
		{
			Load(Source);
		}
	}

	public class BaseSymbolView: ExtView<BaseContract>
	{
		/// <summary>
		/// ThisColumn comes first, followed by the symbol, the name shown as Description, and the
		/// exchange name.
		/// </summary>
		public BaseSymbolView()
			: base(ThisColumn,
				new Column<string>("Symbol"),
				new Column<string>("Description", "Name"),
				new Column<string>("Exchange", c => c.Exchange.Name))
		{
		}
	}

	public class FutureBaseSymbolListView: ExtListView<BaseContract, FutureBaseSymbolList, BaseSymbolView>
	{
	}

	public class SplicingRuleTypeComboBox: EnumExtCombo<SplicingRuleType>
	{
		public SplicingRuleTypeComboBox(): base(new Formatter()) {}

		private class Formatter: Formatter<SplicingRuleType>
		{
			/// <summary>
			/// The enum name is shown after passing through Tools.ExpandCamelCasing.
			/// </summary>
			public override string Format(SplicingRuleType item) { return Tools.ExpandCamelCasing(item.ToString()); }
		}
	}

	public class SplicingRulePriceAdjustmentComboBox: EnumExtCombo<SplicingRulePriceAdjustment> { }
}
