namespace TORLAFEN.API
{
	/// <summary>The commission the user pays on a product, electronic or pit.</summary>
	public class Commission
	{
		internal Commission(Data.CommissionRecord item)
		{
			Type = item.Type;
			Commissions = item.Commissions;
			Currency = TORLAFENClient.Global.Currencies[item.CurrencyID];
		}

		public Data.CommissionType Type { get; }
		public double Commissions { get; }
		public Currency Currency { get; }
	}
}
