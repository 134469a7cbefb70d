/*
 * Item change notifications are raised only for items found in the list; others are ignored.
 */
using TORLAFEN.UI.View;

namespace TORLAFEN.DDE.Tables
{
	public class BaseExtList<T> : TORLAFEN.UI.View.BaseExtList<T>
	{
        public override void Changed(T item)
        {
            int idx = IndexOf(item);
            if (idx > -1)
                RaiseItemChanged(idx, item);
        }
	}
}
