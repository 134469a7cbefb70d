using System;
using System.Linq;
using System.Windows.Forms;
using BRIRETO.Filtering.Conditions;
using TORLAFEN.UI.View;

namespace TORLAFEN.UI.FilterEditor
{
	/// <summary>
	/// Edits the right expression of a condition: the control's text is the new expression.
	/// </summary>
	public class ExpressionDesigner<T> : IConditionDesigner
	{
		readonly ICondition<T> m_Condition;
		public Control Control { get; }
		public bool ShowButtons { get; }

		public ExpressionDesigner(ICondition<T> condition, Control control, bool showButtons)
		{
			m_Condition = condition;
			Control = control;
			ShowButtons = showButtons;
		}

		public bool IsValid()
		{
			return !string.IsNullOrEmpty(Control.Text);
		}

		public void OK()
		{
			m_Condition.RightExpression = Control.Text;
		}
	}

	public static class ConditionDesigners
	{
		/// <summary>
		/// A numerical condition is edited as constants and columns of its type joined by arithmetic,
		/// in a window with OK and Cancel; any other condition as text in place.
		/// </summary>
		public static IConditionDesigner GetDesigner<T>(this ICondition<T> condition, T prototype)
		{
			var type = condition.GetType();
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(NumericalCondition<,>))
			{
				var designer = new NumericalConditionDesigner();
				designer.Initialize(condition.GetOneTypeFieldHolders(false).OfType<IColumn<T>>(), NumericalCondition<T, double>.ParseExpression(condition.RightExpression), 2);
				return new ExpressionDesigner<T>(condition, designer, true);
			}
			// Values of a type with a registered editor are edited with it; enum values are chosen
			// from the values the filter configuration offers.
			Type valueType = ValueType(type);
			Control custom = valueType != null ? FilterConfig.Instance.CreateStringDesigner(valueType) : null;
			if (custom != null)
			{
				custom.Text = condition.RightExpression;
				return new ExpressionDesigner<T>(condition, custom, false);
			}
			if (valueType != null && valueType.IsEnum)
			{
				var combo = new ComboBox();
				foreach (object value in FilterConfig.Instance.GetEnumValues(valueType))
					combo.Items.Add(value.ToString());
				combo.Text = condition.RightExpression;
				return new ExpressionDesigner<T>(condition, combo, false);
			}
			return new ExpressionDesigner<T>(condition, new TextBox { Text = condition.RightExpression }, false);
		}

		/// <summary>
		/// The value type of a Condition&lt;T, TValue&gt;, or null.
		/// </summary>
		private static Type ValueType(Type conditionType)
		{
			for (Type t = conditionType; t != null; t = t.BaseType)
				if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Condition<,>))
					return t.GetGenericArguments()[1];
			return null;
		}
	}
}
