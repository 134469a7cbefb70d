/*
 * List view parts for NamedOrderMapping, with one column per buy or sell limit, stop or market
 * order showing what each mapping turns it into.
 */
using System;
using TORLAFEN.UI.View;
using TORLAFEN.UI.Controls;
using TORLAFEN.Data;
using TORLAFEN.API.UI;
using TORLAFEN.API.UI.Controls;

namespace TORLAFEN.DalraTor.UI
{
	public class OrderMappingsExtListView : ExtListView<NamedOrderMapping, NamedOrderMappingExtList, NamedOrderMappingExtView>
	{
		public OrderMappingsExtListView() : base() {}
	}
	
	public class NamedOrderMappingExtList : ExtList<NamedOrderMapping>
	{
		public NamedOrderMappingExtList() : base() {}
	}

	public class NamedOrderMappingExtView : ExtView<NamedOrderMapping>
	{
		class MapColumn : Column<string>
		{
			/// <summary>
			/// The header reads like "Buy Stop". The cell stays empty when FindMap returns the
			/// original atom, and otherwise shows the target, such as "Sell Limit".
			/// </summary>
			public MapColumn(OrderSide Side, OrderType Type) : base(Side.ToString() + ' ' + Type.ToString(), delegate(NamedOrderMapping mapping) { NamedOrderMapping.Atom origMap = new NamedOrderMapping.Atom(Side, Type); NamedOrderMapping.Atom newMap = mapping.FindMap(origMap); return origMap.Equals(newMap) ? string.Empty : newMap.ToString(); } ){}
		}

		public NamedOrderMappingExtView() : base
		(
			ThisColumn,
			new Column<string>("Name"),
			new MapColumn(OrderSide.Buy, OrderType.Limit),
			new MapColumn(OrderSide.Buy, OrderType.Stop),
			new MapColumn(OrderSide.Buy, OrderType.Market),
			new MapColumn(OrderSide.Sell, OrderType.Limit),
			new MapColumn(OrderSide.Sell, OrderType.Stop),
			new MapColumn(OrderSide.Sell, OrderType.Market)
		) {}
	}
}
