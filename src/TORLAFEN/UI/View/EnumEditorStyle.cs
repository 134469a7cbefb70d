/*
 * Edits values of T by picking them in an EnumExtCombo that lists a fixed set of values rendered
 * by a Formatter. By default the set is Enum<T>.GetValues() and the formatter is the shared
 * CamelFormatter<T> instance. Parse and InitializeEditor accept only that combo type and throw for
 * any other control.
 */
using System;
using System.Collections.Generic;
using TORLAFEN.UI.Controls;
using TORLAFEN.UI.View;
using System.Windows.Forms;
using TORLAFEN.Utils;

namespace TORLAFEN.UI.View
{
    public class EnumEditorStyle<T> : EditorStyle<T>
    {
        private readonly IEnumerable<T> Values;

        private readonly Formatter<T> Formatter;

        public EnumEditorStyle()
            : this(Enum<T>.GetValues())
        {
        }

        public EnumEditorStyle(IEnumerable<T> values)
            : this(values, Singleton<CamelFormatter<T>>.Instance)
        {
        }

        public EnumEditorStyle(IEnumerable<T> values, Formatter<T> formatter)
        {
            this.Values = values;
            this.Formatter = formatter;
        }

        #region IEmnEditor<T> Members

        public Control CreateControl()
        {
            // Each created combo gets the same value sequence and formatter that were given to the
            // constructor.
            return new EnumExtCombo<T>(Values, Formatter);
        }

        public T Parse(Control control)
        {
            EnumExtCombo<T> lc = ((control as EnumExtCombo<T>));
            if (!(control is EnumExtCombo<T>))
            {
                throw new Exception("Wrong editor");
            }
            return lc.SelectedValue;
        }

        public void InitializeEditor(Control control, T value)
        {
            EnumExtCombo<T> lc = ((control as EnumExtCombo<T>));
            if (!(control is EnumExtCombo<T>))
            {
                throw new Exception("Wrong editor");
            }
            lc.SelectedValue = value;
        }
        #endregion
    }
}
