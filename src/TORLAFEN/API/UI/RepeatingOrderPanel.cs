using System;
using System.Windows.Forms;
using TORLAFEN.API.UI.Controls.OrderTicket;
using TORLAFEN.Data;
using TORLAFEN.UI;
using TORLAFEN.UI.Layout;

namespace TORLAFEN.API.UI
{
	/// <summary>
	/// A repeating order: a limit order with a target order on the other side, Factor ticks away
	/// (sent together, the target once the limit fills). While Repeat is on, the pair goes out again
	/// each time the target fills; Stop cancels the pair's working orders.
	/// </summary>
	[BusinessPanel("Repeating Order", TabHeader = "Repeating", SuperCategory = "Repeating Orders", MultipleMode = MultipleMode.Multiple, Order = 40)]
	public class RepeatingOrderPanel : BasePanel
	{
		private readonly RepeatingOrderTicket ticket;
		private readonly CheckBox cbRepeat;
		private readonly Button btnStart;
		private readonly Button btnStop;
		private readonly Label lblStatus;
		private NewOrderDraft _mainDraft;
		private NewOrderDraft _targetDraft;
		private Order[] _orders;
		private int _cycles;

		public RepeatingOrderPanel()
		{
			ticket = new RepeatingOrderTicket { Dock = DockStyle.Fill };
			cbRepeat = new CheckBox { Text = Resources.Localize("Repeat"), Checked = true, Dock = DockStyle.Left, AutoSize = true };
			btnStart = new Button { Text = Resources.Localize("Start"), Dock = DockStyle.Right, Width = 75 };
			btnStop = new Button { Text = Resources.Localize("Stop"), Dock = DockStyle.Right, Width = 75, Enabled = false };
			lblStatus = new Label { Dock = DockStyle.Fill, TextAlign = System.Drawing.ContentAlignment.MiddleLeft };
			var pnlButtons = new Panel { Dock = DockStyle.Bottom, Height = 28, Padding = new Padding(2) };
			pnlButtons.Controls.Add(lblStatus);
			pnlButtons.Controls.Add(cbRepeat);
			pnlButtons.Controls.Add(btnStart);
			pnlButtons.Controls.Add(btnStop);
			Controls.Add(ticket);
			Controls.Add(pnlButtons);
			// Down to the limit and target boxes, above the buttons.
			MinimumSize = new System.Drawing.Size(300, 280);
			btnStart.Click += (s, e) => Start();
			btnStop.Click += (s, e) => Stop();
			if (TORLAFENClient.Global != null)
				TORLAFENClient.Global.OnOrderFilled += Global_OnOrderFilled;
		}

		/// <summary>
		/// The ticket is locked on LMT once its type list is loaded (at the creation of its
		/// controls), so the lock is not lost with that first load.
		/// </summary>
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			ticket.SwitchToLimitView();
		}

		public bool Repeat
		{
			get { return cbRepeat.Checked; }
			set { cbRepeat.Checked = value; }
		}

		public bool Running
		{
			get { return _orders != null; }
		}

		/// <summary>
		/// Sends the ticket's limit order with its target; an incomplete order or a target of no
		/// ticks is refused with a message.
		/// </summary>
		public bool Start()
		{
			var draft = ticket.GetDraft() as NewOrderDraft;
			if (draft == null)
				return false;
			Hub.Instance.SetAccount(draft);
			OrderParts invalidParts = draft.GetInvalidParts();
			if (invalidParts != OrderParts.None || ticket.Factor <= 0)
			{
				MessageDialog.AlertLocalized(FindForm(), invalidParts != OrderParts.None ? "The order is not complete: {0}" : "Set a target price away from the limit price{0}",
					invalidParts != OrderParts.None ? (object)invalidParts : string.Empty);
				return false;
			}
			_mainDraft = TORLAFENClient.Global.CreateDraft((string)draft);
			_mainDraft.Account = draft.Account;
			_mainDraft.AllocationBlock = draft.AllocationBlock;
			_targetDraft = TORLAFENClient.Global.CreateDraft((string)draft);
			_targetDraft.Account = draft.Account;
			_targetDraft.AllocationBlock = draft.AllocationBlock;
			_targetDraft.Side = draft.Side == OrderSide.Buy ? OrderSide.Sell : OrderSide.Buy;
			_targetDraft.Price = draft.Side == OrderSide.Buy ? draft.Price + ticket.Factor * ticket.TickSize : draft.Price - ticket.Factor * ticket.TickSize;
			_cycles = 0;
			return SendPair();
		}

		private bool SendPair()
		{
			_orders = Hub.Instance.SendLinkedOrders(_mainDraft, _targetDraft);
			if (_orders == null || _orders.Length < 2 || _orders[0] == null)
			{
				_orders = null;
				UpdateStatus();
				return false;
			}
			_cycles++;
			UpdateStatus();
			return true;
		}

		/// <summary>
		/// Cancels the pair and sends no more: the limit order while it works (the server cancels
		/// the target it holds with it), else the target.
		/// </summary>
		public void Stop()
		{
			if (_orders != null)
			{
				Order order = !_orders[0].IsFinalState ? _orders[0] : _orders[1];
				if (order != null && !order.IsFinalState)
					TORLAFENClient.Global.CancelOrder(order);
			}
			_orders = null;
			UpdateStatus();
		}

		private void Global_OnOrderFilled(Order order, Fill fill)
		{
			Order[] orders = _orders;
			if (orders == null || orders.Length < 2 || orders[1] != order || !order.IsFilled)
				return;
			if (IsHandleCreated && InvokeRequired)
				BeginInvoke(new MethodInvoker(TargetFilled));
			else
				TargetFilled();
		}

		private void TargetFilled()
		{
			if (Repeat)
				SendPair();
			else
			{
				_orders = null;
				UpdateStatus();
			}
		}

		private void UpdateStatus()
		{
			btnStart.Enabled = !Running;
			btnStop.Enabled = Running;
			ticket.Enabled = !Running;
			lblStatus.Text = Running ? Resources.Localize("Cycle {0} working", _cycles) : string.Empty;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && TORLAFENClient.Global != null)
				TORLAFENClient.Global.OnOrderFilled -= Global_OnOrderFilled;
			base.Dispose(disposing);
		}
	}
}
