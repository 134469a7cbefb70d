using System;

namespace TORLAFEN.UI
{
	/// <summary>
	/// Marks a type whose text is already localized (Resources.Localize leaves it as it is), and
	/// a type converter whose output is.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, Inherited = true)]
	public class LocalizedAttribute : Attribute
	{
	}
}
