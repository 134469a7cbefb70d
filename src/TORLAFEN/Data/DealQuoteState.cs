/*
 * Three quote states; Valid is another name for OK, value zero.
 */
using System.ComponentModel;

namespace TORLAFEN.Data {
	[EditorBrowsable(EditorBrowsableState.Never)]
	public enum DealQuoteState {
		OK,
		Stale,
		Invalid,
		Valid = OK
	}
}
