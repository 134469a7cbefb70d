using System;

namespace TORLAFEN.API
{
	/// <summary>The parts of an order draft that are missing or wrong (OrderDraft.GetInvalidParts).</summary>
	[Flags]
	public enum OrderParts
	{
		None		= 0,
		Account		= 0x01,
		Contract	= 0x02,
		Side		= 0x04,
		Quantity	= 0x08,
		Price		= 0x10,
		Price2		= 0x20,
		ExtData		= 0x40,
	}
}
