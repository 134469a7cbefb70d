/*
 * Only Submit (2) and Approve (3) exist; a default zero value matches no member.
 */
using System.ComponentModel;

namespace TORLAFEN.Protocol {
	[EditorBrowsable(EditorBrowsableState.Never)]
	public enum RiskDetailRequestType {
		Submit = 2,
		Approve = 3,
	}

}
