using System.Drawing;
using System.Windows.Forms;
using BRIRETO.Filtering.FilterDescriptions;
using TORLAFEN.API.UI.DailyLossLimit;
using TORLAFEN.API.UI.Views;
using TORLAFEN.UI.View;

namespace TORLAFEN.API.UI.DailyLossLimit 
{
	public class DailyLossRuleView : ExtView< DailyLossRule >
	{
		/// <summary>
		/// The check box, then the rule's condition (field, operand, value), its action and alert;
		/// the list view's editors stand on columns 1 to 4. Triggered rules are drawn grey.
		/// </summary>
		public DailyLossRuleView()
			: base(new ThisColumn<DailyLossRule>(new ColumnStyle<DailyLossRule>(new DailyLossRuleColorer())),
				new Column<bool>("Enabled", new EmptyFormatter(), "Enabled"),
				new Column<string>("Field", r => r.Condition.Conditions.Count > 0 ? r.Condition.Conditions[0].Field : ""),
				new Column<string>("Operand", r => r.Condition.Conditions.Count > 0 && r.Condition.Conditions[0].Operation != null ? r.Condition.Conditions[0].Operation.Text : ""),
				new Column<string>("Value", r => r.Condition.Conditions.Count > 0 ? r.Condition.Conditions[0].RightExpression : ""),
				new Column<DailyLossAction>("Action", "Action"),
				new Column<DailyLossAlert>("Alert", "Alert"))
		{
		}

		/// <summary>
		/// Always formats as an empty string, whatever the value.
		/// </summary>
		private class EmptyFormatter : Formatter<bool>
		{
			public override string Format(bool item)
			{
				return "";
			}
		}

		public class DailyLossRuleColorer : Colorer<DailyLossRule>
		{
			public override Color Get(DailyLossRule item)
			{
				// Triggered rules are greyed out. All others keep the base colour.
				if (item.IsTriggered())
				{
					return Color.Gray;
				}
				return base.Get(item);
			}
		}
	}
}
