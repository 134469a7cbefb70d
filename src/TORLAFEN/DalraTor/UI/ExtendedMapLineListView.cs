/*
 * Editable grid for extended map lines. Load keeps a reference to the caller's list, and Store
 * later overwrites that same list with the grid's current rows, so Load must come first; before
 * Load, Store does nothing. Blank workspace, symbol and interval cells display as <Any> through
 * the shared formatter.
 */
using System;
using System.Collections.Generic;
using TORLAFEN.UI.View;

namespace TORLAFEN.DalraTor.UI
{
	public class ExtendedMapLineListView : EditableListView<ExtendedMapLine, ExtendedMapLineExtList>
	{
		public ExtendedMapLineListView() : base(new ExtendedMapLineExtView()) { }
	}

	public class ExtendedMapLineExtList : ExtList<ExtendedMapLine>
	{
		private List<ExtendedMapLine> extendedMap;

		public ExtendedMapLineExtList() { }

		public void Load(List<ExtendedMapLine> extendedMap)
		{
			this.extendedMap = extendedMap;
			base.Load(extendedMap);
		}

		internal void Store()
		{
			if (extendedMap != null)
			{
				extendedMap.Clear();
				extendedMap.AddRange(this);
				// List.Sort uses the lines' default comparer, so the stored order comes from
				// ExtendedMapLine's own comparison, not from the order in which rows were edited.
				extendedMap.Sort();
			}
		}
	}

	internal class AnyFormater : Formatter<string>
	{
		public override string Format(string item)
		{
			if (String.IsNullOrEmpty(item)) return "<Any>";
			return item;
		}
	}

	public class ExtendedMapLineExtView : ExtView<ExtendedMapLine>
	{
		static AnyFormater AnyFormater = new AnyFormater();
		public ExtendedMapLineExtView() : base(ThisColumn,
			new Column<string>("Workspace", AnyFormater, "WorkspaceName"),
			new Column<string>("Symbol", AnyFormater, "TSSymbol"),
			new Column<string>("Interval", AnyFormater),
			new Column<string>("Account"),
			new Column<string>("Symbol", "TORLAFENSymbol"),
			new Column<double>("Price Mult.", "PriceMultiplier"),
			new Column<int>("Qty Mult.", "QtyMultiplier")
		) { }
	}
}
