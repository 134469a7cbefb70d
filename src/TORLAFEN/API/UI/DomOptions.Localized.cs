using System;

namespace TORLAFEN.API.UI {
	/// <summary>
	/// Used to indicate common DOM option
	/// </summary>
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false, Inherited = false)]
	public class CommonOption : Attribute { }
}
