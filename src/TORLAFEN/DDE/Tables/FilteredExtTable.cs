/*
 * A table whose rows are addressed by position. Each advised value names a row index and a column,
 * and rows are created up to that index on demand. The list can be narrowed by a filter expression
 * given at construction.
 */
using TORLAFEN.UI.View;

namespace TORLAFEN.DDE.Tables
{
    internal class FilteredExtTable<T, ListT, ViewT> : ExtTable<T, ListT, ViewT>
        where ListT : ExtList<T>, new()
        where ViewT : ExtView<T>, new()
    {
        public FilteredExtTable(string Name, string Filter) : this(Name, Filter, null) { }
        public FilteredExtTable(string Name, string Filter, SmartFilterDelegate SmartFilter)
            : this(Name, Filter, SmartFilter, null) { }
        public FilteredExtTable(string Name, string Filter,
            SmartFilterDelegate SmartFilter, SmartFilterPostProcessDelegate SmartPostProcess)
            : base(Name, new ListT())
        {
            // A null or empty filter leaves the list unfiltered.
            if (!string.IsNullOrEmpty(Filter))
            {
                var FilterDescription = new TORLAFEN.UI.View.FilterDescription<T>(Filter, View, SmartFilter, SmartPostProcess);
                List.Filter = FilterDescription.CreateFilter();
            }
        }
        public override void Add(AdvisedValue value)
        {
            int Index = value.Index;
            if (Index < 0)
            {
                throw new DDEException("Invalid idenitifier: {0}", value.Name);
            }
            IColumn<T> Column = View[value.ParamStr];
            if (Column == null)
            {
                throw new DDEException("Unknown column: {0}", value.ParamStr);
            }
            // The cell counter rises only after both checks pass, so a failed add leaves IsEmpty
            // unchanged.
            base.Add(value);
            // Pads Rows with unnamed rows. For example, Index 4 with 2 existing rows adds rows 2,
            // 3 and 4.
            CheckCapacity(Index + 1);
            TableCell<T> Cell = new TableCell<T>(value, Column, false);
            Rows[Index].Cells.Add(Cell);
            if (Index < List.Count)
            {
                Cell.Refresh(List[Index]);
            }
            else
            {
                // An index past the end of the list shows the default(T) placeholder until the
                // list grows.
                Cell.Refresh(default(T));
            }
        }
        public override void Remove(AdvisedValue value)
        {
            IColumn<T> Column = View[value.ParamStr];
            if (Column == null)
            {
                return;
            }
            int Index = value.Index;
            if (Index < Rows.Count)
            {
                // A new cell equals the stored one when both wrap the same AdvisedValue, so Remove
                // finds the original. The counter drops only when a cell was actually removed.
                TableCell<T> Cell = new TableCell<T>(value, Column, false);
                if (Rows[Index].Cells.Remove(Cell))
                {
                    base.Remove(value);
                }
            }
        }
        private void CheckCapacity(int Capacity)
        {
            for (int c = Rows.Count; c < Capacity; ++c)
            {
                Rows.Add(new TableRow<T>(string.Empty));
            }
        }
    }
}
