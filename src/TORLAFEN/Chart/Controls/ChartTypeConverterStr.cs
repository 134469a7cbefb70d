/*
 * Supplies a property grid dropdown of chart type names as strings, not SeriesChartType values.
 * Every instance gets six fixed types, and a HistoryTimeSeries also gets CandleStick, OHLC and
 * HLC.
 */
namespace TORLAFEN.Chart.Controls
{
  using System;
  using System.Collections.Generic;
  using System.ComponentModel;
  using TORLAFEN.Chart.Details;

    class ChartTypeConverterStr: TypeConverter
    {
        /// <summary>
        /// Maps each chart type to its enum member name, so SeriesChartType.Spline becomes
        /// "Spline".
        /// </summary>
        private static Converter<SeriesChartType, string> cv_chartType = delegate(SeriesChartType t) { return t.ToString(); };
        
        #region Overrides
        public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            List<SeriesChartType> values = new List<SeriesChartType>(new SeriesChartType[] { SeriesChartType.Area, SeriesChartType.Column, SeriesChartType.Line, SeriesChartType.Point, SeriesChartType.Spline, SeriesChartType.StepLine });
            // The three extra types are appended after the six common ones, so the dropdown keeps
            // that order.
            if (context.Instance is HistoryTimeSeries)
                values.AddRange(new SeriesChartType[] { SeriesChartType.CandleStick, SeriesChartType.OHLC, SeriesChartType.HLC });

            List<string> svalues = values.ConvertAll<string>(cv_chartType);
            return new TypeConverter.StandardValuesCollection(svalues);
        }

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            //return true to enable dropdown window
            return true;
        }
        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return true; //if the value is false, can type in the values
        }
        #endregion
    }
}
