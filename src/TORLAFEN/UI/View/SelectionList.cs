using System;
using System.Collections.ObjectModel;

namespace TORLAFEN.UI.View
{
    /// <summary>
    /// A list that reports each added and removed item and each clearing.
    /// </summary>
    public class SelectionList<T> : Collection<T>
    {
        public class SelectionListChangedEventArgs : EventArgs
        {
            public enum ListChangeAction { Add, Remove, Clear }

            public readonly ListChangeAction Action;
            public readonly T Parameter;

            public SelectionListChangedEventArgs(ListChangeAction action, T parameter)
            {
                Action = action;
                Parameter = parameter;
            }
        }

        public event EventHandler<SelectionListChangedEventArgs> ListChanged;

        protected override void InsertItem(int index, T item)
        {
            // Events fire after the change, so handlers see the new contents. Replacing an item
            // through the indexer goes through SetItem, which raises nothing.
            base.InsertItem(index, item);
            OnListChanged(SelectionListChangedEventArgs.ListChangeAction.Add, item);
        }

        protected override void RemoveItem(int index)
        {
            // The item is read before removal so the event can carry it.
            T item = this[index];
            base.RemoveItem(index);
            OnListChanged(SelectionListChangedEventArgs.ListChangeAction.Remove, item);
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            // Clearing is a single event carrying default(T), not one removal per item.
            OnListChanged(SelectionListChangedEventArgs.ListChangeAction.Clear, default(T));
        }

        private void OnListChanged(SelectionListChangedEventArgs.ListChangeAction action, T parameter)
        {
            ListChanged?.Invoke(this, new SelectionListChangedEventArgs(action, parameter));
        }
    }
}
