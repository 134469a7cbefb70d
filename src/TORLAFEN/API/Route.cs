/*
 * Copies a route's ID, name and contract kinds from its data record into an API object.
 */
using System.Collections.Generic;
using TORLAFEN.API.Bases;
using TORLAFEN.Data;

namespace TORLAFEN.API
{
	public class Route : NamedObject
	{
		internal Route(Data.Route item)
		{
			ID = item.ID;
			Name = item.Name;
			// Missing contract kinds become an empty list, so readers of ContractKinds never see
			// null.
			ContractKinds = item.ContractKinds ?? new List<ContractKind>();
		}

		public List<ContractKind> ContractKinds { get; private set; }
	}
}
