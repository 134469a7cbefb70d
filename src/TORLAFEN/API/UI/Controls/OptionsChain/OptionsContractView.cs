/*
 * Defines the quote columns for a single option contract. It takes existing columns by title and
 * adds four currency value columns. It then replaces the column set with an optional symbol
 * column, a fixed ordered list, and the Updated column retitled as Last Trade. AdjustVisibility
 * shows or hides columns by title, using one of two default hidden sets chosen by Greeks mode.
 */
using System;
using System.Collections.Generic;
using BRIRETO.Filtering.Fields;
using TORLAFEN.API.UI.Views;
using TORLAFEN.UI.View;
using PriceFields = TORLAFEN.Data.PriceFields;
namespace TORLAFEN.API.UI.Controls.OptionsChain
{
	public class OptionsContractView : BaseQuotesView
	{
		private const string UpdatedColumnNewName = "Last Trade";
		public OptionsContractView(bool isGreeks, bool showSymbolColumn)
		{
			// These are captured before Columns is cleared below, so they can be re-added.
			var symbol = this["Symbol"];
			var updated = (Column<Contract, DateTime>) this["Updated"];
			// Value columns are price times ContractSize, e.g. a last price of 2.5 on a 100-unit
			// contract shows 250. The condition leaves the cell conditional unless the price
			// carries that field flag, so a missing price does not show as zero; a row's empty side has no contract.
			var lastValue = new ContractCurrencyColumn("Last Value", c => (c.CurrentPrice?.LastPrice ?? 0)*c.ContractSize).CreateConditional(
				c => c?.CurrentPrice != null && (c.CurrentPrice.Fields & PriceFields.Last) == PriceFields.Last);
			var theoValue = new ContractCurrencyColumn("Theo Value", c => (c.CurrentPrice?.TheoreticalPrice ?? 0)*c.ContractSize).CreateConditional(
				c => c?.CurrentPrice != null && (c.CurrentPrice.Fields & PriceFields.TheoreticalPrice) == PriceFields.TheoreticalPrice);
			var askValue = new ContractCurrencyColumn("Ask Value", c => (c.CurrentPrice?.AskPrice ?? 0)*c.ContractSize).CreateConditional(
				c => c?.CurrentPrice != null && (c.CurrentPrice.Fields & PriceFields.AskPrice) == PriceFields.AskPrice);
			var bidValue= new ContractCurrencyColumn("Bid Value", c => (c.CurrentPrice?.BidPrice ?? 0)*c.ContractSize).CreateConditional(
				c => c?.CurrentPrice != null && (c.CurrentPrice.Fields & PriceFields.BidPrice) == PriceFields.BidPrice);
			// Array order is the display order after the symbol column.
			var otherCols = new IColumn<Contract>[]
			{
				this["Bid"],
				bidValue,
				this["Theo"],
				theoValue,
				this["Ask"],
				askValue,
				this["Last"],
				lastValue,
				this["MIV"],
				this["Delta"],
				this["Gamma"],
				this["Vega"],
				this["Theta"],
				this["Rho"],
				this["TotalVol"],
				this["Chg%"],
				this["Open Interest"],
				this["High"],
				this["Low"]
			};
			Columns.Clear();
			if (showSymbolColumn) Columns.Add(symbol);
			Columns.AddRange(otherCols);
			// The new column keeps Updated's style and field under the new title, and the hidden
			// sets list it by that title.
			Columns.Add(new Column<DateTime>(UpdatedColumnNewName, updated.Style, updated.GetField<DateTime>()));
		}

		/// <summary>
		/// Defaults to Greeks mode off with the symbol column shown.
		/// </summary>
		public OptionsContractView()
			: this(false, true) { }

		public static void AdjustVisibility(IEnumerable<ColumnState> states, bool isGreeks)
		{
			// A column is visible unless its title is in the set for the mode. For example, Delta
			// shows in Greeks mode and hides otherwise, while titles in neither set, such as Bid
			// or Symbol, always show.
			foreach (var state in states)
				state.Visible = isGreeks ? !HiddenByDefaultGreeks.Contains(state.Title) : !HiddenByDefaultNormal.Contains(state.Title);
		}

		private static readonly Set<string> HiddenByDefaultNormal = new Set<string>(new[] {
				"High",
				"Low",
				UpdatedColumnNewName,
				"Ask Value",
				"Bid Value",
				"Chg%",
				"Theo",
				"Theo Value",
				"MIV",
				"Delta",
				"Gamma",
				"Vega",
				"Theta",
				"Rho",
				"Chg%"});
		private static readonly Set<string> HiddenByDefaultGreeks = new Set<string>(new[] {
				"High",
				"Low",
				UpdatedColumnNewName,
				"Ask Value",
				"Bid Value",
				"Chg%",
				"Theo Value",
				"Open Interest",
				"TotalVol",
				"Last",
				"Last Value"});
	}
}
