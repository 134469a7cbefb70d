namespace TORLAFEN.API
{
	/// <summary>
	/// A change of a working order (TORLAFENClient.CreateDraft(order)), starting from its current
	/// terms. DeltaTicks/DeltaTicks2, when set, move the price by that many ticks from the order's.
	/// </summary>
	public class ModifyOrderDraft : OrderDraft
	{
		internal ModifyOrderDraft(Order order)
		{
			Order = order;
			var version = order.Versions.Current;
			Account = order.Account;
			Contract = order.Contract;
			Side = order.Side;
			Type = version.Type;
			Quantity = version.Quantity;
			Price = version.Price;
			Price2 = version.Price2;
			Flags = version.Flags;
			Comments = version.Comments;
			Start = version.Start;
			End = version.End;
			ExecInst = version.ExecInst;
			TradingSession = version.TradingSession;
			ExtData = order.ExtData;
		}

		internal Order Order { get; }

		public int? DeltaTicks { get; set; }
		public int? DeltaTicks2 { get; set; }

		internal double SentPrice => DeltaTicks.HasValue ? Order.Price + DeltaTicks.Value * Contract.TickSize : Price;
		internal double SentPrice2 => DeltaTicks2.HasValue ? Order.Price2 + DeltaTicks2.Value * Contract.TickSize : Price2;
	}
}
