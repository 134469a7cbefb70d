using System;

namespace TORLAFEN.API
{
	/// <summary>When a position was opened and, once flat, closed.</summary>
	public struct PositionTime
	{
		public static readonly PositionTime Empty = new PositionTime();

		public DateTime UtcTimeOpen;
		public DateTime UtcTimeClose;
	}
}
