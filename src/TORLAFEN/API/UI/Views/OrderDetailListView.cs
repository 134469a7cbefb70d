using System;
using System.Collections.Generic;
using TORLAFEN.UI.View;

namespace TORLAFEN.API.UI.Views
{
	/// <summary>One line of an order's history: a command sent for it, or a fill it got.</summary>
	public class OrderDetail
	{
		public Command Command { get; private set; }
		public Fill Fill { get; private set; }

		public OrderDetail(Command command) { Command = command; }
		public OrderDetail(Fill fill) { Fill = fill; }

		/// <summary>
		/// Exactly one of Command and Fill is set, depending on which constructor was used. Every
		/// getter here branches on Command being null.
		/// </summary>
		public DateTime Timestamp { get { return Command != null ? Command.Timestamp : Fill.Timestamp; } }

		public string Kind { get { return Command != null ? Command.TypeState : "Fill" + (Fill.Active ? string.Empty : " (cancelled)"); } }

		public string Details
		{
			get
			{
				if (Command != null)
					return Command.Version != null ? Command.Version.ToString() : string.Empty;
				// For example "5 @ 101.25". The contract's price format is used when the fill has
				// a contract, otherwise plain Price.ToString().
				return string.Format("{0} @ {1}", Fill.Quantity, Fill.Contract != null ? Fill.Contract.PriceToString(Fill.Price) : Fill.Price.ToString());
			}
		}

		public string Comments { get { return Command != null ? Command.ResultComments : Fill.Comments; } }
	}

	/// <summary>The commands and fills of one order, in time order.</summary>
	public class OrderDetailList : ExtList<OrderDetail>
	{
		public void Load(Order order)
		{
			var details = new List<OrderDetail>();
			if (order != null)
			{
				foreach (Command command in order.Commands)
					details.Add(new OrderDetail(command));
				foreach (Fill fill in order.Fills)
					details.Add(new OrderDetail(fill));
			}
			// Commands and fills are merged and then ordered by timestamp. List.Sort is not
			// stable, so entries with equal times may come in either order. A null order loads an
			// empty list.
			details.Sort((x, y) => x.Timestamp.CompareTo(y.Timestamp));
			Load(details);
		}
	}

	public class OrderDetailView : ExtView<OrderDetail>
	{
		public OrderDetailView()
		{
			AddColumns(
				new Column<string>("Time", d => d.Timestamp.ToLocalTime().ToString("T")),
				new Column<string>("Type", d => d.Kind),
				new Column<string>("Details", d => d.Details),
				new Column<string>("Comments", d => d.Comments));
		}
	}

	public class OrderDetailListView : ExtListView<OrderDetail, OrderDetailList, OrderDetailView>
	{
	}
}
