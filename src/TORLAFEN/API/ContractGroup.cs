using TORLAFEN.API.Bases;

namespace TORLAFEN.API
{
	public class ContractGroup : NamedObject
	{
		/// <summary>
		/// Only the ID and name are kept from the data item.
		/// </summary>
		internal ContractGroup(Data.ContractGroup item)
		{
			ID = item.ID;
			Name = item.Name;
		}
	}
}
