/*
 * Bridges a list of items to DDE table rows. List change events set dirty flags, and at most one
 * deferred callback at a time is posted through a shared static InvokeControl. That callback
 * refreshes the affected rows from the list by position, so row c shows List[c]. Derived tables
 * fill Rows, while Add and Remove here only count advised cells so that IsEmpty can tell when none
 * remain.
 */
using System;
using System.Collections.Generic;
using TORLAFEN.UI;
using TORLAFEN.UI.View;

namespace TORLAFEN.DDE.Tables
{
    internal class ExtTable<T, ListT, ViewT>
        : IDisposable, IExtTable
        where ListT : UI.View.BaseExtList<T>, new()
        where ViewT : ExtView<T>, new()
    {
        protected readonly ListT List;
        protected readonly List<TableRow<T>> Rows = new List<TableRow<T>>();
        protected readonly ViewT View = new ViewT();
        private static readonly InvokeControl Control = new InvokeControl();

        /// <summary>
        /// _ChangedAll forces every row to refresh. _ChangedItems holds one flag per list index and
        /// is only used while its length equals List.Count.
        /// </summary>
        private bool _ChangedAll = false;
        private bool[] _ChangedItems = new bool[0];
        private bool _Invoked = false;
        private readonly bool CreatedList;

        public ExtTable(string Name)
            : this(Name, new ListT())
        {
            // Runs after the two-argument constructor has set CreatedList to false, so only a
            // table that built its own list disposes it.
            CreatedList = true;
        }
        public ExtTable(string Name, ListT List)
        {
            this.List = List;
            this.List.ListChanged += OnListChanged;
            this.CreatedList = false;
            this.Name = Name;
        }
        private void OnListChanged(UI.View.BaseExtList<T> sender, ListEventAction<T> action)
        {
            if (action.Type == ListActionType.Change)
            {
                // A single-item change is recorded only when the flag array matches the current
                // list size and no full refresh is pending. A flag that is already set needs no
                // second post.
                if (!_ChangedAll && _ChangedItems.Length == List.Count && !_ChangedItems[action.Index])
                {
                    _ChangedItems[action.Index] = true;
                    PostModifications();
                }
            }
            else
            {
                // Any action other than Change marks the whole table for refresh.
                _ChangedAll = true;
                PostModifications();
            }
        }
        private void PostModifications()
        {
            if (!_Invoked)
            {
                // The flag stays set until SendModifications runs, so a burst of changes leads to
                // a single callback.
                _Invoked = true;
                Control.BeginInvoke<SimpleDelegate>(SendModifications);
            }
        }
        private void SendModifications()
        {
            _Invoked = false;
            if (_ChangedAll)
            {
                for (int c = 0; c < Rows.Count; ++c)
                {
                    // Rows beyond the end of the list are refreshed with default(T). For example,
                    // with 3 rows and 2 items, row 2 gets default(T).
                    SendModifications(Rows[c], c < List.Count ? List[c] : default(T));
                }
                // Reallocates the flags to the new list size, which turns per-item tracking in
                // OnListChanged back on.
                _ChangedItems = new bool[List.Count];
            }
            else
            {
                int MinCount = Math.Min(List.Count, Rows.Count);
                if (MinCount <= _ChangedItems.Length)
                {
                    for (int c = 0; c < MinCount; ++c)
                    {
                        if (_ChangedItems[c])
                        {
                            SendModifications(Rows[c], List[c]);
                            _ChangedItems[c] = false;
                        }
                    }
                }
            }
            _ChangedAll = false;
            _LastCount = List.Count;
        }
        private void SendModifications(TableRow<T> Row, T item)
        {
            Row.Refresh(item);
        }
        public virtual void Dispose()
        {
            List.ListChanged -= OnListChanged;
            if (CreatedList)
            {
                List.Dispose();
            }
        }
        public string Name { get; }

        private int _CellCounter = 0;
        private int _LastCount;

        public virtual void Add(AdvisedValue value)
        {
            ++_CellCounter;
        }
        public virtual void Remove(AdvisedValue value)
        {
            --_CellCounter;
        }
        public virtual bool IsEmpty { get { return _CellCounter == 0; } }
    }
}
