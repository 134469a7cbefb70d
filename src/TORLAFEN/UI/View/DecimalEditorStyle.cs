/*
 * Edits decimal values with a NumericUpDown. Its minimum, maximum and step come from delegates
 * that are called each time an editor is initialized, so the bounds can change between edits. The
 * parameterless constructor allows the full decimal range with a step of one.
 */
using System;
using TORLAFEN.UI.View;
using System.Windows.Forms;

namespace TORLAFEN.UI.View
{
    public class DecimalEditorStyle : EditorStyle<decimal>
    {
        private readonly Func<decimal> Minimum;
        private readonly Func<decimal> Maximum;
        private readonly Func<decimal> Increment;

        public DecimalEditorStyle(Func<decimal> min, Func<decimal> max, Func<decimal> step)
        {
            this.Minimum = min;
            this.Maximum = max;
            this.Increment = step;
        }

        public DecimalEditorStyle()
            : this(() => decimal.MinValue, () => decimal.MaxValue, () => decimal.One)
        {
        }

        #region IEmnEditor<decimal> Members

        public Control CreateControl()
        {
            return new NumericUpDown();
        }

        public decimal Parse(Control control)
        {
            NumericUpDown lc = (control as NumericUpDown);
            if (!(control is NumericUpDown))
            {
                throw new Exception("Wrong editor");
            }
            return lc.Value;
        }

        public void InitializeEditor(Control control, decimal value)
        {
            NumericUpDown ud = (control as NumericUpDown);
            if (ud == null)
            {
                throw new Exception("Wrong editor");
            }
            // The bounds are set before Value, so the clamp below uses the fresh range.
            ud.Minimum = Minimum();
            ud.Maximum = Maximum();
            ud.Increment = Increment();
            // A step below one also sets the shown decimal places from the step's text: 0.05 gives
            // "0.05", length 4, so 2 places, and 0.5 gives 1 place.
            if (Math.Abs(ud.Increment) < 1)
            {
                ud.DecimalPlaces = Math.Max(0, ud.Increment.ToString().Length - 2);
            }
            // This value is clamped to Minimum..Maximum, so a value outside the range does not
            // make the control throw.
            ud.Value = Math.Max(ud.Minimum, Math.Min(ud.Maximum, value));
        }
        #endregion
    }
}
