/*
 * One named table row holding its cells; Refresh passes the item to every cell in list order.
 */
using System.Collections.Generic;

namespace TORLAFEN.DDE.Tables
{
    internal class TableRow<T>
    {
        public string Name;
        public readonly List<TableCell<T>> Cells = new List<TableCell<T>>();

        public TableRow(string name)
        {
            Name = name;
        }

        public void Refresh(T item)
        {
            foreach (TableCell<T> cell in Cells)
                cell.Refresh(item);
        }
    }
}
