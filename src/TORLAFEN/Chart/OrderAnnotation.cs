/*
 * Annotates one order on the chart. If a command is given, the annotation shows that command. If
 * the command is null, it shows the command of the order's current version. Point, price, text,
 * tooltip, colours and anchor come from that command, the order and the OrderAnnotations provider.
 * The static GetForeColor and CreateContainer helpers are also used by AggregatedOrderAnnotation,
 * so that an aggregate holding one command looks the same as this annotation.
 */
using TORLAFEN.API;
using TORLAFEN.Chart.DrawingTools;
using TORLAFEN.Data;
using System;
using System.Drawing;
using Order = TORLAFEN.API.Order;

namespace TORLAFEN.Chart
{
    public class OrderAnnotation : IAutoAnnotation
    {
        OrderAnnotations _Provider;
        Order Order;
        Command _Command;
        DrawingObject Annotation;

        public OrderAnnotation(OrderAnnotations Provider, Order Order, Command Command)
        {
            this._Provider = Provider;
            this.Order = Order;
            this._Command = Command;
        }

        /// <summary>
        /// When no command was given, this falls back to the current version's command.
        /// </summary>
        Command Command
        {
            get
            {
                if (_Command != null)
                    return _Command;
                return Order.Versions.Current.Command;
            }
        }

        public DateTime Point
        {
            get
            {
                return Command.Timestamp.ToLocalTime();
            }
        }

        public double Price
        {
            get
            {
                // With no command given: a filled order in a final state shows its average fill
                // price. Otherwise the loop keeps overwriting Price, so the last Sent command with
                // a version and a non-zero price wins. For example, Sent commands at 10 and then
                // 10.5 give 10.5, and none at all gives 0.
                if (_Command == null)
                {
                    // Find the initial order price
                    double Price = 0.0;
                    if (Order.IsFilled && Order.IsFinalState)
                        Price = Order.Fills.AvgPrice;
                    else
                    {
                        foreach (Command command in Order.Commands)
                        {
                            if (command.State == CommandState.Sent && command.Version != null && command.Version.Price != 0.0)
                                Price = command.Version.Price;
                        }
                    }
                    return Price;
                }
                // With a command given, the price is that command's version price, or 0 when it
                // has no version.
                if(Command.Version != null)
                    return Command.Version.Price;
                return 0.0;
            }
        }

        public string Text
        {
            get
            {
                return _Provider.FormatText(Order, Command);
            }
        }

        public string Tooltip
        {
            get
            {
                return _Provider.FormatTooltip(Order, Command);
            }
        }

        public string AnchorTo
        {
            get
            {
                if (_Provider.AnchorToHighLow && !string.IsNullOrEmpty(Text))
                {
                    if (Order.Side != OrderSide.Buy)
                        return "High";
                    else
                        return "Low";
                }
                return string.Empty;
            }
        }

        public object GetTag(string Name)
        {
            switch (Name)
            {
                case "Order ID": return Order.ID;
                // "Ticket#" is 0 when no command was given, even though Command falls back to the
                // current one.
                case "Ticket#": return _Command == null ? 0 : Command.ID;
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
                Color color = (Color)(Order.Side == OrderSide.Buy ? _Provider.BuyColor : _Provider.SellColor);
                return Color.FromArgb(192, color);
            }
        }

        /// <summary>
        /// The colour depends on the command type. Any type other than New, Cancel or Modify is
        /// drawn in black.
        /// </summary>
        internal static Color GetForeColor(Command Command, OrderAnnotations _Provider)
        {
            switch (Command.Type)
            {
                case CommandType.New: return _Provider.NormalForeColor;
                case CommandType.Cancel: return _Provider.CancelForeColor;
                case CommandType.Modify: return _Provider.ModifyForeColor;
            }
            return Color.Black;
        }

        public Color ForeColor
        {
            get
            {
                return GetForeColor(Command, _Provider);
            }
        }

        public DrawingObject CreateContainer()
        {
            Annotation = CreateContainer(Text, Order, _Provider);
            return Annotation;
        }

        /// <summary>
        /// Empty text gives a triangle. Otherwise the result is an arrow pointing by the order's
        /// side, sized and angled by the provider's settings.
        /// </summary>
        internal static DrawingObject CreateContainer(string Text, Order Order, OrderAnnotations _Provider)
        {
            if (string.IsNullOrEmpty(Text))
                return new OrderTriangle();
            else
                return new OrderArrow(Order.Side == OrderSide.Buy, _Provider);
        }


        public IAutoAnnotationProvider Provider
        {
            get { return this._Provider; }
        }
    }
}
