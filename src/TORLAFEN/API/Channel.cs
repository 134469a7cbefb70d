using TORLAFEN.API.Bases;

namespace TORLAFEN.API
{
	/// <summary>A news channel the user may read or write.</summary>
	public class Channel : NamedObject
	{
		internal Channel(Data.Channel item)
		{
			ID = item.ID;
			Name = item.Name;
		}
	}
}
