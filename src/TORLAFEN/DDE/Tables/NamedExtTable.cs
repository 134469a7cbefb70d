/*
 * A table whose rows are addressed by item name. Find resolves a name to an item, and each
 * resolved item gets one row in Rows and one entry in List at the same index. Adding a cell
 * creates the row on first use, and removing the last cell of a row drops both the row and the
 * item. The constructor hooks the supplied login event, and Dispose unhooks it.
 */
using BRIRETO.CommLib;
using TORLAFEN.API;
using TORLAFEN.UI.View;

namespace TORLAFEN.DDE.Tables
{
    internal abstract class NamedExtTable<T, ListT, ViewT> : ExtTable<T, ListT, ViewT>
        where T : class
        where ListT : UI.View.BaseExtList<T>, new()
        where ViewT : ExtView<T>, new()
    {
        private readonly IOnLoginCompleteEvent _onLoginCompleteEvent;

        protected NamedExtTable(string name, IOnLoginCompleteEvent onLoginCompleteEvent) : base(name)
        {
            _onLoginCompleteEvent = onLoginCompleteEvent;
            _onLoginCompleteEvent.OnLoginComplete += Global_OnLoginComplete;
        }
        public override void Dispose() {
            _onLoginCompleteEvent.OnLoginComplete -= Global_OnLoginComplete;
            base.Dispose();
        }
        /// <summary>
        /// After a new login the list is rebuilt from current data. Rows whose name no longer
        /// resolves are dropped, and the loop steps back one after RemoveAt so the next row is not
        /// skipped.
        /// </summary>
        protected virtual void Global_OnLoginComplete() {
            List.Clear();
            for (int i = 0; i < Rows.Count; i++) {
                Find(Rows[i].Name).Match(item => { List.Add(item); }, () => { Rows.RemoveAt(i); i--; });
            }
        }
        public override void Add(AdvisedValue value) {
            // An unknown name raises a DDEException instead of creating an empty row.
            Find(value.Name).Match(item => {
                Add(item, value.ParamStr, value, value.Name);
            }, () => { throw new DDEException("Unknown identifier: {0}", value.Name); });            
        }
        public void Add(T item, string columnName, AdvisedValue value, string name)
        {
            // A ?v suffix asks for the raw value. For example, Price?v looks up column Price with
            // RawValue set, while the error message still shows the full parameter text.
            bool RawValue = columnName.EndsWith("?v");
            if (RawValue)
            {
                columnName = columnName.Substring(0, columnName.Length - 2);
            }
            IColumn<T> Column = View[columnName];
            if (Column == null)
            {
                throw new DDEException("Unknown column: {0}", value.ParamStr);
            }
            // The cell counter rises only after the column is found.
            base.Add(value);
            int Index = List.IndexOf(item);
            TableRow<T> Row;
            if (Index == -1)
            {
                // Appending to Rows and List together keeps row i paired with List[i].
                Row = new TableRow<T>(name);
                Rows.Add(Row);
                List.Add(item);
            }
            else
            {
                Row = Rows[Index];
            }
            TableCell<T> Cell = new TableCell<T>(value, Column, RawValue);
            Row.Cells.Add(Cell);
            Cell.Refresh(item);
        }

        protected abstract Maybe<T> Find(string id);

        public override void Remove(AdvisedValue value)
        {
            Maybe<T> OptionalItem = Find(value.Name);
            if (!OptionalItem.HasValue)
            {
                return;
            }
            int Index = List.IndexOf(OptionalItem.Value);
            // An item missing from the list gives -1 here and is skipped by this check.
            if (Index < 0 || Index >= Rows.Count)
            {
                return;
            }
            // The column does not matter here, because cell equality compares only the
            // AdvisedValue.
            TableCell<T> Cell = new TableCell<T>(value, null, false);
            if (!Rows[Index].Cells.Remove(Cell))
            {
                return;
            }
            base.Remove(value);
            if (Rows[Index].Cells.Count != 0)
            {
                return;
            }
            // Removing the item and its row at the same index keeps both collections aligned.
            List.RemoveAt(Index);
            Rows.RemoveAt(Index);
        }
    }
}
