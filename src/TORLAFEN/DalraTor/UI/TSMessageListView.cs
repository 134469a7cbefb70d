/*
 * Live grid of captured messages. On construction the list loads the capture manager's message
 * queue and subscribes to its Added, Removed and Changed events. Each event passes the affected
 * message as the sender, and the handlers forward it to Add, Remove and Changed. Dispose
 * unsubscribes from the same three events before disposing the base, so the manager's queue no
 * longer references this list.
 */
using System;
using TORLAFEN.UI.View;

namespace TORLAFEN.DalraTor.UI
{
	public class TSMessageListView : ExtListView<TSMessage, TSMessageExtList>
	{
		public TSMessageListView() : base(new TSMessageExtView()) { }
	}

	public class TSMessageExtList : ExtList<TSMessage>
	{
		public TSMessageExtList()
		{
			Load(CaptureManager.Instance.MessageQueue);
			CaptureManager.Instance.MessageQueue.Added += new EventHandler(Message_Added);
			CaptureManager.Instance.MessageQueue.Removed += new EventHandler(Message_Removed);
			CaptureManager.Instance.MessageQueue.Changed += new EventHandler(Message_Changed);
		}

		public override void Dispose()
		{
			// Removing a newly created delegate works because delegates to the same method on the
			// same instance compare equal.
			CaptureManager.Instance.MessageQueue.Changed -= new EventHandler(Message_Changed);
			CaptureManager.Instance.MessageQueue.Added -= new EventHandler(Message_Added);
			CaptureManager.Instance.MessageQueue.Removed -= new EventHandler(Message_Removed);
			base.Dispose();
		}

		private void Message_Added(object sender, EventArgs e)
		{
			// The queue reports the message as the sender; a sender of any other type becomes null
			// here.
			Add(sender as TSMessage);
		}

		private void Message_Removed(object sender, EventArgs e)
		{
			Remove(sender as TSMessage);
		}

		private void Message_Changed(object sender, EventArgs e)
		{
			Changed(sender as TSMessage);
		}
	}

	public class TSMessageExtView : ExtView<TSMessage>
	{
		private class SendAsMKTColumn : Column<bool>
		{
			public SendAsMKTColumn() : base("Send As MKT", "SendAsMarket") { }
			public override string GetString(TSMessage item)
			{
				// Shows Y for messages sent as market and a blank otherwise, instead of the
				// default boolean text.
				return item.SendAsMarket ? "Y" : String.Empty;
			}
		}

		public TSMessageExtView()
		{
			AddColumns(
				new Column<DateTime>("Time", "Timespan"),
				new Column<ReportType>("Report", "ReportType"),
				new Column<string>("Workspace", "Workspace"),
				new Column<string>("Interval", "Interval"),
				new Column<string>("Signal", "Signal"),
				new Column<string>("Symbol", "Symbol"),
				new Column<string>("TS Order", "TSOrder"),
				new Column<TSSide>("Side", "Side"),
				new Column<int>("Qty", "Qty"),
				new SendAsMKTColumn());
		}
	}
}
