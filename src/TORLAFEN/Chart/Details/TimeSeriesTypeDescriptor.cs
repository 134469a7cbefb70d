/*
 * Gives the property grid a reflection-built view of a time-series object through
 * ICustomTypeDescriptor: class attributes come from the type, the converter is a plain
 * TypeConverter, and no events are reported. GetProperties wraps each public instance property in
 * PropDesc after filtering it. A property is dropped when isBrowsable finds Browsable(false), when
 * the result scale is None and its category is Appearance (except Color), General or Show Alerts,
 * and, while the instance has no Profile, also when it is Input, TickByTickUpdate or Displacement
 * or falls in one of those categories. PseudoPropDesc exposes a field the same way and notifies
 * the owning indicator when the field is written.
 */
namespace TORLAFEN.Chart.Details {
	using System;
	using System.ComponentModel;
	using System.Collections.Generic;
	using TORLAFEN.Chart.Controls;
	using System.Drawing.Design;

	internal class TimeSeriesTypeDescriptor : ICustomTypeDescriptor {
		Type objectType;
		TimeSeriesBase instance;

		public TimeSeriesTypeDescriptor(Type objectType, object instance) {
			this.objectType = objectType;
			// GetProperties reads Attribute and Profile from this instance, so the object passed
			// in is expected to be a TimeSeriesBase; any other object is stored as null.
			this.instance = instance as TimeSeriesBase;
		}

		public AttributeCollection GetAttributes() {
			List<Attribute> attrs = new List<Attribute>();
			foreach (object attribute in objectType.GetCustomAttributes(true))
				attrs.Add(attribute as Attribute);
			return new AttributeCollection(attrs.ToArray());
		}

		public String GetClassName() {
			return objectType.Name;
		}

		public String GetComponentName() {
			return objectType.Name;
		}

		public TypeConverter GetConverter() {
			return new TypeConverter();
		}

		public EventDescriptor GetDefaultEvent() {
			return null;
		}

		public PropertyDescriptor GetDefaultProperty() {
			return null;
		}

		public Object GetEditor(Type editorBaseType) {
			return null;
		}

		public EventDescriptorCollection GetEvents(Attribute[] attributes) {
			return new EventDescriptorCollection(new EventDescriptor[]{});
		}

		public EventDescriptorCollection GetEvents() {
			return new EventDescriptorCollection(new EventDescriptor[]{});
		}

		/// <summary>
		/// Looks for the named public instance property and reads only the Browsable attribute
		/// declared on that declaration. If there is none, it asks the base type, so a
		/// Browsable(false) on a base declaration still hides a property that an override leaves
		/// unmarked. A type without that property yields true.
		/// </summary>
		private bool isBrowsable(Type objectType, string Name) {
			System.Reflection.PropertyInfo[] AllProperties = objectType.GetProperties(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public);
			for (int i = AllProperties.Length - 1; i >= 0; i--) {
				System.Reflection.PropertyInfo pi = AllProperties[i];
				if (pi.Name == Name) {
					object[] attributes = pi.GetCustomAttributes(typeof(BrowsableAttribute), false);
					if (attributes.Length == 0)
						return isBrowsable(objectType.BaseType, Name);
					return (attributes[0] as BrowsableAttribute).Browsable;
				}
			}
			return true;
		}

		class PropDesc : PropertyDescriptor {
			System.Reflection.PropertyInfo pi;
			object value;
			internal bool Browsable = true;
        
			/// <summary>
			/// The descriptor is named after the property and carries all its attributes, inherited
			/// ones included, so category and description reach the grid.
			/// </summary>
			public PropDesc(System.Reflection.PropertyInfo pi) : base(pi.Name, GetAttributes(pi)) {
				this.pi = pi;
			}

			private static Attribute[] GetAttributes(System.Reflection.PropertyInfo pi) {
				object[] objects = pi.GetCustomAttributes(true);
				Attribute[] attrs = new Attribute[objects.Length];
				for (int i = 0; i < objects.Length; i++)
					attrs[i] = objects[i] as Attribute;
				return attrs;
			}

			public override bool IsReadOnly {
				get {
					return !pi.CanWrite;
				}
			}
        
			public override Type PropertyType {
				get {
					return pi.PropertyType;
				}
			}
        
			public override Type ComponentType {
				get {
					return pi.DeclaringType;
				}
			}
        
