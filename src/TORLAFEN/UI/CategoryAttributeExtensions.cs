/*
 * Reads and orders CategoryAttribute values. The non-public "localized" instance field is looked
 * up once by reflection, and each read sets that field to true on the attribute, when the field
 * exists, before returning Category.
 */
using System;
using System.Reflection;
using System.ComponentModel;

namespace TORLAFEN.UI
{
	public class CategoryAttributeExtensions
	{
		private static readonly FieldInfo _LocalizedField;

		static CategoryAttributeExtensions()
		{
			_LocalizedField = typeof( CategoryAttribute ).GetField( "localized", BindingFlags.NonPublic | BindingFlags.Instance );
		}

		public static string GetCategory( CategoryAttribute attribute )
		{
			if ( _LocalizedField != null )
				_LocalizedField.SetValue( attribute, true );

			return attribute.Category;
		}

		public static int Compare( CategoryAttribute x, CategoryAttribute y )
		{
			// Equals also covers two null arguments, so two nulls compare equal and a null
			// attribute sorts before any non-null one.
			if ( Equals( x, y ) ) return 0;
			if ( x == null ) return -1;
			if ( y == null ) return 1;
			return string.Compare( GetCategory( x ), GetCategory( y ), StringComparison.CurrentCulture );
		}
	}
}
