/*
 * Delegate type for handlers that take a list of traced orders.
 */
using System.Collections.Generic;

namespace TORLAFEN.API.UI.Chart
{
	internal delegate void HighlightDelegate(List<TracedOrder> Orders);
}
