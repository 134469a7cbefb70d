using TORLAFEN.API.Bases;

namespace TORLAFEN.API
{
	public class ClearingHouse : NamedObject
	{
		internal ClearingHouse(Data.ClearingHouse item)
		{
			ID = item.ID;
			Name = item.Name;
		}
	}
}
