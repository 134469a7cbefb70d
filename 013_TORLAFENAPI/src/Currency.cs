using TORLAFEN.API.Bases;

namespace TORLAFEN.API
{
	public class Currency : NamedObject
	{
		internal Currency(Data.Currency item)
		{
			ID = item.ID;
			Name = item.Name;
		}

		/// <summary>The rate to the base currency, from the server's currency rates.</summary>
		public double CurrentPrice { get; internal set; }
	}
}
