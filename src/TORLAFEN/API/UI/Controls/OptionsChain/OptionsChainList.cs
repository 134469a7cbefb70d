/*
 * A flat list of chain rows that also keeps each row in a per-group list keyed by GroupName. Sort
 * rebuilds the flat list from those group lists, placing a null row before each group as a
 * separator.
 */
using System.Collections.Generic;
using TORLAFEN.UI.View;
namespace TORLAFEN.API.UI.Controls.OptionsChain
{
	public class OptionsChainList : BaseExtList<ChainItem>
	{
		private readonly Dictionary<string, List<ChainItem>> _groups;

		public OptionsChainList()
			: this(ExtListEventsFactory<ChainItem>.DefaultFactory)
		{ }

		public OptionsChainList(ExtListEventsFactory<ChainItem> eventListFactory)
			: base(eventListFactory)
		{
			_groups = new Dictionary<string, List<ChainItem>>();
		}

		public void Changed(Contract item)
		{
			var i = 0;
			// The index counts null separator rows too, so it matches the row's position in the
			// list.
			foreach (var itm in this)
			{
				if(itm != null)
					if (itm.CallContract == item || itm.PutContract == item)
						RaiseItemChanged(i, itm);
				i++;
			}
		}

		public override void Add(ChainItem item)
		{
			// Null rows join no group but still enter the flat list.
			if (item != null)
			{
				var list = GetOrCreateGroup(item.GroupName);
				list.Add(item);
			}
			base.Add(item);
		}

		private List<ChainItem> GetOrCreateGroup(string groupName)
		{
			List<ChainItem> list;
			if (!_groups.TryGetValue(groupName, out list))
			{
				list = new List<ChainItem>();
				_groups.Add(groupName, list);
			}
			return list;
		}

		/// <summary>
		/// An item whose group exists is removed from the group list and from the base list.
		/// </summary>
		public override bool Remove(ChainItem item)
		{
			List<ChainItem> list;
			if (_groups.TryGetValue(item.GroupName, out list))
				list.Remove(item);
			return base.Remove(item);
		}

		public override void Clear()
		{
			_groups.Clear();
			base.Clear();
		}

		public override void Sort(IComparer<ChainItem> comparer)
		{
			// Only the flat list is cleared, because the group lists are the source it is rebuilt
			// from.
			base.Clear();
			foreach (var group in _groups)
			{
				group.Value.Sort(comparer);
				Add(null);
				AddRange(group.Value);
			}
			RaiseListChanged();
		}
	}
}
