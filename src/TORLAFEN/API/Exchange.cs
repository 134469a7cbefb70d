using TORLAFEN.API.Bases;

namespace TORLAFEN.API
{
	public class Exchange : NamedObject
	{
		internal Exchange(Data.Exchange item)
		{
			ID = item.ID;
			Name = item.Name;
			PaidData = item.PaidData;
		}

		/// <summary>The exchange's market data is paid for, by entitlement.</summary>
		public bool PaidData { get; }
	}
}
