/*
 * Base user control for charts; each subclass must redraw itself from the given sequence of trades
 * in ReloadChart.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using TORLAFEN.API.UI.Classes;

namespace TORLAFEN.API.UI.Controls
{
    public abstract class PresentationChartControlBase : UserControl
    {
        public abstract void ReloadChart(IEnumerable<ITrade> trades);

    }
}
