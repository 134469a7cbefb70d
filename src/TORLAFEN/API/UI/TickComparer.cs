/*
 * Orders two ticks by their Timestamp alone, earliest first, and ignores price and volume.
 */
using System;
using System.Collections.Generic;
using TORLAFEN.Data;

namespace TORLAFEN.API.UI
{
	public class TickComparer : IComparer<Data.Tick>
	{
		#region IComparer<Tick> Members

		public int Compare(Data.Tick x, Data.Tick y)
		{
			return x.Timestamp.CompareTo(y.Timestamp);
		}

		#endregion
	}
}
