/*
 * Checked list box whose items come from a FilteredExtList and whose checks outlast filter
 * changes. Load fills that list and clears the remembered checks, and SetFilter swaps its filter.
 * Each ListChanged event clears the control and re-adds the items, checking those in
 * _CheckedItems, while OnItemCheck keeps _CheckedItems in step with the check boxes.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using BRIRETO.Filtering.Filters;
using TORLAFEN.UI.View;

namespace TORLAFEN.UI.Controls
{
    public class FilteredExtCheckedListBox<T> : ExtCheckedListBox<T>
    {

        public bool CheckedFirst { get; set; }

        private readonly List<T> _CheckedItems = new List<T>();

        private readonly FilteredExtList<T> _Items = new FilteredExtList<T>(FilteredExtList<T>.NoFilter);

        public FilteredExtCheckedListBox()
        {
            _Items.ListChanged += (s, e) =>
            {
                ClearAllItems();
                // With CheckedFirst, checked items come first in the order they were checked, even
                // ones the filter hides, then unchecked filtered items follow.
                if (CheckedFirst && _CheckedItems.Count > 0)
                {
                    foreach (var item in _CheckedItems)
                    {
                        base.Add(item, true);
                    }
                    foreach (var item in Tools.Filter<T>(_Items, o => !_CheckedItems.Contains(o)))
                    {
                        base.Add(item, false);
                    }
                }
                else
                {
                    foreach (var item in _Items)
                    {
                        base.Add(item, _CheckedItems.Contains(item));
                    }
                }
            };
        }

        public override void Load(IEnumerable<T> list, bool defaultChecked)
        {
            _Items.Load(list);
            _CheckedItems.Clear();
            base.Load(_Items, defaultChecked);
        }

        public new void Add(T item, bool defaultChecked)
        {
            // Blocks outside additions so that items enter only through Load and _Items.
            throw new System.NotSupportedException();
        }

        public void SetFilter(Filter<T> filter)
        {
            _Items.Filter = filter;
        }

        protected override void OnItemCheck(ItemCheckEventArgs ice)
        {
            base.OnItemCheck(ice);
            var item = (T)Items[ice.Index];
            // Contains avoids duplicate entries, and Indeterminate counts as unchecked.
            var c = _CheckedItems.Contains(item);
            if (ice.NewValue == CheckState.Checked && !c)
            {
                _CheckedItems.Add(item);
            }
            else if (ice.NewValue != CheckState.Checked && c)
            {
                _CheckedItems.Remove(item);
            }
        }
    }
}
