using System;
using System.Collections.Generic;

namespace TORLAFEN.API
{
	public class CustomCompoundLegList : List<CustomCompoundLeg>
	{
		/// <summary>
		/// This is true if any leg matches the predicate, and false for an empty list.
		/// </summary>
		public bool Contains(Predicate<CustomCompoundLeg> match)
		{
			return Exists(match);
		}
	}
}
