using System;
using System.ComponentModel;

namespace TORLAFEN.UI
{
	/// <summary>
	/// Gives a type localized property names, descriptions and categories.
	/// </summary>
	public class LocalizedTypeDescriptionProvider : TypeDescriptionProvider
	{
		public LocalizedTypeDescriptionProvider(Type type)
			: base(TypeDescriptor.GetProvider(type))
		{
		}

		public override ICustomTypeDescriptor GetTypeDescriptor(Type objectType, object instance)
		{
			return new LocalizedTypeDescriptor(base.GetTypeDescriptor(objectType, instance));
		}
	}
}
