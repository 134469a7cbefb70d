using TORLAFEN.API.Bases;

namespace TORLAFEN.API
{
	public class Exchange : NamedObject
	{
		internal Exchange(Data.Exchange item)
		{
			ID = item.ID;
			Name = item.Name;
		}
	}
}
