/*
 * Combo box that shows every value of its full set except those in an exclusion list, and reloads
 * the base list whenever either one changes. _AllValues keeps the unfiltered values and
 * _ExcludeItems the removals, so both reload paths hand the base class _AllValues filtered by
 * Minus against _ExcludeItems.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using TORLAFEN.UI.Classes;
using TORLAFEN.UI.View;
using System.ComponentModel;

namespace TORLAFEN.UI.Controls
{
    [Browsable(false)]
    public class EnumExtCombo<T> : ExtCombo<T>
    {
        private IEnumerable<T> _AllValues;
        protected IEnumerable<T> _ExcludeItems;

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IEnumerable<T> ExcludeItems
        {
            get { return _ExcludeItems; }
            set
            {
                // Assigning reloads at once, so the visible list follows without any further call.
                _ExcludeItems = value;
                Reload();
            }
        }

        public EnumExtCombo()
            : this(DefaultFormatter)
        {
        }

        public EnumExtCombo(Formatter<T> formatter)
            : this(Enum<T>.GetValues(), formatter)
        {
        }

        public EnumExtCombo(IEnumerable<T> values, Formatter<T> formatter)
            : base(values, formatter)
        {
            _AllValues = values;
            _ExcludeItems = new List<T>();
            DropDownStyle = ComboBoxStyle.DropDownList;
        }

        protected override void Reload(IEnumerable<T> newlist)
        {
            // A copy is stored so that later ExcludeItems changes rebuild from the full set and
            // not from the already filtered list.
            _AllValues = new List<T>(newlist);
            base.Reload(newlist.Minus(_ExcludeItems));
        }

        protected void Reload()
        {
            base.Reload(_AllValues.Minus(_ExcludeItems));
        }

        protected override void OnCreateControl()
        {
            // The reload runs only when IsInRuntimeMode is true.
            if (this.IsInRuntimeMode())
                Reload();
            base.OnCreateControl();
        }
    }
}
