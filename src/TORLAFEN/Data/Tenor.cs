/*
 * Tenors numbered implicitly from Unknown at zero; Undefined is an alias for Unknown.
 */
using System.ComponentModel;

namespace TORLAFEN.Data {
	[EditorBrowsable(EditorBrowsableState.Never)]
	public enum Tenor {
		Unknown,
		TN,
		ON,
		SN,
		SP,
		_1W,
		_2W,
		_3W,
		_1M,
		_2M,
		_3M,
		_4M,
		_5M,
		_6M,
		_7M,
		_8M,
		_9M,
		_10M,
		_15M,
		_18M,
		_21M,
		_1Y,
		_2Y,
		IMM1,
		IMM2,
		IMM3,
		IMM4,
		T2,
		T3,
		T4,
		T5,
		Undefined = Unknown,
		/// <summary>
		/// Day is T5 + 1, so 31, a distinct value; a member inserted before T5 shifts it and every
		/// later value.
		/// </summary>
		Day = T5 + 1
	}

}
