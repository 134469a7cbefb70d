/*
 * Builds chart annotations for trade fills and order commands. There are four kinds: one for a
 * single fill, an aggregate of fills that share one time point, an aggregate of order commands
 * that share one time point, and pair classes that hold two such aggregates for one point. Every
 * annotation takes its text, tooltip, colours and display flags from the OrderAnnotations provider
 * it is given at construction. It draws an OrderTriangle when its text is empty and an OrderArrow
 * otherwise. The aggregates keep no totals: they work out quantity and price from their lists each
 * time a property is read.
 */
using TORLAFEN.API;
using TORLAFEN.Chart.DrawingTools;
using System;
using System.Drawing;
using System.Collections.Generic;

namespace TORLAFEN.Chart
{
    public class FillAnnotation : IAutoAnnotation
    {
        /// <summary>
        /// The provider is used for all formatting and colour settings, and the Provider property
        /// returns it.
        /// </summary>
        OrderAnnotations _Provider;
        Order Order;
        Fill Fill;

        public FillAnnotation(OrderAnnotations Provider, Order Order, Fill Fill)
        {
            _Provider = Provider;
            this.Order = Order;
            this.Fill = Fill;
        }

        public DateTime Point
        {
            get
            {
                // ToLocalTime converts the fill timestamp, so the annotation is placed at local
                // time.
                return Fill.Timestamp.ToLocalTime();
            }
        }

        public double Price
        {
            get
            {
                return Fill.Price;
            }
        }

        public string Text
        {
            get
            {
                // Whether this text is empty controls the rest of the annotation: empty text makes
                // CreateContainer pick a triangle and makes AnchorTo return an empty string.
                return _Provider.FormatText(Fill);
            }
        }

        public string AnchorTo
        {
            get
            {
                // Anchoring applies only when fills are drawn as text arrows and the provider asks
                // for high/low anchoring. The side is taken from the fill's own order: anything
                // other than Buy anchors to "High", and Buy anchors to "Low".
                if (!_Provider.FillsAsTriangle && _Provider.AnchorToHighLow && !string.IsNullOrEmpty(Text))
                {
                    if (Fill.Order.Side != Data.OrderSide.Buy)
                        return "High";
                    else
                        return "Low";
                }
                return string.Empty;
            }
        }

        public string Tooltip
        {
            get
            {
                return _Provider.FormatTooltip(Fill);
            }
        }

        /// <summary>
        /// Returns null for any tag name it does not handle.
        /// </summary>
        public object GetTag(string Name)
        {
            switch (Name)
            {
                case "Order ID": return Order.ID;
                case "Fill ID": return Fill.ID;
            }
            return null;
        }

        /// <summary>
        /// With a 3/4 opacity (0.25)
        /// </summary>
        public Color BackColor
        {
            get
            {
                // Alpha 192 out of 255 keeps the provider's buy or sell colour mostly opaque. The
                // side is taken from the Order field here.
                Color color = (Color)(Order.Side == Data.OrderSide.Buy ? _Provider.BuyColor : _Provider.SellColor);
                return Color.FromArgb(192, color);
            }
        }

        public Color ForeColor
        {
            get
            {
                return _Provider.FillsForeColor;
            }
        }

        /// <summary>
        /// With no text the result is a plain triangle. With text it is an arrow with a gray border
        /// that points by the order's side.
        /// </summary>
        public DrawingObject CreateContainer()
        {
            if (string.IsNullOrEmpty(Text))
            {
                return new OrderTriangle();
            }
            else
            {
                return new OrderArrow(Order.Side == Data.OrderSide.Buy, _Provider)
                {
                    BorderLineStyle = { Color = Color.Gray }
                };
            }
        }


        public IAutoAnnotationProvider Provider
        {
            get { return this._Provider; }
        }
    }

    /// <summary>
    /// Used to aggregate identical fills
    /// </summary>
    public class AggregatedFillAnnotationPair
    {
        /// <summary>
        /// Both aggregates start empty and share the same provider and time point. They differ only
        /// in which one a caller fills.
        /// </summary>
        public readonly AggregatedFillAnnotation Long;
        public readonly AggregatedFillAnnotation Short;

        public AggregatedFillAnnotationPair(OrderAnnotations Provider, DateTime Point)
        {
            Long = new AggregatedFillAnnotation(Provider, Point);
            Short = new AggregatedFillAnnotation(Provider, Point);
        }
    }

    /// <summary>
    /// Used to aggregate identical orders
    /// </summary>
    public class AggregatedOrderAnnotationPair
    {
        /// <summary>
        /// Both aggregates start with no commands and share the same provider and time point.
        /// </summary>
        public readonly AggregatedOrderAnnotation Long;
        public readonly AggregatedOrderAnnotation Short;

        public AggregatedOrderAnnotationPair(OrderAnnotations Provider, DateTime Point)
        {
            Long = new AggregatedOrderAnnotation(Provider, Point);
            Short = new AggregatedOrderAnnotation(Provider, Point);
        }
    }

