/*
 * Records one outcome of a test sweep: an action label plus a snapshot of every swept parameter's
 * value at that step. Results sort in creation order. For each suite, the results view rebuilds
 * its columns: a fixed Level column, then one ParamColumn per parameter that reads Data at that
 * parameter's index.
 */
using System;
using TORLAFEN.UI.View;
using BRIRETO.Filtering.Fields;
using BRIRETO.Filtering.Filters;

namespace TORLAFEN.API.UI.DailyLossLimit
{
	public class AutoLiqResult : IComparable<AutoLiqResult>
    {
        private static int counter;
        /// <summary>
        /// Each instance takes the next number from the shared static counter. CompareTo uses this
        /// number, so sorting keeps creation order.
        /// </summary>
        private int id = counter++;
        public readonly string Level;
        public readonly object[] Data;

        public AutoLiqResult(TestSuit suit, string level)
        {
            Level = level;
            // Data[i] matches suit.Params[i], and ParamColumn depends on this alignment. The
            // values are boxed doubles read from Value.
            Data = new object[suit.Params.Count];
            int i = 0;
            foreach (AutoLiqParam param in suit.Params)
                Data[i++] = param.Value;
        }

        #region IComparable<AutoLiqResult> Members

        public int CompareTo(AutoLiqResult other)
        {
            return id.CompareTo(other.id);
        }

        #endregion
    }

    public class AutoLiqTestResultsListView : ExtListView<AutoLiqResult, AutoLiqResultExtList, AutoLiqResultExtView>
    {
        internal void CreateColumns(TestSuit suit)
        {
            // Clearing the column states and resetting to the Level column first keeps parameter
            // columns from an earlier suite out of the view.
            ColumnStates.Clear();
            ColumnView.ConstColumns();
            for (int i = 0; i < suit.Params.Count; i++)
            {
                string name = suit.Params[i].Name;
                ColumnView.AddColumns(new AutoLiqResultExtView.ParamColumn(name, i));
            }
            ResetView();
        }
    }

    public class AutoLiqResultExtList : ExtList<AutoLiqResult>
    {
    }

    public class AutoLiqResultExtView : ExtView<AutoLiqResult>
    {
        private class LevelColumn : ExtView<AutoLiqResult>.Column<string>
        {
            public LevelColumn()
                : base("Level")
            {
            }

            public override string GetString(AutoLiqResult item)
            {
                return base.GetString(item);
            }
        }

        public class ParamColumn : ExtView<AutoLiqResult>.Column<object>
        {
            private readonly int Index;

            public ParamColumn(string name, int index)
                : base(name, Singleton<Formatter<object>>.Instance, (Field<AutoLiqResult, object>.ReadCallback)null)
            {
                Index = index;
            }

            public override object Get(AutoLiqResult item)
            {
                return item.Data[Index];
            }

           public override string GetString(AutoLiqResult item)
            {
                return base.GetString(item);
            }
        }

        public AutoLiqResultExtView()
        {
            ConstColumns();
        }

        internal void ConstColumns()
        {
            Columns.Clear();
            AddColumns(
                new LevelColumn()
            );
        }
    }
}
