/*
 * Collects option contracts into chain rows keyed first by a group column value and then by an
 * item column value, so a call and a put sharing both keys land in one ChainItem. Values walks
 * both sorted lists, yielding rows ordered by group key and then by item key. ItemColumn exposes
 * the item column over those rows.
 */
using System.Collections.Generic;
using TORLAFEN.UI.View;
using System.Linq;

namespace TORLAFEN.API.UI.Controls.OptionsChain
{
	public class OptionChainBuilder<T, TGroup> : IOptionChainBuilder
	{
		private readonly Column<Contract, TGroup> _groupCol;
		private readonly Column<Contract, T> _itemCol;
		private readonly string _label;
		private readonly SortedList<TGroup, SortedList<T, ChainItem>> _optionsMap = new SortedList<TGroup, SortedList<T, ChainItem>>();

		public OptionChainBuilder(Column<Contract, TGroup> groupCol, Column<Contract, T> itemCol, string label)
		{
			_groupCol = groupCol;
			_itemCol = itemCol;
			_label = label;
		}

		public override string ToString()
		{
			return _label;
		}

		public void AddItem(Contract optionContract)
		{
			SortedList<T, ChainItem> col;
			if (!_optionsMap.TryGetValue(_groupCol[optionContract], out col))
			{
				col = new SortedList<T, ChainItem>();
				_optionsMap.Add(_groupCol[optionContract], col);
			}
			ChainItem item;
			if (!col.TryGetValue(_itemCol[optionContract], out item))
			{
				// GroupName is taken from the first contract that creates the row.
				item = new ChainItem() { GroupName = _groupCol.GetString(optionContract) };
				col.Add(_itemCol[optionContract], item);
			}
			// A second contract for the same side and keys replaces the earlier one.
			if (optionContract.Put)
				item.PutContract = optionContract;
			else
				item.CallContract = optionContract;
		}

		public void Clear()
		{
			_optionsMap.Clear();
		}

		public IEnumerable<ChainItem> Values
		{
			get { return _optionsMap.Values.SelectMany(x => x.Values); }
		}

		public IColumn<ChainItem> ItemColumn
		{
			get
			{
				return new Column<ChainItem, T>(_itemCol.Title, _itemCol.Style,
					new BRIRETO.Filtering.Fields.DelegateField<ChainItem, T>(Get));
			}
		}

		private T Get(ChainItem ci)
		{
			// Reads the call when present, else the put.
			return ci.CallContract == null ? _itemCol[ci.PutContract] : _itemCol[ci.CallContract];
		}
		
	}

}
