using System;
using System.ComponentModel;

namespace TORLAFEN.Data {
	/// <summary>
	/// Bit flags: one entitlement may grant TopOfBook and DOM together.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	[Flags]
	public enum DataFeedEntitlementSubscriptionType {
		None		= 0,
		TopOfBook	= 1,
		DOM			= 2,
	}
}
