/*
 * Editable grid for symbol mappings with a Load-then-Store flow. Load remembers the caller's list,
 * and Store replaces that list's contents with the grid rows in sorted order. The Description
 * column is computed for each row from the global client's base contracts.
 */
using System;
using System.Collections.Generic;
using TORLAFEN.UI.View;
using TORLAFEN.API;

namespace TORLAFEN.DalraTor.UI
{
	public class SymbolMappingListView : EditableListView<SymbolMapping, SymbolMappingExtList>
	{
		public SymbolMappingListView() : base(new SymbolMappingExtView()) { }
	}

	public class SymbolMappingExtList : ExtList<SymbolMapping>
	{
		private List<SymbolMapping> symbolMapping;

		public SymbolMappingExtList() { }

		public void Load(List<SymbolMapping> symbolMapping)
		{
			this.symbolMapping = symbolMapping;
			base.Load(symbolMapping);
		}

		internal void Store()
		{
			if (symbolMapping != null)
			{
				symbolMapping.Clear();
				symbolMapping.AddRange(this);
				symbolMapping.Sort();
			}
		}
	}

	public class SymbolMappingExtView : ExtView<SymbolMapping>
	{
		public SymbolMappingExtView() : base(ThisColumn,
			new Column<string>("AutoX", "TS"),
			new Column<string>("TORLAFEN"),
			new Column<string>("Continuous"),
			new Column<double>("Multiplier"),
			new Column<string>("Description", sm =>
				{
					// The contract is looked up only when the global client exists and is fully
					// connected; otherwise the cell is left blank rather than showing Unknown.
					if (TORLAFENClient.Global != null && TORLAFENClient.Global.CompleteConnected)
					{
						TORLAFEN.API.BaseContract baseContract =
							TORLAFENClient.Global.BaseContracts[sm.TORLAFEN];
						return baseContract != null ? baseContract.Name : "Unknown";
					}
					else
					{
						return string.Empty;
					}
				})
		) { }
	}
}
