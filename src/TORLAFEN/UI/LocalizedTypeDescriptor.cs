/*
 * Wraps a type descriptor so every property it reports shows a localized display name, description
 * and category. Reads, writes and resets still go to the original descriptor. GetProperties
 * converts the wrapped collection through LocalizedPropertyDescriptor.ToLocalized and keeps two
 * caches: one for the unfiltered list and one slot for the most recent attribute filter.
 */
using System;
using System.ComponentModel;

namespace TORLAFEN.UI
{
	public class LocalizedTypeDescriptor : CustomTypeDescriptor
	{
		private PropertiesCache _Cache;
		private PropertyDescriptorCollection _Properties;

		private readonly ICustomTypeDescriptor _Descriptor;

		public LocalizedTypeDescriptor(ICustomTypeDescriptor descriptor)
			: base(descriptor)
		{
			if (descriptor == null)
				throw new ArgumentNullException();
			this._Descriptor = descriptor;
		}

		public override PropertyDescriptorCollection GetProperties()
		{
			return GetProperties(null);
		}

		public override PropertyDescriptorCollection GetProperties(Attribute[] attributes)
		{
			// Fields are copied to locals first, so each check works on one snapshot of the
			// caches.
			var cache = _Cache;
			var properties = _Properties;
			// A null filter and an empty filter share the unfiltered cache.
			var attributesNotEmpty = attributes != null && attributes.Length != 0;
			if (attributesNotEmpty && cache != null && cache.IsValid(attributes))
				return cache.Properties;
			if (!attributesNotEmpty && properties != null)
				return properties;
			properties = LocalizedPropertyDescriptor.ToLocalized(_Descriptor.GetProperties(attributes));
			// A new filter replaces the single filtered slot, so alternating two filters rebuilds
			// the collection on every call.
			if (attributesNotEmpty)
				_Cache = new PropertiesCache(attributes, properties);
			else
				_Properties = properties;
			return properties;
		}

		private class PropertiesCache
		{
			private readonly Attribute[] _Attributes;
			public readonly PropertyDescriptorCollection Properties;

			public PropertiesCache(Attribute[] attributes, PropertyDescriptorCollection properties)
			{
				this._Attributes = attributes;
				this.Properties = properties;
			}

			/// <summary>
			/// Matches only when both arrays have the same length and each attribute matches the
			/// one at the same index, so the same attributes in another order miss.
			/// </summary>
			public Boolean IsValid(Attribute[] attributes)
			{
				if (attributes == null || _Attributes == null || _Attributes.Length != attributes.Length)
					return false;
				for (int i = 0; i < attributes.Length; i++) {
					if (!_Attributes[i].Match(attributes[i]))
						return false;
				}
				return true;
			}
		}
	}

	public class LocalizedPropertyDescriptor : PropertyDescriptor
	{
		private readonly PropertyDescriptor _Descriptor;

		private CategoryAttribute _CategoryAttribute;

		public LocalizedPropertyDescriptor(PropertyDescriptor descriptor)
			: base(descriptor)
		{
			if (descriptor == null)
				throw new ArgumentNullException();
			this._Descriptor = descriptor;
		}

		public override String DisplayName
		{
			// Localized on every read rather than cached, so a UI language change shows on the
			// next read.
			get { return Resources.Localize(this._Descriptor.DisplayName); }
		}

		public override String Description
		{
			get { return Resources.Localize(this._Descriptor.Description); }
		}

		public override string Category
		{
			get {
				// Takes and caches the first CategoryAttribute from the attributes the base
				// constructor copied from the wrapped descriptor; a property without one goes to
				// Misc.
				if (_CategoryAttribute == null) {
					for (int i = 0; i < AttributeArray.Length; i++) {
						var attr = AttributeArray[i] as CategoryAttribute;
						if (attr == null)
							continue;
						this._CategoryAttribute = attr;
						break;
					}
				}
				if (_CategoryAttribute == null)
					_CategoryAttribute = new CategoryAttribute("Misc");
				return Resources.Localize(CategoryAttributeExtensions.GetCategory(_CategoryAttribute));
			}
		}

		public override AttributeCollection Attributes
		{
			// Attributes come live from the wrapped descriptor, while Category reads the base copy
			// in AttributeArray.
			get { return this._Descriptor.Attributes;  }
		}

		public override Boolean CanResetValue(Object component)
		{
			return this._Descriptor.CanResetValue(component);
		}

		public override Type ComponentType
		{
			get { return this._Descriptor.ComponentType;  }
		}

		public override Object GetValue(Object component)
		{
			return this._Descriptor.GetValue(component);
		}

		public override Boolean IsReadOnly
		{
			get { return this._Descriptor.IsReadOnly; }
		}

		public override String Name
		{
			get { return this._Descriptor.Name;  }
		}

		public override Type PropertyType
		{
			get { return this._Descriptor.PropertyType; }
		}

		public override void ResetValue(Object component)
		{
			this._Descriptor.ResetValue(component);
		}

		public override Boolean ShouldSerializeValue(Object component)
		{
			return this._Descriptor.ShouldSerializeValue(component);
		}

		public override void SetValue(Object component, Object value)
		{
			this._Descriptor.SetValue(component, value);
		}

		internal static PropertyDescriptorCollection ToLocalized(PropertyDescriptorCollection pdc)
		{
			if (pdc == null)
				throw new ArgumentNullException();
			var localized = new PropertyDescriptorCollection(null);
			foreach (PropertyDescriptor p in pdc)
				localized.Add(p is LocalizedPropertyDescriptor ? p : new LocalizedPropertyDescriptor(p));
			return localized;
		}
	}
}
