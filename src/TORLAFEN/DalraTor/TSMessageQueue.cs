/*
 * Holds parsed messages and folds incoming cancel, replace and fill reports into matching queued
 * entries instead of always appending them. Add routes by report type. The helpers take the first
 * match in list order, then remove, retype or flag entries and log through CaptureManager. The
 * Added, Removed and Changed events each pass the message as sender.
 */
using System;
using System.Collections.Generic;
using TORLAFEN.API;

namespace TORLAFEN.DalraTor
{
	public class TSMessageQueue : List<TSMessage>
	{
		public event EventHandler Added;
		public event EventHandler Removed;
		public event EventHandler Changed;

		public void Add(TSMessage msg)
		{
			// A report absorbed by a queued entry returns early. Anything else, including an
			// unmatched cancel, replace or fill, is appended and raises Added.
			switch (msg.ReportType)
			{
				case ReportType.Cancelled:
					if (CancelInQueue(msg)) return; break;
				case ReportType.Replaced:
					if (ReplaceInQueue(msg)) return; break;
				case ReportType.Filled:
					if (FillInQueue(msg)) return; break;
			}
			base.Add(msg);
			if (Added != null) Added(msg, EventArgs.Empty);
		}

		private void RaiseChanged(TSMessage msg)
		{
            if (Changed != null) Changed(msg, EventArgs.Empty);
        }
		/// <summary>
		///  convert related report in queue to market order or close it with a filled opposite order
		/// </summary>
		/// <returns>true if there is no point to send current message</returns>
		private bool FillInQueue(TSMessage msg)
		{
			TSMessage msgRelated = FindRelated(msg, true);

			if (msgRelated != null)
			{
				msgRelated.SendAsMarket = true;

				TSMessage msgOpposite = null;
				// Only an active entry is netted against another flagged active opposite order of
				// equal quantity, and then both are dropped.
				if (msgRelated.ReportType == ReportType.Active)
					msgOpposite = FindFilledOpposite(msgRelated);

				if (msgOpposite != null)
				{
					Remove(msgRelated);
					Remove(msgOpposite);
					CaptureManager.Instance.AddLog(new Log(msgRelated, null, string.Format("Order is closed by counter order ({0}, {1})", msgOpposite.TSOrder, msgOpposite.Signal), LogLevel.Info));
				}
				else
				{
					CaptureManager.Instance.AddLog(new Log(msgRelated, null, "Order converted to MKT inside queue", LogLevel.Info));
					RaiseChanged(msgRelated);
				}
				// Once a related entry exists, the fill itself is not queued.
				return true;
			}
			return false;
		}

		private bool ReplaceInQueue(TSMessage msg)
		{
			// This match is non-exact, on side, signal and position, so the order text may differ.
			TSMessage msgRelated = FindRelated(msg, false);
			if (msgRelated != null)
			{
				Remove(msgRelated);
				// The replacement takes the superseded entry's type, e.g. a queued Active stays
				// Active. Returning false makes Add append it.
				msg.ReportType = msgRelated.ReportType;
				CaptureManager.Instance.AddLog(new Log(msgRelated, null, "Order replaced inside queue", LogLevel.Info));
			}
			return false;

		}
		/// <summary>
		///  remove related active report from queue
		/// </summary>
		/// <returns>true if there is no point to send current message, false otherwise</returns>

		private bool CancelInQueue(TSMessage msg)
		{
            TSMessage msgRelated = FindRelated(msg, true);
            if (msgRelated != null)
            {
                Remove(msgRelated);
                CaptureManager.Instance.AddLog(new Log(msgRelated, null, "Order cancelled inside queue", LogLevel.Info));
                // The cancel is swallowed only if it removed an active entry; otherwise it is
                // queued too.
                return msgRelated.ReportType == ReportType.Active;
            }

			return false;
		}

		private TSMessage FindRelated(TSMessage msg, bool exact)
		{
			foreach (TSMessage xmsg in this)
				if (xmsg.IsSameOrder(msg, exact))
					return xmsg;
			return null;
		}

        private TSMessage FindFilledOpposite(TSMessage msg)
        {
			foreach (TSMessage xmsg in this)
				if (xmsg.SendAsMarket && xmsg.ReportType == ReportType.Active && xmsg.IsOppositeOrder(msg))
					return xmsg;
			return null;
        }

		/// <summary>
		/// Hides List.Remove, so calls through a List&lt;TSMessage&gt; reference raise no Removed
		/// event.
		/// </summary>
		public new void Remove(TSMessage msg)
		{
			if (base.Remove(msg) && Removed != null) Removed(msg, EventArgs.Empty);
		}

		public new void Clear()
		{
			// Removes from the end so indexes stay valid while each entry raises Removed.
			for (int i = Count - 1; i >= 0; i--)
				Remove(this[i]);
		}

		public bool Empty { get { return Count == 0; } }
	}
}
