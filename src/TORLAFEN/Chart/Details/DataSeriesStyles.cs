/*
 * A list of named subseries styles that can be built from every subseries of a TimeSeriesBase and
 * looked up by name.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using TORLAFEN.Chart.Details;

namespace TORLAFEN.Chart.Details
{
    [System.ComponentModel.Editor(typeof(TORLAFEN.Chart.Controls.SubseriesSettingsEditor), typeof(System.Drawing.Design.UITypeEditor))]
    public class DataSeriesStyles : System.Collections.Generic.List<SubseriesDef>
    {
        public DataSeriesStyles() { }
        public DataSeriesStyles(TimeSeriesBase tsb)
        {
            foreach (DataSeries ds in tsb.SubSeries)
                Add(new SubseriesDef(ds));
        }

        public ChartStyle this[string Name]
        {
            get
            {
                // Linear, case-sensitive match that returns the first entry with this name, or
                // null if none matches.
                foreach (SubseriesDef ss in this)
                    if (ss.Name == Name)
                        return ss.Properties;
                return null;
            }
        }
    }
}
