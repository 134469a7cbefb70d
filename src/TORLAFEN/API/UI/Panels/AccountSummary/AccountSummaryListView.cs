/*
 * A generic list view for account summaries that builds one row item per inverse column state.
 * Each caption comes from the column of the same title in m_ColumnView. String-typed columns and
 * titles with no matching column become bold, localized captions. All other columns are indented
 * by three spaces under them.
 */
#region

using System;
using System.Drawing;
using System.Windows.Forms;
using TORLAFEN.UI.View;
using TORLAFEN.UI.Layout;

#endregion

namespace TORLAFEN.API.UI.Panels.AccountSummary
{
    public class AccountSummaryListView<T, ListT, ViewT> : InverseListView<T, ListT, ViewT>
        where T : class
        where ListT : BaseExtList<T>, new()
        where ViewT : ExtView<T>, new()
    {
        protected override ListViewItem GetListViewItem(InverseColumnState state)
        {
            ListViewItem res;
            IColumn<T> col = m_ColumnView[state.Title]; //May be different column
            // A title lookup that finds nothing is treated like a string column: the row is bold
            // and its existing text is passed through Localize.
            if (col == null || col.Type == typeof(string))
            {
                res = base.GetListViewItem(state);
                // Any exception thrown while setting the font or text is swallowed, leaving the
                // item as the base class built it.
                try
                {
                    res.Font = new Font(Font, System.Drawing.FontStyle.Bold);
                    res.Text = col == null ? TORLAFEN.UI.Resources.Localize(res.Text) : col.LocalizedTitle;
                }
                catch (System.Exception)
                {
                }
            }
            else
            {
                res = base.GetListViewItem(state);
                // Example: a numeric column titled Cash gets the caption "   Cash".
                res.Text = "   " + col.LocalizedTitle;
            }
            return res;
        }
    }

    public class AccountSummaryFuturesListView : AccountSummaryListView<Balance, BaseExtList<Balance>, AccountSummaryFuturesView>
    {
    }

    public class AccountSummaryForexListView : AccountSummaryListView<Balance, BaseExtList<Balance>, AccountSummaryForexView>
    {
    }
}
