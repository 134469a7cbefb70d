/*
 * Lets a property grid edit a SeriesChartType from a string and offer a dropdown of chart types.
 * Only strings are parsed. The list of choices depends on the object being edited, so a series
 * offers only the chart types it reports as available.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using TORLAFEN.Chart.Details;

namespace TORLAFEN.Chart.Controls
{
    class ChartTypeConverter : TypeConverter
    {

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            if (sourceType == typeof(string))
                return true;
            return base.CanConvertFrom(context, sourceType);
        }
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value is string)
            {
                // An empty entry falls back to Line instead of being parsed.
                if (value.ToString() == string.Empty)
                    return SeriesChartType.Line;
                else
                    return TORLAFEN.Enum<SeriesChartType>.Parse(value.ToString());
            }
            return base.ConvertFrom(context, culture, value);
        }

        public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            List<SeriesChartType> values = new List<SeriesChartType>();

            // A TimeSeriesBase offers the types of its main series and a DataSeries offers its
            // own. Any other instance gets a fixed list of six types.
            if (context.Instance is TimeSeriesBase)
                values.AddRange((context.Instance as TimeSeriesBase).MainSeries.AvailableSeriesTypes);
            else
                if (context.Instance is Details.DataSeries)
                    values.AddRange((context.Instance as Details.DataSeries).AvailableSeriesTypes);
                else
                    values.AddRange(new SeriesChartType[] { SeriesChartType.Area, SeriesChartType.Column, SeriesChartType.Line, SeriesChartType.Point, SeriesChartType.Spline, SeriesChartType.StepLine });

            return new TypeConverter.StandardValuesCollection(values);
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
    }
}
