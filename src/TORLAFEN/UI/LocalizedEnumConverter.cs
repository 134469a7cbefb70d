/*
 * Converts enum values to and from display text localized for the current UI culture. For enums
 * marked with FlagsAttribute, it also exposes each nonzero member as a Boolean sub-property, so a
 * property grid can toggle single flags. Both directions resolve text through a lazily built
 * per-culture table from localized text to value. The invariant culture falls back to the base
 * EnumConverter's name parsing and plain ToString output.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Globalization;
using System.Text;

namespace TORLAFEN.UI
{
	[Localized]
	public class LocalizedEnumConverter : EnumConverter
	{
		/// <summary>
		/// Keyed by CurrentUICulture at lookup time, so switching the UI language builds a new
		/// table instead of reusing another language's texts; tables are never removed.
		/// </summary>
		private readonly Dictionary<CultureInfo, Dictionary<String, Object>> _lookupTables = new Dictionary<CultureInfo, Dictionary<String, Object>>();

		private readonly Boolean _flagEnum;
		private readonly Array _flagValues;

		public LocalizedEnumConverter(Type type)
			: base(type)
		{
			Object[] attributes = type.GetCustomAttributes(typeof(FlagsAttribute), true);
			// FlagsAttribute is looked up with inheritance, and only flag enums keep their member
			// values for splitting combined values into texts.
			this._flagEnum = attributes.Length != 0;
			if (this._flagEnum) {
				this._flagValues = Enum.GetValues(type);
			}
		}

		public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, Object value, Attribute[] attributes)
		{
			if (!this._flagEnum)
				return base.GetProperties(context, value, attributes);
			// value must be a non-null boxed enum; the (int) unboxing here and in
			// EnumFieldDescriptor needs an int-backed enum.
			Type type = value.GetType();
			var names = Enum.GetNames(type);
			var values = Enum.GetValues(type);
			var container = new PropertyDescriptorCollection(null);
			for (int iName = 0; iName < names.Length; iName++) {
				var valueAtIndex = values.GetValue(iName);
				// Zero members get no sub-property, since they have no bit to toggle.
				if ((int)valueAtIndex == 0)
					continue;
				var cachedLocalizedValueText = GetCachedLocalizedValueText(valueAtIndex);
				container.Add(new EnumFieldDescriptor(type, names[iName], cachedLocalizedValueText, context));
			}
			return container;
		}

		public override Boolean CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			// Only strings are accepted, and only when the base EnumConverter also accepts them.
			return sourceType == typeof(String) && base.CanConvertFrom(context, sourceType);
		}

		public override Object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, Object value)
		{
			// A null culture counts as localized; only the invariant culture goes to the base
			// converter's name parsing. Text with no match gives null rather than an exception.
			if (value is String && (culture == null || !culture.Equals(CultureInfo.InvariantCulture))) {
				if (!this._flagEnum)
					return GetValue(value.ToString());
				return GetFlagValue(value.ToString());
			}
			return base.ConvertFrom(context, culture, value);
		}

		public override Object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, Object value, Type destinationType)
		{
			if (value != null && destinationType == typeof(String)) {
				if (culture == null || !culture.Equals(CultureInfo.InvariantCulture))
					return GetFullLocalizedValueText(value);
				return String.Format("{0}", value);
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}

		private Dictionary<String, Object> GetLookupTable()
		{
			Dictionary<String, Object> dic;
			var currentUiCulture = CultureInfo.CurrentUICulture;
			if (!this._lookupTables.TryGetValue(currentUiCulture, out dic)) {
				dic = new Dictionary<String, Object>();
				// Other spellings of a value give its text again and are passed over.
				foreach (var value in Enum.GetValues(EnumType)) {
					var text = GetLocalizedValueText(value);
					if (!dic.ContainsKey(text))
						dic.Add(text, value);
				}
				this._lookupTables.Add(currentUiCulture, dic);
			}
			return dic;
		}

		private Object GetValue(String text)
		{
			Object result;
			GetLookupTable().TryGetValue(text.Trim(), out result);
			return result;
		}

		private Object GetFlagValue(String text)
		{
			// Each comma-separated part must match a localized text after trimming, or the whole
			// result is null. Example: with Read = 1 and Write = 4, "Read, Write" ORs to 5.
			var flagStrings = text.Split(new[] { ',' });
			var result = 0UL;
			foreach (var flag in flagStrings) {
				object value;
				if (!GetLookupTable().TryGetValue(flag.Trim(), out value))
					return null;
				result |= Convert.ToUInt32(value);
			}
			return Enum.ToObject(EnumType, result);
		}

		private String GetFullLocalizedValueText(Object value)
		{
			// Non-flag enums, and flag values equal to a declared member (including declared
			// combinations), map to a single text.
			if (!this._flagEnum || Enum.IsDefined(value.GetType(), value))
				return GetCachedLocalizedValueText(value);
			var builder = new StringBuilder();
			var numeric = Convert.ToUInt32(value);
			foreach (var flag in this._flagValues) {
				var numericFlag = Convert.ToUInt32(flag);
				// Skips zero and any member with more than one bit set, so combination members
				// never appear in the joined text.
				if (numericFlag == 0 || numericFlag != 1 && (numericFlag & numericFlag - 1) != 0)
					continue;
				// A flag is listed only when all its bits are in the value, and bits matching no
				// single-bit member are dropped. Example: with flags 1, 2 and 4, value 5 yields
				// the texts of 1 and 4 joined by ", ".
				if ((numericFlag & numeric) != numericFlag)
					continue;
				if (builder.Length > 0)
					builder.Append(", ");
				builder.Append(GetCachedLocalizedValueText(flag));
			}
			return builder.ToString();
		}

		/// <summary>
		/// A DescriptionAttribute on the member supplies the text to localize. Otherwise the member
		/// name from EnumNames.Get is first expanded by Tools.ExpandCamelCasing. Either way the
		/// text goes through Resources.Localize with the enum type.
		/// </summary>
		private static String GetLocalizedValueText(Object value, Boolean checkDescription = true)
		{
			var type = value.GetType();
			if (checkDescription) {
				var memberInfo = type.GetMember(EnumNames.Get(type, value));
				if (memberInfo.Length != 0) {
					var customAttributes = memberInfo[0].GetCustomAttributes(typeof(DescriptionAttribute), false);
					if (customAttributes.Length != 0)
						return Resources.Localize(type, ((DescriptionAttribute)customAttributes[0]).Description);
				}
			}
			return Resources.Localize(type, Tools.ExpandCamelCasing(EnumNames.Get(type, value)));
		}

		/// <summary>
		/// Reverse search of the current table, linear in the member count. Values not in it, such
		/// as undeclared flag combinations or members whose text another member already claimed,
		/// fall back to computing the text.
		/// </summary>
		private String GetCachedLocalizedValueText(Object value, Boolean checkDescription = true)
		{
			foreach (var kvp in GetLookupTable()) {
				if (kvp.Value.Equals(value))
					return kvp.Key;
			}
			return GetLocalizedValueText(value, checkDescription);
		}

		public override Boolean GetPropertiesSupported(ITypeDescriptorContext context)
		{
			// Flag enums report sub-properties only when a context is present, since
			// EnumFieldDescriptor writes back through that context.
			if (context != null && this._flagEnum)
				return true;
			return base.GetPropertiesSupported(context);
		}

		public override Boolean GetStandardValuesSupported(ITypeDescriptorContext context)
		{
			// Flag enums offer no list of standard values; their members are edited through the
			// Boolean sub-properties instead.
			return !this._flagEnum;
		}

		/// <summary>
		/// Boolean sub-property for one flag member, read and written against the boxed enum value
		/// passed in as the component.
		/// </summary>
		protected class EnumFieldDescriptor : SimplePropertyDescriptor
		{
			private readonly String _displayName;
			private readonly ITypeDescriptorContext _context;
			private readonly BooleanConverter _converter;

			public EnumFieldDescriptor(Type componentType, String name, ITypeDescriptorContext context)
				: this(componentType, name, name, context) { }

			public EnumFieldDescriptor(Type componentType, String name, String displayName, ITypeDescriptorContext context)
				: base(componentType, name, typeof(Boolean))
			{
				this._context = context;
				this._displayName = displayName;
				this._converter = new BoolOnOffConverter();
			}

			public override String DisplayName
			{
				get { return this._displayName; }
			}

			public override TypeConverter Converter
			{
				get { return this._converter; }
			}

			public override Object GetValue(Object component)
			{
				return ((int)component & (int)Enum.Parse(this.ComponentType, this.Name)) != 0;
			}

			public override void SetValue(Object component, Object value)
			{
				var type = component.GetType();
				int val;
				if ((Boolean)value)
					val = (int)component | (int)Enum.Parse(this.ComponentType, this.Name);
				else
					val = (int)component & ~(int)Enum.Parse(this.ComponentType, this.Name);
				// Overwrites the enum's value__ field inside the box, changing the component
				// object in place. It then assigns that box back through the context's descriptor
				// onto the owning instance; without this second step the owning property would not
				// receive the new value.
				type.GetField("value__", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public).SetValue(component, val);
				this._context.PropertyDescriptor.SetValue(this._context.Instance, component);
			}

			public override Boolean ShouldSerializeValue(Object component)
			{
				return (Boolean)this.GetValue(component) != this.GetDefaultValue();
			}

			public override void ResetValue(Object component)
			{
				this.SetValue(component, this.GetDefaultValue());
			}

			public override Boolean CanResetValue(Object component)
			{
				return this.ShouldSerializeValue(component);
			}

			private Boolean GetDefaultValue()
			{
				Object defaultValue = null;
				// The default comes from a DefaultValueAttribute on the owning property, found on
				// its component type including non-public properties; with no attribute, every
				// flag defaults to false.
				var name = this._context.PropertyDescriptor.Name;
				var attribute = (DefaultValueAttribute)Attribute.GetCustomAttribute(this._context.PropertyDescriptor.ComponentType.GetProperty(name,
					System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public), typeof(DefaultValueAttribute));
				if (attribute != null)
					defaultValue = attribute.Value;
				return defaultValue != null && (((int)defaultValue & (int)Enum.Parse(this.ComponentType, this.Name)) != 0);
			}

			public override AttributeCollection Attributes
			{
				// Repaint asks the grid to redraw after a toggle, so the parent row's combined
				// text updates.
				get { return new AttributeCollection(RefreshPropertiesAttribute.Repaint); }
			}
		}
	}
}
