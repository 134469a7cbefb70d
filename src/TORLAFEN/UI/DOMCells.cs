using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using TORLAFEN.API;

namespace TORLAFEN.UI
{
	/// <summary>
	/// A price the DOM ladder watches: setting another value tells the handler (the ladder) the old
	/// and the new value, so it repaints those two rows only.
	/// </summary>
	public class Tracked
	{
		private readonly ITrackHandler _handler;
		private double _value;

		public Tracked(ITrackHandler handler)
		{
			_handler = handler;
		}

		public double Value
		{
			get { return _value; }
			set
			{
				double old = _value;
				_value = value;
				if (old != value && _handler != null)
					_handler.OnValueChanged(old, value);
			}
		}

		public static implicit operator double(Tracked tracked)
		{
			return tracked == null ? 0.0 : tracked.Value;
		}

		public override string ToString()
		{
			return _value.ToString();
		}
	}

	/// <summary>
	/// The cells of one ladder column, keyed by the price's tick index (DOMListBox.GetPriceIndex).
	/// </summary>
	public class PricedCellList : Dictionary<int, object>
	{
	}

	/// <summary>
	/// The place and width of one column of the ladder, laid out by DOMListBox.ApplyOptions.
	/// </summary>
	public class DOMColumnInfo
	{
		public DOMColumn Column = DOMColumn.None;
		public int X;
		public int Width;
	}

	/// <summary>
	/// The working orders of one side at one price of the ladder: drawn as their total open
	/// quantity, and dragged or cancelled together.
	/// </summary>
	public class OrderCell : DOMListBox.IDrawable
	{
		public readonly List<Order> Orders = new List<Order>();
		public double Price;
		public bool IsBuy;

		public OrderCell(double price, bool isBuy)
		{
			Price = price;
			IsBuy = isBuy;
		}

		/// <summary>The open quantity of the cell's orders.</summary>
		public int Quantity
		{
			get
			{
				int qty = 0;
				foreach (Order order in Orders)
					qty += order.Quantity - order.Fills.TotalQuantity;
				return qty;
			}
		}

		public void Draw(DOMListBox list, Graphics g, Rectangle rect, Font font, Brush brush, StringFormat format, int cursorX)
		{
			if (list.ObjectSelected(this))
			{
				using (Pen pen = new Pen(Color.Navy, 2))
					g.DrawRectangle(pen, rect.X + 1, rect.Y + 1, rect.Width - 3, rect.Height - 3);
			}
			g.DrawString(Quantity.ToString(), font, brush, rect, format);
		}

		public override string ToString()
		{
			return Quantity.ToString();
		}
	}

	/// <summary>
	/// A mouse event on the ladder with the price and column under the cursor and the cell there.
	/// </summary>
	public class CellMouseEventArgs : MouseEventArgs
	{
		public double Price;
		public DOMColumn Column;
		public Rectangle Rect;
		public object Cell;

		public CellMouseEventArgs(MouseEventArgs e)
			: base(e.Button, e.Clicks, e.X, e.Y, e.Delta)
		{
		}
	}
}

namespace TORLAFEN.API.UI
{
	using TORLAFEN.UI;

	/// <summary>
	/// The colours of the DOM ladder, part of the DOM options.
	/// </summary>
	[XmlSerializable]
	public class DOMColors
	{
		public StoredColor BidColor = new StoredColor(Color.DarkGreen);
		public StoredColor AskColor = new StoredColor(Color.Maroon);
		public StoredColor LastPriceBackgroundColor = new StoredColor(Color.LightYellow);
		public StoredColor EntryLongPriceBackgroundColor = new StoredColor(Color.LightGreen);
		public StoredColor EntryShortPriceBackgroundColor = new StoredColor(Color.LightPink);

		public DOMColors Clone()
		{
			return new DOMColors
			{
				BidColor = new StoredColor((Color)BidColor),
				AskColor = new StoredColor((Color)AskColor),
				LastPriceBackgroundColor = new StoredColor((Color)LastPriceBackgroundColor),
				EntryLongPriceBackgroundColor = new StoredColor((Color)EntryLongPriceBackgroundColor),
				EntryShortPriceBackgroundColor = new StoredColor((Color)EntryShortPriceBackgroundColor)
			};
		}
	}
}
