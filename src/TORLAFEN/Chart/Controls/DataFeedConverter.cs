/*
 * Supplies a property grid with the series an indicator may take as input, as a drop-down list
 * whose entries are the only allowed values. The static GetStandardValues builds the list from the
 * indicator's profile. For stock-scale inputs the list holds the profile's source titles. For
 * other inputs it holds every other time series that passes a chain of filters. IsSourceAvailable
 * reuses the list to tell whether any input exists.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using TORLAFEN.Chart.Details;
namespace TORLAFEN.Chart.Controls {
	class DataFeedConverter: TypeConverter{
		public static bool IsSourceAvailable(Indicator Indicator) {
			return GetStandardValues(Indicator).Count > 0;
		}
		public static List<string> GetStandardValues(Indicator Indicator) {
			List<string> Items = new List<string>();
			ChartProfile Profile = Indicator.Profile;
			if(Indicator.Attribute.SourceScale == AreaScale.Stock) {
				foreach(HistoryTimeSeries Series in Profile.Sources)
					Items.Add(Series.Title);
			} else {
				var Scale = Indicator.Initialized ? Indicator.Scale : Indicator.Attribute.ResultScale;
				string[] Categories = new string[0];
				if(!string.IsNullOrEmpty(Indicator.Attribute.SourceCategories))
					Categories = Indicator.Attribute.SourceCategories.Split(new char[] { ',' });
				// A series is listed only if every nested test passes. It must not be the
				// indicator itself and must pass a scale test tied to ResultScale and
				// initialisation. Its scale must match SourceScale unless that is Any. The
				// indicator must not already be a source for it. Its category must appear in the
				// comma-separated SourceCategories, when any are given.
				foreach(TimeSeriesBase ts in Profile.TimeSeries)
					if((object)ts != (object)Indicator)
						if(Indicator.Attribute.ResultScale == AreaScale.Any && ts.Scale == Indicator.Scale || 
							(Indicator.Attribute.ResultScale != AreaScale.Any || !Indicator.Initialized ||
							Indicator.AreaProfile == null))
						if(Indicator.Attribute.SourceScale == AreaScale.Any || ts.Scale == Indicator.Attribute.SourceScale)
							if(!Indicator.IsSourceFor(ts))
								if(Categories.Length == 0 || Array.IndexOf(Categories, ts.Attribute.Category) > -1)
									if(ts.SubSeries.Count > 1 || ts.MainSeries.CountY > 1) {
										// A series with several sub-series or Y values yields one
										// entry per value of each visible sub-series, as
										// "valueName:title". A single-valued series yields just
										// its title.
										foreach(DataSeries Series in ts.SubSeries)
											if(Series.Visible)
												for(int i = 0, Count = Series.CountY; i < Count; i ++) {
													string name = Series.YValueNames[i];
													Items.Add(name + ":" + ts.Title);
												}
									} else
										Items.Add(ts.Title);
			}
			return Items;
		}

		public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context) {
			Indicator Ind = context.Instance as Indicator;
			return new StandardValuesCollection(GetStandardValues(Ind));
		}

		/// <summary>
		/// True restricts the grid to the listed names.
		/// </summary>
		public override bool GetStandardValuesExclusive(ITypeDescriptorContext context) {
			return true;
		}

		public override bool GetStandardValuesSupported(ITypeDescriptorContext context) {
			return true;
		}
		
		/// <summary>
		/// Strings pass through unchanged, and null becomes an empty name.
		/// </summary>
		public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value) {
			if(value is string) return value;
			if(value == null) return string.Empty;
			return base.ConvertFrom(context, culture, value);
		}
	
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) {
			if (sourceType == typeof(string)) return true;
			return base.CanConvertFrom (context, sourceType);
		}
	}
}
