/*
 * Quote view with seven columns of today's activity, where the fourth column switches between
 * prior settlement and close.
 */
using System.Collections.Generic;
using TORLAFEN.UI.View;
using TORLAFEN.Data;
using TORLAFEN.UI;

namespace TORLAFEN.API.UI.Views
{
    public class TodaysActivityView : BaseQuotesView
    {
        private IColumn<Contract>[] settleColumns;
        private IColumn<Contract>[] closeColumns;

        public TodaysActivityView()
        {
            // The two arrays share the same column objects except the fourth, so switching layouts
            // reuses them; the view starts with the settlement layout.
            settleColumns = new IColumn<Contract>[] { this["Open"], this["High"], this["Low"], this["Prior Settle"], this["Chg"], this["Chg%"], this["TotalVol"] };
            closeColumns = new IColumn<Contract>[] { this["Open"], this["High"], this["Low"], this["Close"], this["Chg"], this["Chg%"], this["TotalVol"] };
            FillColumns(true);
        }

        /// <summary>
        /// Replaces all visible columns: true selects Prior Settle and false selects Close.
        /// </summary>
        public void FillColumns(bool settle)
        {
            Columns.Clear();
            Columns.AddRange(settle ? settleColumns : closeColumns);
        }
    }
}
