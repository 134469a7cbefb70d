using System;
using System.Collections.Generic;
using TORLAFEN.Data;

namespace TORLAFEN.API.UI
{
	/// <summary>
	/// A named strategy order as the strategy ticket shows it: contract symbol, side, quantity,
	/// type, prices, flags and the start and end times.
	/// </summary>
	[XmlSerializable]
	public class CompoundOrderTemplate
	{
		public string Name;
		public string Contract;
		public OrderSide Side;
		public int Qty;
		public double Price;
		public double Price2;
		public double Delta;
		public OrderType Type;
		/// <summary>OrderFlags as int.</summary>
		public int Flags;
		public bool StartCancelMode;
		public bool EndCancelMode;
		public DateTime StartDatetime;
		public DateTime EndDatetime;

		public override string ToString()
		{
			return Name;
		}
	}
}
