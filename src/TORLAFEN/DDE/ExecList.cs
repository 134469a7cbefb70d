// ExecList.cs

using System;
using System.Collections;
using TORLAFEN.API;
using TORLAFEN.Data;
using Fill = TORLAFEN.API.Fill;
using Order = TORLAFEN.API.Order;

namespace TORLAFEN.DDE
{
	internal class ExecList
	{
		#region Data Members
		
		public OrderList OrderList;

		private string _FilterStr = String.Empty;
		private string[] _Filter = new string[0];

		private ArrayList _List = new ArrayList();

		#endregion

		#region Filter Members

		public string Filter
		{
			get {return _FilterStr;}
			set
			{
				if (_FilterStr != value)
				{
					_FilterStr = value;
					// The filter is split on underscores; positions 2 (date), 3 (time), 4
					// (symbol), 6 (exchange) and 7 (side) are read, and a missing position or the
					// literal "EMPTY" turns that criterion off.
					_Filter = _FilterStr.Split('_');

					if (_Filter.Length > 2 && _Filter[2] != "EMPTY")
					{
						string d = _Filter[2];
						// Year comes from characters 0–3, month from 5–6 and day from 8–9, so any
						// single separator character is accepted.
						date = new DateTime(Int32.Parse(d.Substring(0,4)), Int32.Parse(d.Substring(5,2)), Int32.Parse(d.Substring(8,2)));
					}
					else
						date = DateTime.MinValue;

					if (_Filter.Length > 3 && _Filter[3] != "EMPTY")
					{
						string t = _Filter[3];
						int second_val = 0;
						// Seconds are read only from an eight-character time, and ExecFilter
						// compares only hours and minutes anyway.
						if (t.Length == 8)
							second_val = Int32.Parse(t.Substring(6,2));

						time = new TimeSpan(
							Int32.Parse(t.Substring(0,2)),
							Int32.Parse(t.Substring(3,2)),
							second_val);
					}
					else
						time = TimeSpan.FromDays(0);

					if (_Filter.Length > 4 && _Filter[4] != "EMPTY")
						symbol = _Filter[4];
					else
						symbol = string.Empty;

					if (_Filter.Length > 6 && _Filter[6] != "EMPTY")
						exchange = _Filter[6];
					else
						exchange = string.Empty;

					if (_Filter.Length > 7 && _Filter[7] != "EMPTY")
					{
						by_side = true;
						if (_Filter[7].ToUpper() == "SELL")
							side = OrderSide.Sell;
						else if(_Filter[7].ToUpper() == "BUY")
							side = OrderSide.Buy;
						else
							throw new Exception("Unknown action: " + _Filter[7]);
					}
					else
						by_side = false;

					// Load runs only when the filter text actually changes, so assigning the same
					// string does not rebuild the list.
					Load();
				}
			}
		}

		bool by_side;
		OrderSide side;

		public void Load()
		{
			// The list is rebuilt from scratch with the fills of every matching order; with no
			// OrderList it stays empty.
			_List.Clear();
			if (OrderList == null) return;
			foreach (Order O in OrderList)
				if (ExecFilter(O))
					foreach (Fill F in O.Fills)
						_List.Add(F);
		}

		private bool ExecFilter(Order Order)
		{
			if (by_side && !(by_side && Order.Side == side)) return false;
			if (symbol != String.Empty && symbol != Order.Contract.BaseSymbol) return false;
			if (exchange != String.Empty && exchange != Order.Contract.Exchange.Name) return false;

			if (date != DateTime.MinValue && Order.Timestamp.Date != date.Date) return false;
			// The time criterion is active only when hour or minute is nonzero, so a filter time
			// of 00:00 matches orders at any time.
			if (time.Hours != 0 || time.Minutes != 0)
			{
				if (time.Hours != Order.Timestamp.TimeOfDay.Hours) return false;
				if (time.Minutes != Order.Timestamp.TimeOfDay.Minutes) return false;
			}
			return true;
		}

		/// <summary>
		/// A fill passing the filter is appended with no duplicate check, so adding it again lists
		/// it twice.
		/// </summary>
		public bool TryAdd(Order Order, Fill Fill)
		{
			if (ExecFilter(Order))
			{
				_List.Add(Fill);
				return true;
			}
			return false;
		}

		DateTime date = DateTime.MinValue;
		TimeSpan time = new TimeSpan(0);
		string symbol = String.Empty, exchange = String.Empty;

		#endregion

		#region Exec Members

		public int Count { get { return _List.Count; } }

		public Fill this [string id]
		{
			get
			{
				// The first two characters of the id are skipped and the rest is parsed as a list
				// index, so "AB3" selects the fourth fill; an index at or past Count yields null.
				int index = Int32.Parse(id.Substring(2));
				if (index >= _List.Count)
					return null;
				else
					return _List[index] as Fill;
			}
		}

		#endregion
	}
}
