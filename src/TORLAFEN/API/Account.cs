using TORLAFEN.API.Bases;
using TORLAFEN.Data;

namespace TORLAFEN.API
{
	/// <summary>A trading account the user may use.</summary>
	public partial class Account : NamedObject
	{
		internal Data.Account Item { get; private set; }

		internal Account(Data.Account item)
		{
			Item = item;
			ID = item.ID;
			// Name and Key both come from Spec, so keyed lists find the account by its spec.
			Name = item.Spec;
		}

		public string Spec { get { return Item.Spec; } }
		public AccountType Type { get { return Item.Type; } }
		public PostAllocationPermission PostAllocationPermission { get { return Item.PostAllocationPermission; } }
		public int RiskProviderId { get { return Item.RiskProviderID; } }
		/// <summary>
		/// Currency and clearing house are looked up in the global lists on every read by the
		/// stored IDs.
		/// </summary>
		public Currency BaseCurrency { get { return TORLAFENClient.Global.Currencies[Item.BaseCurrencyID]; } }
		public ClearingHouse CH { get { return TORLAFENClient.Global.ClearingHouses[Item.ClearingID]; } }
		/// <summary>The trader whose accounts list holds this one.</summary>
		public Trader Trader { get; internal set; }

		public override string Key
		{
			get { return Spec; }
		}
	}
}
