/*
 * Records one AutoX log entry: at creation it takes the next ID from a counter shared by all
 * entries, plus the local time. The second constructor copies the message's fields, and Write
 * renders the entry as one tab-separated line.
 */
using System;
using System.IO;
using TORLAFEN.API;

namespace TORLAFEN.DalraTor
{
	/// <summary>
	/// One line of the AutoX log: what was done with a captured message (and its order), shown in
	/// the log panel and written to the day's .ts.log file.
	/// </summary>
	public class Log
	{
		static int ID_counter = 0;

		/// <summary>
		/// Field initializers run before the constructor body, so the first entry gets ID 0 and the
		/// next gets 1.
		/// </summary>
		public readonly int ID = ID_counter++;
		/// <summary>
		/// Holds the local time of creation, not a duration.
		/// </summary>
		public readonly DateTime Timespan = DateTime.Now;
		public readonly ReportType ReportType;
		public readonly string Workspace;
		public readonly string Interval;
		public readonly string Signal;
		public readonly string TSOrder;
		public readonly string Symbol;
		public readonly Order Order;
		public readonly string Message;
		public readonly LogLevel Level;

		public Log(ReportType ReportType, string Workspace, string Interval, string Signal, string TSOrder, Order Order, string Message, LogLevel Level, string Symbol)
		{
			this.ReportType = ReportType;
			this.Workspace = Workspace;
			this.Interval = Interval;
			this.Signal = Signal;
			this.TSOrder = TSOrder;
			this.Order = Order;
			this.Message = Message;
			this.Level = Level;
			this.Symbol = Symbol;
		}

		public Log(TSMessage Message, Order Order, string Text, LogLevel Level)
			: this(Message.ReportType, Message.Workspace, Message.Interval, Message.Signal, Message.TSOrder, Order, Text, Level, Message.Symbol)
		{
		}

		public void Write(TextWriter writer)
		{
			// A null writer writes nothing.
			if (writer == null)
				return;
			// An entry without an order leaves its order column empty between two tabs.
			writer.WriteLine("{0:yyyy-MM-dd HH:mm:ss.fff}\t{1}\t{2}\t{3}\t{4}\t{5}\t{6}\t{7}\t{8}\t{9}",
				Timespan, Level, ReportType, Workspace, Interval, Signal, TSOrder,
				Order != null ? Order.ID.ToString() : string.Empty, Message, Symbol);
		}

		public override string ToString()
		{
			// Gives only the message text, without the other fields.
			return Message;
		}
	}
}
