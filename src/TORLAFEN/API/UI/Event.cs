/*
 * Alert events are keyed by EventType, and each carries a counter, a source text and commands a
 * user can run against its subjects. Every event starts with an ActivateViewCommand. EventOrders
 * adds an order-details command and collects orders by ID, while user, error and client-alert
 * events only keep a cleared flag. Equality and hashing start from the event type placed in the
 * high byte, and subclasses mix in a user ID or message so that alerts of one type stay distinct.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TORLAFEN.API.UI.Alerts;
using TORLAFEN.UI;
using TORLAFEN.UI.Layout;
using TORLAFEN.UI.View;
using Order = TORLAFEN.API.Order;

namespace TORLAFEN.API.UI
{
	public abstract class Event : IComparable
	{
		readonly List<EventCommand> _commands = new List<EventCommand>();
		readonly EventType _eventType;
		DateTime _lastTime = DateTime.UtcNow;

		protected Event(EventType type)
		{
			_eventType = type;
			// The activate-view command is always first in the list; subclasses append theirs
			// after it.
			_commands.Add(new ActivateViewCommand(this));
		}

		public EventType EventType { get { return _eventType; } }
		public abstract string Source { get; }
		public abstract int Counter { get; }
		public virtual IEnumerable AllSubjects { get { return null; } }
		public abstract void Clear();

		public string Name { get { return EventType.ToString(); } }
		public string Title { get { return Singleton<CamelFormatter<EventType>>.Instance.Format(EventType); } }
		public virtual string AlertMessage { get { return Resources.Localize("Alert is signaled: {0}"); } }
		public abstract Type ViewType { get; }
		public virtual List<EventCommand> Commands { get { return _commands; } }
		public DateTime LastTime { get { return _lastTime; } set { _lastTime = value; } }

		/// <summary>
		/// Orders events by the difference of their hash codes, so events are ranked by type and
		/// then by the subclass's added parts.
		/// </summary>
		public int CompareTo(object obj) { return GetHashCode() - (obj as Event).GetHashCode(); }
		/// <summary>
		/// Requires the same runtime class and the same EventType; subclasses add their own fields
		/// on top.
		/// </summary>
		public override bool Equals(object obj) { return GetType() == obj.GetType() && ((Event)obj )._eventType == _eventType; }

		/// <summary>
		/// Moves the type into bits 24 and up, e.g. type value 3 gives 50331648, leaving the low
		/// bits for added parts such as a user ID.
		/// </summary>
		internal static int HashFunc(EventType et) { return ((int)et) << 24; }
		public override int GetHashCode() { return HashFunc(_eventType); }

		public static string EventText(EventType eventType)
		{
			return Singleton<CamelFormatter<EventType>>.Instance.Format(eventType);
		}



		#region Event specific commands

		public virtual BasePanel ActivateView() { return null; }

		/// <summary>
		/// The first open TPanel whose filter equals the given one is reused and activated;
		/// otherwise a new panel is created with the parameterless constructor, given the filter,
		/// and registered as a new view.
		/// </summary>
		public static TPanel ActivateView<T, TPanel>(FilterDescription<T> filterDescription) where TPanel : BasePanel, IFilteredListPanel<T>
		{
			foreach (var panel in ViewManager.Manager.GetPanels<TPanel>())
			{
				if (panel.FilterDescription.Equals(filterDescription))
				{
					ViewManager.Manager.Activate(panel, false);
					return panel;
				}
			}

			// implementation requires implicit parameterless constructors
			var ret = Activator.CreateInstance(typeof (TPanel)) as TPanel;
			ret.FilterDescription = filterDescription;
			ViewManager.Manager.AddNewView(ret);
			return ret;
		}
		#endregion
	}


	public abstract class EventCommand
	{
		internal Event Event;
		public abstract string Hint { get; }
		public abstract string ExecuteButton { get; }

		protected EventCommand(Event Event) { this.Event = Event; }
		public abstract void Execute(IEnumerable subjects);
		public override string ToString() { return Hint; }

		/// <summary>
		/// This signature lets a command be hooked directly to a menu item, and it always runs
		/// against every subject of the event.
		/// </summary>
		public void MenuHandler(object sender, EventArgs args) { Execute(Event.AllSubjects); }
	}


	public class EventOrders : Event
	{
		Order _lastTriggeredOrder;

		/// <summary>
		/// Keyed by order ID, so each order appears once, in ascending ID order.
		/// </summary>
		readonly SortedList<int, Order> _orderList = new SortedList<int, Order>();
		public SortedList<int, Order> OrderList { get { return _orderList; } }
		/// <summary>
		/// An ID is shown only when exactly one order is held; zero or several orders give an empty
		/// string.
		/// </summary>
		public override string Source { get { return OrderList.Count == 0 || OrderList.Count > 1 ? "" : OrderList.Values[0].ID.ToString(); } }
		public override int Counter { get { return OrderList.Count; } }

		public EventOrders(EventType et) : base(et)
		{
			Commands.Add(new ShowOrderDetailsCommand(this));
		}

		public override IEnumerable AllSubjects { get { return OrderList.Values; } }
		public override Type ViewType { get { return typeof(OrderListPanel); } }

		public override void Clear() { OrderList.Clear(); }

		/// <summary>
		/// For a duplicate ID the first stored instance is kept, but the last-triggered reference
		/// still moves to the new one.
		/// </summary>
		internal void AddOrder(Order order)
		{
			if (!_orderList.ContainsKey(order.ID))
				_orderList.Add(order.ID, order);

			_lastTriggeredOrder = order;
		}

		internal void RemoveOrder(Order order) { _orderList.Remove(order.ID); }
		public bool Contains(Order order) { return _orderList.ContainsKey(order.ID); }
	}

	public class EventUser : Event
	{
		readonly int _userID;
		bool _cleared;

		public EventUser(EventType type, int userID) : base(type) { _userID = userID; }
		public override string Source
		{
			get
			{
				// Linear search by ID, falling back to a localized "Unknown" when the user is not
				// in the list.
				foreach(var user in TORLAFENClient.Global.Users)
					if(user.ID == _userID)
						return user.Name;

				return Resources.Localize("Unknown");
			}
		}

		/// <summary>
		/// Counts 1 until Clear is called, then 0.
		/// </summary>
		public override int Counter { get { return _cleared ? 0 : 1; } }
		public override Type ViewType { get { return null; } }
		public int UserID { get { return _userID; } }

		/// <summary>
		/// A fresh empty list is returned on each call, so these events expose no commands and
		/// anything added to the list is lost.
		/// </summary>
		public override List<EventCommand> Commands { get { return new List<EventCommand>(); } }
		public override void Clear() { _cleared = true; }
		public override bool Equals(object obj)
		{
			return base.Equals(obj) && (((EventUser)obj)._userID == _userID);
		}
		/// <summary>
		/// The user ID is added to the type hash in the low bits.
		/// </summary>
		public override int GetHashCode() { return base.GetHashCode() + _userID; }
	}

	public class EventError : Event
	{
		readonly string _message;
		readonly Trader _trader;
		bool _cleared;

		public EventError(Trader trader, string message) : base(EventType.ServerError)
		{
			_trader = trader;
			_message = message;
		}

		/// <summary>
		/// The message is prefixed with the trader's name and a colon when a trader is set, e.g.
		/// trader "T1" and message "timeout" give "T1:timeout".
		/// </summary>
		public override string AlertMessage { get { return (_trader == null ? "" : _trader.Name + ":") + _message; } }
		public override int Counter { get { return _cleared ? 0 : 1; } }
		public override string Source { get { return AlertMessage; } }
		public override Type ViewType { get { return null; } }

		public override List<EventCommand> Commands { get { return new List<EventCommand>(); } }
		public override void Clear() { _cleared = true; }

		/// <summary>
		/// Hashes by message only; equality also needs the same class and EventType, and the
		/// constructor always sets ServerError.
		/// </summary>
		public override int GetHashCode() { return _message.GetHashCode(); }
		public override bool Equals(object obj) { return base.Equals(obj) && _message.Equals(((EventError)obj)._message); }
	}

	public class EventClientAlert : EventUser
	{
		readonly string _message;
		readonly User _user;

		/// <summary>
		/// The user must be non-null, since its ID is read here and its name is read later for
		/// Source.
		/// </summary>
		public EventClientAlert(User user, string message) : base (EventType.ClientAlert, user.ID)
		{
			_user = user;
			_message = message;
		}

		public override string Source { get { return _user.Name; } }
		public override string AlertMessage { get { return _message; } }

		public override bool Equals(object obj)
		{
			if(base.Equals(obj))
			{
				var o = (EventClientAlert)obj;
				// The user and type checks repeat what the base comparison already requires; the
				// message takes part in equality, as it does in the hash.
				return o._user.ID == _user.ID && o.GetType() == GetType() && _message.Equals(o._message);
			}

			return false;
		}

		/// <summary>
		/// Combines the type, the user ID and the message hash, in line with the message check in
		/// Equals.
		/// </summary>
		public override int GetHashCode() { return base.GetHashCode() + _message.GetHashCode(); }
	}

	public class ActivateViewCommand : EventCommand
	{
		protected BasePanel View;
		public ActivateViewCommand(Event Event) : base(Event) { }
		public override string Hint { get { return Resources.Localize("Activate view"); } }
		public override string ExecuteButton { get { return Resources.Localize("View"); } }
		/// <summary>
		/// Keeps the panel that the event opens; the base Event returns null.
		/// </summary>
		public override void Execute(IEnumerable subjects) { View = Event.ActivateView(); }
	}

	class ShowOrderDetailsCommand : ActivateViewCommand
	{
		public ShowOrderDetailsCommand(Event Event) : base(Event) { }
		public override string Hint { get { return Resources.Localize("Order Details"); } }

		/// <summary>
		/// Runs the base activation first, then publishes only the first subject as the selected
		/// order and opens the details panel; a subject that is not an Order selects null.
		/// </summary>
		public override void Execute(IEnumerable subjects)
		{
			base.Execute(subjects);
			var e = subjects.GetEnumerator();
			e.MoveNext();
			var o = e.Current as Order;

			Hub.Instance.SelectedOrder.Value = o;
			ViewManager.Manager.Activate<OrderDetailsPanel>();
		}
	}
}
