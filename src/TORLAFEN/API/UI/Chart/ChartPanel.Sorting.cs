/*
 * Orders the chart panel's tool strips and configuration objects for display. Docked and floating
 * tool strips are merged and follow a fixed name order. Configuration objects keep their base
 * order, and the trading configuration is appended last when trading is on.
 */
using System;
using System.Collections.Generic;
using System.IO;
using TORLAFEN.Chart;
using TORLAFEN.Chart.Controls;
using TORLAFEN.UI;
using TORLAFEN.UI.Layout;

namespace TORLAFEN.API.UI.Chart
{
    [BusinessPanel("Charts", MultipleMode = MultipleMode.Multiple, NewViewRequest = "CreateNewView", ActivateInForm = true, DefaultWidth=800, DefaultHeight=500)]
    public partial class ChartPanel : SimpleChartPanel
    {
        IEnumerable<ToolStrip> GetSortedToolStrips()
        {
            // Strips whose DisplayText is not in this list get index -1, so they sort before every
            // listed strip and alphabetically among themselves; e.g. "Custom" precedes "File",
            // which precedes "Standard".
            string[] sorting = new string[] { "File", "View", "Trade Mode", "Insert", "Preferences", "Toolbox", "Standard" };
            var toolStrips = new List<ToolStrip>(DockContainer.ToolStrips);
            toolStrips.AddRange(DockContainer.FloatingToolStrips);
            toolStrips.Sort((l, r) =>
                {
                    int el = Array.IndexOf(sorting, l.DisplayText);
                    int er = Array.IndexOf(sorting, r.DisplayText);
                    if (el == er)
                        return l.DisplayText.CompareTo(r.DisplayText);
                    else
                        return el.CompareTo(er);
                });
            foreach (ToolStrip toolstrip in toolStrips)
                yield return toolstrip;
        }

        IEnumerable<EditableObject> GetSortedConfigurationObjects()
        {
            // repositioning the TradingConfiguration at the end 
            foreach (EditableObject obj in baseObjects)
                yield return obj;

            // A new wrapper around the trading configuration is created on each enumeration.
            if (TradingEnabled)
                yield return new EditableObject(TradingChartConfig);
        }
    }
}