    /// <summary>
    /// Used to aggregate identical fills
    /// </summary>
    public class AggregatedFillAnnotation : IAutoAnnotation
    {
        DateTime _Point;
        OrderAnnotations _Provider;
        /// <summary>
        /// This list is filled from outside the class. Text, AnchorTo and BackColor read Fills[0],
        /// so they need at least one fill.
        /// </summary>
        internal List<Fill> Fills = new List<Fill>();

        public AggregatedFillAnnotation(OrderAnnotations Provider, DateTime Point)
        {
            _Provider = Provider;
            this._Point = Point;
        }

        

        /// <summary>
        /// Gives the quantity-weighted average price of the active fills only. For example, active
        /// fills of 100@10 and 300@12 give Qty 400 and total 4600, so Price is 11.5. When no fill
        /// is active, or the quantities add up to 0, Price is 0 and no division takes place.
        /// </summary>
        void Calculate(out double Price, out int Qty)
        {
            Qty = 0;
            double total = 0;
            foreach (var fill in Fills)
            {
                if (fill.Active)
                {
                    Qty += fill.Quantity;
                    total += fill.Quantity * fill.Price;
                }
            }
            if (Qty != 0)
                Price = total / Qty;
            else
                Price = 0;
        }

        /// <summary>
        /// True as soon as any fill is active. An empty list or a list of only inactive fills gives
        /// false.
        /// </summary>
        public bool Active
        {
            get
            {
                foreach (var fill in Fills)
                {
                    if (fill.Active)
                        return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Text for debugging: the point, the active quantity, the average price, and then each
        /// fill's short time followed by ", ", including after the last one.
        /// </summary>
        public override string ToString()
        {
            double Price;
            int Qty;
            Calculate(out Price, out Qty);
            string time = string.Empty;
            foreach (var fill in Fills)
            {
                time += fill.Timestamp.ToShortTimeString() + ", ";
            }
            return string.Format("{0}: {1}@{2} => {3}", Point, Qty, Price, time);
        }

        /// <summary>
        /// This is the aggregation time passed to the constructor, not a fill timestamp, and it is
        /// not converted to local time.
        /// </summary>
        public DateTime Point
        {
            get
            {
                return _Point;
            }
        }

        public double Price
        {
            get
            {
                double Price;
                int Qty;
                Calculate(out Price, out Qty);
                return Price;
            }
        }

        public string Text
        {
            get
            {
                // When fills are drawn as triangles the text is empty, so CreateContainer returns
                // a triangle and AnchorTo returns an empty string.
                if (_Provider.FillsAsTriangle)
                    return string.Empty;

                double Price;
                int Qty;
                Calculate(out Price, out Qty);
                // A single fill is formatted like a lone FillAnnotation. Several fills use the
                // first fill's order together with the summed active quantity and the average
                // price.
                if (Fills.Count == 1)
                    return _Provider.FormatText(Fills[0]);
                return _Provider.FormatText(Fills[0].Order, Qty, Price);
            }
        }

        public string Tooltip
        {
            get
            {
                return _Provider.FormatTooltip(Fills);
            }
        }

        /// <summary>
        /// Uses the same rule as FillAnnotation.AnchorTo, but the side comes from the first fill's
        /// order.
        /// </summary>
        public string AnchorTo
        {
            get
            {
                if (!_Provider.FillsAsTriangle && _Provider.AnchorToHighLow && !string.IsNullOrEmpty(Text))
                {
                    if (Fills[0].Order.Side != Data.OrderSide.Buy)
                        return "High";
                    else
                        return "Low";
                }
                return string.Empty;
            }
        }

        public object GetTag(string Name)
        {
            // Order and fill IDs are given only when exactly one fill is held. "Agg. Date/Time" is
            // given in every case, and any other name returns null.
            if (Fills.Count == 1)
            {
                switch (Name)
                {
                    case "Order ID": return Fills[0].Order.ID;
                    case "Fill ID": return Fills[0].ID;
                }
            }
            switch (Name)
            {
                case "Agg. Date/Time": return Point;
            }
            return null;
        }

        /// <summary>
        /// With a 3/4 opacity (0.25)
        /// </summary>
        public Color BackColor
        {
            get
            {
                // The colour follows the side of the first fill's order.
                Color color = (Color)(Fills[0].Order.Side == Data.OrderSide.Buy ? _Provider.BuyColor : _Provider.SellColor);
                return Color.FromArgb(192, color);
            }
        }

        public Color ForeColor
        {
            get
            {
                return _Provider.FillsForeColor;
            }
        }

        /// <summary>
        /// The arrow's direction comes from the sign of the summed active quantity. Qty &gt; 0
        /// gives a buy arrow, and zero or a negative total gives the other direction. Reading Text
        /// here runs Calculate a second time.
        /// </summary>
        public DrawingObject CreateContainer()
        {
            double Price;
            int Qty;
            Calculate(out Price, out Qty);
            if (string.IsNullOrEmpty(Text))
            {
                return new OrderTriangle();
            }
            else
            {
                return new OrderArrow(Qty > 0, _Provider);
            }
        }

        public IAutoAnnotationProvider Provider
        {
            get { return this._Provider; }
        }
    }

    /// <summary>
    /// Used to aggregate identical orders
    /// </summary>
    public class AggregatedOrderAnnotation : IAutoAnnotation
    {
        DateTime _Point;
        OrderAnnotations _Provider;
        /// <summary>
        /// Holds at most one command per order ID. A later command for the same order takes the
        /// place of the earlier one.
        /// </summary>
        List<Command> Commands = new List<Command>();

        public AggregatedOrderAnnotation(OrderAnnotations Provider, DateTime Point)
        {
            _Provider = Provider;
            this._Point = Point;
        }

        /// <summary>
        /// Cancel commands are dropped before the duplicate check, so a Cancel leaves any command
        /// already held for that order in place. For any other command, the existing entry for the
        /// same order is removed and the new one is appended at the end. For example, New for order
        /// 7 followed by Modify for order 7 leaves only the Modify.
        /// </summary>
        internal void AddCommand(Command Command)
        {
            // Cancelled order => ignored
            if (Command.Type == TORLAFEN.Data.CommandType.Cancel)
                return;
            
            // Remove duplicate order Commands
            int index = Commands.FindIndex(cmd => cmd.Order.ID == Command.Order.ID);
            if (index > -1)
                Commands.RemoveAt(index);

            Commands.Add(Command);
        }

        /// <summary>
        /// Adds up the version quantity of each held command. Commands with no version add nothing.
        /// </summary>
        int CalculateQty()
        {
            int Quantity = 0;
            foreach (var fill in Commands)
            {
                if (fill.Version != null)
                    Quantity += fill.Version.Quantity;
            }
            return Quantity;
        }

        public override string ToString()
        {
            return string.Format("{0}: {1}", Point, CalculateQty());
        }

        public DateTime Point
        {
            get
            {
                return _Point;
            }
        }

        public double Price
        {
            get
            {
                // Aggregated orders report no price.
                return 0;
            }
        }

        public string Text
        {
            get
            {
                // One command is formatted like a lone order annotation. For several, the text is
                // "qty in count" when the Full, OrderID or Price flag is set, and only the qty
                // otherwise. For example, orders of 5 and 3 give "8 in 2" or "8".
                if (Commands.Count == 1)
                    return _Provider.FormatText(Commands[0].Order, Commands[0]);

                var Quantity = CalculateQty();
                if (_Provider.Full || _Provider.OrderID || _Provider.Price)
                {
                    return string.Format("{0} in {1}", Quantity, Commands.Count);
                }
                else
                {
                    return Quantity.ToString();
                }
            }
        }

        public string Tooltip
        {
            get
            {
                // The tooltip follows the same one-or-many split as Text.
                if (Commands.Count == 1)
                    return _Provider.FormatTooltip(Commands[0].Order, Commands[0]);
                else
                    return string.Format("Multiple Orders: {0} in {1} orders", CalculateQty(), Commands.Count);
            }
        }

        public string AnchorTo
        {
            get
            {
                // Unlike the fill annotations, this always anchors, whatever the text and the
                // AnchorToHighLow setting are. An empty aggregate has side Undefined, which
                // anchors to "High".
                if (Side != Data.OrderSide.Buy)
                    return "High";
                else
                    return "Low";
            }
        }

        public object GetTag(string Name)
        {
            switch (Name)
            {
                case "Agg. Date/Time": return Point;
            }
            return null;
        }

        /// <summary>
        /// With a 3/4 opacity (0.25)
        /// </summary>
        public Color BackColor
        {
            get
            {
                // An Undefined side is not Buy, so an empty aggregate uses SellColor.
                Color color = (Color)(Side == Data.OrderSide.Buy ? _Provider.BuyColor : _Provider.SellColor);
                return Color.FromArgb(192, color);
            }
        }

        public Color ForeColor
        {
            get
            {
                // A single command is coloured by its type. Several commands use the normal
                // colour.
                if(Commands.Count == 1)
                    return OrderAnnotation.GetForeColor(Commands[0], _Provider);
                return _Provider.NormalForeColor;
            }
        }

        public DrawingObject CreateContainer()
        {
            // With one command the shape is built by OrderAnnotation's shared helper, so it
            // matches a lone order annotation.
            if (Commands.Count == 1)
            {
                return OrderAnnotation.CreateContainer(Text, Commands[0].Order, _Provider);
            }
            else
            {
                if (string.IsNullOrEmpty(Text))
                {
                    return new OrderTriangle();
                }
                else
                {
                    return new OrderArrow(Side == Data.OrderSide.Buy, _Provider);
                }
            }
        }


        public IAutoAnnotationProvider Provider
        {
            get { return this._Provider; }
        }

        /// <summary>
        /// The side comes from the first held command's order, or Undefined when none is held.
        /// </summary>
        Data.OrderSide Side
        {
            get
            {
                if (Active)
                {
                    return Commands[0].Order.Side;
                }
                return Data.OrderSide.Undefined;
            }
        }

        /// <summary>
        /// Because Cancel commands are never added, they do not make the aggregate active.
        /// </summary>
        public bool Active
        {
            get
            {
                return Commands.Count > 0;
            }
        }
    }
}
