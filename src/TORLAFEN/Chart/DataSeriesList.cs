/*
 * Holds a chart's data series; the string indexer returns the first series whose Name matches,
 * otherwise the default value.
 */
using System.Collections.Generic;
using TORLAFEN.Chart.Details;

namespace TORLAFEN.Chart
{
    internal class DataSeriesList : List<DataSeries>
    {
        public DataSeries this[string Name]
        {
            get { return this.Find(delegate(DataSeries ES) { return ES.Name == Name; }); }
        }
    }
}
