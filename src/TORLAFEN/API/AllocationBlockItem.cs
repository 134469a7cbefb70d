namespace TORLAFEN.API
{
	/// <summary>One account of an allocation block and its lots (its weight in the block).</summary>
	public class AllocationBlockItem
	{
		internal AllocationBlockItem(int accountID, Account account, int lots)
		{
			ID = accountID;
			Account = account;
			Lots = lots;
		}

		/// <summary>The account's ID; the account itself is null when the session doesn't know it.</summary>
		public int ID { get; }
		public Account Account { get; }
		public int Lots { get; set; }
		/// <summary>The item's place in the block, from 1.</summary>
		public int Index { get; internal set; }
		public string Name => Account != null ? Account.Name : ID.ToString();
		public bool Valid => Account != null && Lots > 0;

		public override string ToString()
		{
			return Name + "=" + Lots;
		}
	}
}
