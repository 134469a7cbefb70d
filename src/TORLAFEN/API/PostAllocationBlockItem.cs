namespace TORLAFEN.API
{
	/// <summary>The lots of a post-allocated fill given to one account (or external account) at a price.</summary>
	public class PostAllocationBlockItem
	{
		internal PostAllocationBlockItem(Account account, ExternalAccount externalAccount, int lots, double allocationPrice)
		{
			Account = account;
			ExternalAccount = externalAccount;
			Lots = lots;
			AllocationPrice = allocationPrice;
		}

		public Account Account { get; }
		public ExternalAccount ExternalAccount { get; }
		public int Lots { get; }
		public double AllocationPrice { get; }
	}
}
