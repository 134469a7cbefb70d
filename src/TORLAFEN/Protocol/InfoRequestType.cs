/*
 * Info request kinds; QuoteDetails is the zero default value.
 */
using System.ComponentModel;

namespace TORLAFEN.Protocol {
	[EditorBrowsable(EditorBrowsableState.Never)]
	public enum InfoRequestType {
		QuoteDetails,
		IndexComponents,
		ProductCalendar,
	}
}
