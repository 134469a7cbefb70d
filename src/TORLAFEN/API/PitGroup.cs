using TORLAFEN.API.Bases;

namespace TORLAFEN.API
{
	public class PitGroup : NamedObject
	{
		/// <summary>
		/// Only the ID and name are taken from the data item.
		/// </summary>
		internal PitGroup(Data.PitGroup item)
		{
			ID = item.ID;
			Name = item.Name;
		}
	}
}
