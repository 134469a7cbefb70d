using TORLAFEN.API.Bases;

namespace TORLAFEN.API
{
	/// <summary>A trader and the accounts they trade.</summary>
	public class Trader : NamedObject
	{
		internal Trader(Data.Trader item, NamedObject category)
		{
			ID = item.ID;
			Name = item.Name;
			Category = category;
		}

		/// <summary>The user category the trader belongs to.</summary>
		public NamedObject Category { get; private set; }
	}
}
