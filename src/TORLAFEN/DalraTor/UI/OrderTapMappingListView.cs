/*
 * Editable grid pairing each signal name with a named order type mapping. The list view takes all
 * its setup from its generic arguments, and the view defines the Signal and Order Type Mapping
 * columns.
 */
using System;
using TORLAFEN.UI.View;

namespace TORLAFEN.DalraTor.UI
{
	public class OrderTapMappingListView : EditableListView<ExtendedMapLine.SignalOrderMapping, SignalOrderMappingExtList, SignalOrderMappingExtView>
	{
	}

	public class SignalOrderMappingExtList : ExtList<ExtendedMapLine.SignalOrderMapping>
	{
		/// <summary>The grid's columns in order, as the editors are assigned to them.</summary>
		public enum Column
		{
			Signal,
			NamedMapping
		}
	}

	public class SignalOrderMappingExtView : ExtView<ExtendedMapLine.SignalOrderMapping>
	{
		public SignalOrderMappingExtView() : base(ThisColumn,
			new Column<string>("Signal"),
			new Column<string>("Order Type Mapping", "NamedMapping")
		) { }
	}
}
