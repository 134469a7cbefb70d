using System;
using System.Collections.Generic;

namespace TORLAFEN.API
{
	/// <summary>The risk limits the server set for the user's accounts and contracts.</summary>
	public class RiskLimitDataList : List<RiskLimitData>
	{
		public bool Contains(Predicate<RiskLimitData> match)
		{
			return Exists(match);
		}
	}
}
