using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using TORLAFEN.ContinuousContracts;

namespace TORLAFEN.API.UI
{
	/// <summary>
	/// The editor of one splicing rule of a continuous contract, shown inside
	/// ContinuousContractRulesForm: it reports whether the user changed it and builds the rule.
	/// </summary>
	public abstract class SplicingRuleControl : UserControl
	{
		public bool IsChanged { get; protected set; }

		/// <summary>The rule as the editor shows it now.</summary>
		public abstract SplicingRule Result { get; }

		protected void Changed(object sender, EventArgs e)
		{
			IsChanged = true;
		}
	}

	/// <summary>
	/// Spot-month splicing: the series moves to the next contract a number of days before the
	/// front contract expires.
	/// </summary>
	public class SpotMonthSplicingRuleControl : SplicingRuleControl
	{
		private readonly NumericUpDown edDelta;

		public SpotMonthSplicingRuleControl(SpotMonthSplicingRule rule)
		{
			var label = new Label { Text = "Days before expiration:", AutoSize = true, Left = 8, Top = 12 };
			edDelta = new NumericUpDown { Left = 160, Top = 8, Width = 70, Minimum = 0, Maximum = 365 };
			edDelta.Value = rule != null ? Math.Max(0, Math.Min(365, rule.Delta)) : 0;
			edDelta.ValueChanged += Changed;
			Controls.Add(label);
			Controls.Add(edDelta);
		}

		public override SplicingRule Result
		{
			get { return new SpotMonthSplicingRule((int)edDelta.Value); }
		}
	}

	/// <summary>
	/// Volume splicing: the series follows the contract with the most volume; it has no settings.
	/// </summary>
	public class VolumeSplicingRuleControl : SplicingRuleControl
	{
		public VolumeSplicingRuleControl(VolumeSplicingRule rule)
		{
			Controls.Add(new Label { Text = "The contract with the highest volume is used.", AutoSize = true, Left = 8, Top = 12 });
		}

		public override SplicingRule Result
		{
			get { return new VolumeSplicingRule(); }
		}
	}

	/// <summary>
	/// Schedule splicing: a switch date for each contract of the base contract; a contract can be
	/// left out of the series.
	/// </summary>
	public class ScheduleSplicingRuleControl : SplicingRuleControl
	{
		private const int ContractColumn = 0, SwitchColumn = 1, DisabledColumn = 2;
		private readonly DataGridView grid;
		private readonly List<Contract> contracts = new List<Contract>();

		public ScheduleSplicingRuleControl(TORLAFENClient client, BaseContract baseContract, ScheduleSplicingRule rule, SplicingRule prevRule)
		{
			grid = new DataGridView
			{
				Dock = DockStyle.Fill,
				AllowUserToAddRows = false,
				AllowUserToDeleteRows = false,
				RowHeadersVisible = false,
				AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill
			};
			grid.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = "Contract", ReadOnly = true });
			grid.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = "Switch date" });
			grid.Columns.Add(new DataGridViewCheckBoxColumn { HeaderText = "Disabled" });
			Controls.Add(grid);

			// A rule of another kind says nothing of the dates, so only a schedule is taken over.
			var source = rule ?? prevRule as ScheduleSplicingRule;
			var items = source != null && source.Items != null ? source.Items : new List<ScheduleRuleItem>();
			if (baseContract != null)
				contracts.AddRange(baseContract.Contracts.OrderBy(c => c.ExpirationDate));
			foreach (var contract in contracts)
			{
				var item = items.FirstOrDefault(i => i.ContractID == contract.ID);
				DateTime switchDate = item != null ? item.SwitchDate : contract.ExpirationDate.Date;
				grid.Rows.Add(contract.Symbol + " " + ScheduleRuleItem.GetMonthYear(contract.ExpirationMonth),
					switchDate.ToShortDateString(), item != null && item.Disabled);
			}
			grid.CellValueChanged += (s, e) => IsChanged = true;
			grid.CellValidating += Grid_CellValidating;
		}

		private void Grid_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
		{
			DateTime date;
			if (e.ColumnIndex == SwitchColumn && !DateTime.TryParse(Convert.ToString(e.FormattedValue), out date))
				e.Cancel = true;
		}

		public override SplicingRule Result
		{
			get
			{
				var result = new ScheduleSplicingRule { Items = new List<ScheduleRuleItem>() };
				for (int i = 0; i < contracts.Count; i++)
				{
					DataGridViewRow row = grid.Rows[i];
					DateTime date;
					if (!DateTime.TryParse(Convert.ToString(row.Cells[SwitchColumn].Value), out date))
						date = contracts[i].ExpirationDate.Date;
					result.Items.Add(new ScheduleRuleItem
					{
						ContractID = contracts[i].ID,
						SwitchDate = date,
						Disabled = Convert.ToBoolean(row.Cells[DisabledColumn].Value)
					});
				}
				return result;
			}
		}
	}
}
