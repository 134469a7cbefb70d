/*
 * Order linkage kinds; Normal is the zero default, then OCO and OSO.
 */
using System.ComponentModel;

namespace TORLAFEN.Protocol {
	[EditorBrowsable(EditorBrowsableState.Never)]
	public enum ExtOrderType {
		Normal,
		OCO,
		OSO
	}

}
