using System;
using Data = TORLAFEN.Data;

namespace TORLAFEN.API
{
	/// <summary>One version of an order's terms; the order's first one and one more for each modify.</summary>
	public class Version
	{
		/// <summary>The start and end a version has when no time is given: the bounds of a DateTimePicker,
		/// which the time pickers give back for "default".</summary>
		public static readonly DateTime MinimumStart = new DateTime(1753, 1, 1);
		public static readonly DateTime MaximumEnd = new DateTime(9998, 12, 31);

		internal Data.OrderVersion data;

		internal Version(Order order, Data.OrderVersion data)
		{
			Order = order;
			this.data = data;
		}

		public int ID => data.ID;
		public Order Order { get; }
		/// <summary>The command that made this version.</summary>
		public Command Command { get; internal set; }
		public Data.OrderType Type => data.Type;
		public int Quantity => data.Quantity;
		public double Price => data.Price;
		public double Price2 => data.Price2;
		public string Comments => data.Comments ?? string.Empty;
		public Data.OrderFlags Flags => data.Flags;
		public DateTime Start => data.Start;
		public DateTime End => data.End;
		public Data.ExecInst ExecInst => data.ExecInst;
		public Data.TradingSession TradingSession => data.TradingSession;
		public DateTime Timestamp => data.Timestamp;

		/// <summary>The type and the prices it takes, e.g. "Limit 101.25".</summary>
		public string GetTypePriceString()
		{
			string text = Enum<Data.OrderType>.GetName(Type);
			int count = OrderDraft.GetPriceCount(Type);
			if (count > 0)
				text += " " + Order.Contract.PriceToString(Price);
			if (count > 1)
				text += " " + Order.Contract.PriceToString(Price2);
			return text;
		}
	}
}
