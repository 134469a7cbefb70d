using System.ComponentModel;
using System.Drawing;
using TORLAFEN.Chart.Controls;

namespace TORLAFEN.Chart
{
    /// <summary>
    /// A named price level of the chart (e.g. the open position's average price), listed among the
    /// chart's objects so that its properties can be looked at.
    /// </summary>
    public class PriceLine : EditableObject
    {
        public PriceLine(double price, Color color, string caption)
            : base(null)
        {
            Price = price;
            Color = color;
            Caption = caption;
            obj = this;
        }

        [ReadOnly(true)]
        public double Price { get; private set; }

        public Color Color { get; set; }

        [ReadOnly(true)]
        public string Caption { get; private set; }

        public override string ToString()
        {
            return Caption;
        }

        // The line is its own object, so it compares by reference.
        public override bool Equals(object other)
        {
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        }
    }
}
