/*
 * Edits int values with a NumericUpDown whose bounds and step are read from delegates on each
 * InitializeEditor. The int constructor wraps constants in delegates, and the parameterless one
 * spans the whole int range with a step of 1. Values are clamped into range when loaded, and the
 * text is fully selected so typing replaces it.
 */
using System;
using TORLAFEN.UI.View;
using System.Windows.Forms;

namespace TORLAFEN.UI.View
{
    public class IntEditorStyle : EditorStyle<int>
    {
        private readonly Func<int> Minimum;
        private readonly Func<int> Maximum;
        private readonly Func<int> Increment;

        
        public IntEditorStyle(int min, int max, int step)
            : this(() => min, () => max, () => step)
        {
            
        }
    
        public IntEditorStyle(Func<int> min, Func<int> max, Func<int> step)
        {
            this.Minimum = min;
            this.Maximum = max;
            this.Increment = step;
        }

        public IntEditorStyle()
            : this(int.MinValue, int.MaxValue, 1)
        {
        }

        #region IEmnEditor<int> Members

        public Control CreateControl()
        {
            return new NumericUpDown();
        }

        public int Parse(Control control)
        {
            NumericUpDown lc = (control as NumericUpDown);
            if (!(control is NumericUpDown))
            {
                throw new Exception("Wrong editor");
            }
            // The control's decimal Value is cast to int, which drops any fractional part.
            return (int)lc.Value;
        }

        public void InitializeEditor(Control control, int value)
        {
            NumericUpDown ud = (control as NumericUpDown);
            if (ud == null)
            {
                throw new Exception("Wrong editor");
            }
            ud.Minimum = Minimum();
            ud.Maximum = Maximum();
            ud.Increment = Increment();
            // The bounds are set first, so the clamp uses the range just assigned.
            ud.Value = Constrain(ud, value);
            ud.Select(0, ud.Text.Length);
        }

        /// <summary>
        /// Clamps into the control's current Minimum..Maximum: with 0..10, 15 becomes 10 and -3
        /// becomes 0.
        /// </summary>
        private decimal Constrain(NumericUpDown control, decimal value)
        {
            if (value < control.Minimum)
            {
                value = control.Minimum;
            }

            if (value > control.Maximum)
            {
                value = control.Maximum;
            }

            return value;
        }
        #endregion
    }
}
