/*
 * Turns the lines of a TradeStation notification email into a message record. The first line picks
 * the report type and a provisional symbol. Later "Key: value" lines fill workspace, signal,
 * interval, order, source, info and time. For order reports, the order text is split into side,
 * quantity, symbol and the part after "@", and malformed text raises TSEmailException. Each
 * message gets a sequential ID for sorting, and helpers let the queue match messages on the same
 * position or order.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using TORLAFEN.API;
using TORLAFEN.Chart;

namespace TORLAFEN.DalraTor
{
	public class TSMessage : IComparable<TSMessage >
	{
		const string TS_StrategyActiveOrder = "TradeStation - Strategy Active Order for";
		const string TS_TestMessage = "TradeStation - Test Message";
		const string TS_TestMessage2 = "This is a test message sent from TradeStation";
		const string TS_StrategyFilledOrder = "TradeStation - Strategy Filled Order for";
		const string TS_StrategyCancelledOrder = "TradeStation - Strategy Canceled Order for";
		const string TS_StrategyReplacedOrder = "TradeStation - Strategy Replaced Order for";

		const string TS_TradeStation = "TradeStation : ";
		const string TS_Alert = " Alert ";

		static int ID_counter = 0;

		/// <summary>
		/// The counter increments once per constructed message, Empty included, so IDs follow
		/// construction order.
		/// </summary>
		public readonly int ID = ID_counter++;

		public ReportType ReportType = ReportType.None;// active, filled, cancelled, replaced, alert or test
		public readonly string Symbol = string.Empty;
		public readonly string Workspace = string.Empty;
		public readonly string Signal = string.Empty;
		public readonly string Interval = string.Empty;
		public readonly string TSOrder = string.Empty;
		public readonly string Source = string.Empty;
		public readonly string Info = string.Empty;
		public readonly string[] OrderFields = new string[0];
		public readonly DateTime Timespan = DateTime.Now;
		/// <summary>
		/// Keeps the construction time when OCCURRED is missing or cannot be parsed.
		/// </summary>
		public readonly DateTime Occured = DateTime.Now;

		public readonly TSSide Side;
		public readonly int Qty;

        private TSMessage()// empty message
        {
        }

		private TSMessage(string[] Text)
		{
			string firstLine = Text[0];
			SortedList<string, string> keyValues = new SortedList<string, string>();
			foreach (string subj in Text)
			{
				// Splits only at the first colon, so time values keep theirs. Keys are upper-cased
				// and a later duplicate overwrites an earlier one. A line with no colon or an
				// empty side is ignored.
				string[] x = subj.Trim().Split(new char[] { ':' }, 2, StringSplitOptions.RemoveEmptyEntries);
				if (x.Length == 2)
				{
					string key = x[0].ToUpper();
					keyValues[key] = x[1].Trim();
				}
			}

			if (keyValues.ContainsKey("ORDER")) TSOrder = keyValues["ORDER"];
			if (keyValues.ContainsKey("SIGNAL")) Signal = keyValues["SIGNAL"];
			if (keyValues.ContainsKey("WORKSPACE")) Workspace = keyValues["WORKSPACE"];
			if (keyValues.ContainsKey("INTERVAL")) Interval = keyValues["INTERVAL"];
			if (keyValues.ContainsKey("SOURCE")) Source = keyValues["SOURCE"];
			if (keyValues.ContainsKey("INFO")) Info = keyValues["INFO"];
			if (keyValues.ContainsKey("OCCURRED"))
			{
				try
				{
					Occured = DateTime.Parse(keyValues["OCCURRED"]);
				}
				catch
				{
				}
			}

			// The last word of the first line is the provisional symbol, e.g. "...Filled Order for
			// MSFT" gives MSFT. For order reports it is later replaced by the symbol from the
			// order text.
			int i = firstLine.LastIndexOf(' ');
			if (i > -1)
				Symbol = firstLine.Substring(i + 1);


			// Test and alert messages return here with no order fields, and a test also clears the
			// symbol.
			if (firstLine.StartsWith(TS_TestMessage) || firstLine.StartsWith(TS_TestMessage2))
			{
				ReportType = ReportType.Test;
                Symbol = string.Empty; return;// test should be parsed to an empty order
			}
			else if (firstLine.StartsWith(TS_StrategyActiveOrder))
				ReportType = ReportType.Active;
			else if (firstLine.StartsWith(TS_StrategyFilledOrder))
				ReportType = ReportType.Filled;
			else if (firstLine.StartsWith(TS_StrategyCancelledOrder))
				ReportType = ReportType.Cancelled;
			else if (firstLine.StartsWith(TS_StrategyReplacedOrder))
				ReportType = ReportType.Replaced;
			else if (firstLine.StartsWith(TS_TradeStation) && firstLine.Contains(TS_Alert))
			{
				ReportType = ReportType.Alert; return;
			}

			// A first line matching no prefix leaves ReportType as None and still goes through
			// order parsing.
			OrderFields = TSOrder.ToUpper().Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);

			if (OrderFields.Length < 4)
				throw new TSEmailException("Incorrect format of order description");

			string tso = TSOrder.ToLower();

			// These are tested before plain "buy" and "sell", which they also start with. "BUY TO
			// COVER 100 ABC @ MARKET" has seven fields. Copying from index 3 to 1 and dropping two
			// entries leaves BUY 100 ABC @ MARKET, so field 1 is the quantity.
			if (tso.StartsWith("buy to cover"))
			{
				Side = TSSide.BuyToCover;
				Array.ConstrainedCopy(OrderFields, 3, OrderFields, 1, OrderFields.Length - 3);
				Array.Resize(ref OrderFields, OrderFields.Length - 2);
			}
			else if (tso.StartsWith("sell short"))
			{
				Side = TSSide.SellShort;
				Array.ConstrainedCopy(OrderFields, 2, OrderFields, 1, OrderFields.Length - 2);
				Array.Resize(ref OrderFields, OrderFields.Length - 1);
			}
			else if (tso.StartsWith("buy"))
				Side = TSSide.Buy;
			else if (tso.StartsWith("sell"))
				Side = TSSide.Sell;
			else
				throw new TSEmailException("Unknown order side");

            string str_qty = OrderFields[1];
            // Removes non-breaking spaces (U+00A0), so 1, U+00A0, 000 parses as 1000.
            str_qty = str_qty.Replace(char.ConvertFromUtf32(160), "");
            if (!int.TryParse(str_qty, out this.Qty))
				throw new TSEmailException("Incorrect Quantity: " + OrderFields[1]);

			Symbol = string.Empty;
			int j = -1;
			// j ends as the number of symbol words beyond the first.
			for (i = 2; i < OrderFields.Length && OrderFields[i] != "@"; i++)
			{
				if (!string.IsNullOrEmpty(Symbol))
					Symbol += " ";
				Symbol += OrderFields[i];
				j++;
			}
			
			// For BUY 100 ABC XYZ @ MARKET, j is 1. The tail shifts left one place to BUY 100 ABC
			// @ MARKET, and field 2 becomes "ABC XYZ".
			if (j > 0)
			{
				Array.ConstrainedCopy(OrderFields, 3 + j, OrderFields, 3, OrderFields.Length - j - 3);
				Array.Resize(ref OrderFields, OrderFields.Length - j);
				OrderFields[2] = Symbol;
			}

			if (OrderFields[3] != "@") 
				throw new TSEmailException("Incorrect @ separator: " +  OrderFields[3]);
		}

		public static TSMessage Parse(string[] Text)
		{
            return new TSMessage(Text);
		}

        public static TSMessage Empty = new TSMessage();

		public bool IsSamePosition(TSMessage msg)
		{
			return this.Workspace == msg.Workspace && this.Interval == msg.Interval && Symbol == msg.Symbol;
		}

		public bool IsSameOrder(TSMessage msg, bool exact)
		{
			// With exact, the whole order text must match; otherwise only the side does. Signal,
			// workspace, interval and symbol must match in both cases.
			return (exact && (TSOrder == msg.TSOrder) || (!exact && (Side == msg.Side))) && Signal == msg.Signal && IsSamePosition(msg);
		}

		internal bool IsOppositeOrder(TSMessage msg)
		{
			// One side buys (Buy or BuyToCover) and the other sells, with equal quantity on the
			// same position.
			return IsBuy != msg.IsBuy && (Qty == msg.Qty) && IsSamePosition(msg);
		}

		public bool SendAsMarket;

		public bool IsBuy { get { return Side == TSSide.Buy || Side == TSSide.BuyToCover; } }

		#region IComparable<TSMessage> Members

		public int CompareTo(TSMessage other)
		{
			return this.ID.CompareTo(other.ID);
		}

		#endregion

		public Timeframe Timeframe
		{
			get
			{
				// "5 min." gives 5 minutes, read from the text before the first space. "Daily"
				// gives one day, and anything else gives a default Timeframe.
				if (Interval.EndsWith("min."))
					return new Timeframe(BarUnit.Minutes, int.Parse(Interval.Substring(0, Interval.IndexOf(' '))));
				else if (Interval.EndsWith("Daily"))
					return new Timeframe(BarUnit.Days, 1);
				else
					return new Timeframe();
			}
		}


	}
}
