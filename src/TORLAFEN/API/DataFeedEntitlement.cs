namespace TORLAFEN.API
{
	/// <summary>Market data of an exchange the user is entitled to.</summary>
	public class DataFeedEntitlement
	{
		internal DataFeedEntitlement(Data.DataFeedEntitlement item)
		{
			Item = item;
		}

		internal Data.DataFeedEntitlement Item { get; }

		public Exchange Exchange
		{
			get { return TORLAFENClient.Global.Exchanges[Item.ExchangeID]; }
		}
	}
}