			/// <summary>
			/// Captures the current value as a side effect, so ResetValue later restores the value
			/// seen at the last CanResetValue call and not a declared default.
			/// </summary>
			public override bool CanResetValue(object component) {
				if (!IsReadOnly) {
					value = pi.GetValue(component, null);
					return true;
				}
				return false;
			}

			public override object GetValue(object component) {
				return pi.GetValue(component, null);
			}
        
			public override void ResetValue(object component) {
				if (!IsReadOnly)
					pi.SetValue(component, value, null);
			}
        
			public override void SetValue(object component, object value) {
				pi.SetValue(component, value, null);
			}
        
			public override bool ShouldSerializeValue(object component) {
				return true;
			}
		}

		class PseudoPropDesc : PropertyDescriptor {
			System.Reflection.FieldInfo pi;
			object value;
			internal bool Browsable = true;
        
			/// <summary>
			/// Mirrors PropDesc for a public field, which is always writable.
			/// </summary>
			public PseudoPropDesc(System.Reflection.FieldInfo pi) : base(pi.Name, GetAttributes(pi)) {
				this.pi = pi;
			}

			private static Attribute[] GetAttributes(System.Reflection.FieldInfo pi) {
				object[] objects = pi.GetCustomAttributes(true);
				Attribute[] attrs = new Attribute[objects.Length];
				for (int i = 0; i < objects.Length; i++)
					attrs[i] = objects[i] as Attribute;
				return attrs;
			}

			public override bool IsReadOnly {
				get {
					return false;
				}
			}
        
			public override Type PropertyType {
				get {
					return pi.FieldType;
				}
			}
        
			public override Type ComponentType {
				get {
					return pi.DeclaringType;
				}
			}
        
			public override bool CanResetValue(object component) {
				if (!IsReadOnly) {
					value = pi.GetValue(component);
					return true;
				}
				return false;
			}

			public override object GetValue(object component) {
				return pi.GetValue(component);
			}
        
			public override void ResetValue(object component) {
				if (!IsReadOnly)
					pi.SetValue(component, value);
			}
        
			public override void SetValue(object component, object value) {
				// The component must be an Indicator, because a write raises its OnChanged with
				// Insert so the indicator recalculates.
				if (GetValue(component) != value) {
					pi.SetValue(component, value);
					(component as Indicator).OnChanged(DataChangedMode.Insert);
				}
			}
        
			public override bool ShouldSerializeValue(object component) {
				return true;
			}
		}

		public PropertyDescriptorCollection GetProperties(Attribute[] attributes) {
			List<PropertyDescriptor> pdlist = new List<PropertyDescriptor>();
			System.Reflection.PropertyInfo[] AllProperties = objectType.GetProperties(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public);
			// A ResultScale of None switches on the extra category filtering below.
			bool isCloseOnly = (instance.Attribute.ResultScale == AreaScale.None);
			// The loop runs backwards, so descriptors are collected in the reverse of reflection's
			// order.
			for (int i = AllProperties.Length - 1; i >= 0; i--) {
				System.Reflection.PropertyInfo pi = AllProperties[i];
				if (!isBrowsable(objectType, pi.Name))
					continue;
				object[] attrs = pi.GetCustomAttributes(typeof(CategoryAttribute), true);
				// Only the first Category attribute, including inherited ones, decides the
				// filtering.
				CategoryAttribute category = (attrs.Length > 0) ? (attrs[0] as CategoryAttribute) : null;
				if (isCloseOnly && category != null &&
					((category.Category == CategoryAttribute.Appearance.Category && pi.Name != "Color")
					 || (category.Category == ("General")) 
					 || (category.Category == ("Show Alerts")))) {
					continue;
				}
				// A Profile on the instance keeps every property that survives the checks above;
				// without a Profile the named data properties and the three categories are also
				// left out.
				if (instance.Profile != null || (pi.Name != "Input" && pi.Name != "TickByTickUpdate" && pi.Name != "Displacement"
					&& (category == null || category.Category != CategoryAttribute.Appearance.Category) 
					&& (category == null || (category.Category != ("General") && category.Category != ("Show Alerts")))))
					pdlist.Add(new PropDesc(pi));
			}
			return new PropertyDescriptorCollection(pdlist.ToArray());
		}

		public PropertyDescriptorCollection GetProperties() {
			return GetProperties(new Attribute[] {});
		}

		public object GetPropertyOwner(PropertyDescriptor pd) {
			throw new Exception("The method or operation is not implemented.");
		}
	}
}
