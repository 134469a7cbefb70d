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
