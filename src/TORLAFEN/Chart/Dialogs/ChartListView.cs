/*
 * A list view of TimeframeItem rows that can add one extra column for each indicator name
 * collected by its TimeframeItems list.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using TORLAFEN.UI.View;
using TORLAFEN.Chart.Details;

namespace TORLAFEN.Chart.Dialogs
{
    internal class ChartListView : ExtListView<TimeframeItem, TimeframeItems, TimeframeView>
    {
        public ChartListView()
            : base()
        {
        }

        /// <summary>
        /// List.PreLoad must run first. Column i gets index i, so the column order matches both
        /// Names and each item's Indicators array.
        /// </summary>
        public void CreateIndicatorColumns()
        {
            for (int i = 0; i < List.Names.Count; i++)
            {
                string Name = List.Names[i].Key;
                ColumnView.AddColumns(new TimeframeView.IndicatorColumn(Name, List, i));
            }
        }
    }
}
