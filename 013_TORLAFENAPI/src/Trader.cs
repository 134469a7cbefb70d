using TORLAFEN.API.Bases;

namespace TORLAFEN.API
{
	/// <summary>A trader and the accounts they trade.</summary>
	public class Trader : NamedObject
	{
		internal Trader(Data.Trader item)
		{
			ID = item.ID;
			Name = item.Name;
		}
	}
}
