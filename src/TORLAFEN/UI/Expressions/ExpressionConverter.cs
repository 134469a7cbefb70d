/*
 * Lets an Expression-typed property be edited as text: a string becomes a new expression of the
 * property's declared type, and an expression is shown as its Text.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;
using TORLAFEN.UI;
using TORLAFEN.Chart;

namespace TORLAFEN.UI.Expressions {
	public class ExpressionConverter : TypeConverter
	{
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			if (sourceType == typeof(string))
				return true;
			return base.CanConvertFrom(context, sourceType);
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == null)
				throw new ArgumentNullException("destinationType");
			if ((value is Expression) && (destinationType == typeof(string)))
			{
				Expression expression = (Expression)value;
				if (culture == null)
					culture = CultureInfo.CurrentCulture;
				return expression.Text;
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}

		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			if (value is string)
			{
				// Needs a context with a PropertyDescriptor and a property type with a public
				// parameterless constructor; a type that is not an Expression gives null, and the
				// next line then throws.
				Expression expr = (Activator.CreateInstance(context.PropertyDescriptor.PropertyType) as Expression);
				expr.Text = value.ToString();
				return expr;
			}
			return base.ConvertFrom(context, culture, value);
		}
	}
}
