using System;
using System.ComponentModel;

namespace TORLAFEN.UI
{
	/// <summary>
	/// An expandable object converter whose sub-properties show localized names.
	/// </summary>
	[Localized]
	public class LocalizedExpandableObjectConverter : ExpandableObjectConverter
	{
		public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
		{
			return LocalizedPropertyDescriptor.ToLocalized(base.GetProperties(context, value, attributes));
		}
	}
}
