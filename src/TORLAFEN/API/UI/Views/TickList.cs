/*
 * Sorts strings by tick key, bumping a taken key up by one until it is free.
 */
using System.Collections.Generic;

namespace TORLAFEN.API.UI.Views
{
    public class TickList : SortedList<long, string>
    {
        public void Add(long ticks, string str)
        {
            while (ContainsKey(ticks))
                ticks++;
            base.Add(ticks, str);
        }
    }
}
