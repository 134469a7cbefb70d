/*
 * Change codes None through Reset, with explicit values zero to four.
 */
using System.ComponentModel;

namespace TORLAFEN.Protocol {
	[EditorBrowsable(EditorBrowsableState.Never)]
	public enum ChangeType {
		None = 0,
		Add = 1,
		Update = 2,
		Delete = 3,
		Reset = 4,
	}
}
