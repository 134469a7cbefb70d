/*
 * Points at one Y value of a DataSeries and its owning time series. Title, equality and hashing
 * all come from the title text, so two references with the same title are equal.
 */
using System;
using TORLAFEN.Chart.Details;
using TORLAFEN.Chart.BaseSeries;
using TORLAFEN.UI;
using TORLAFEN.Data;
using System.Xml.Serialization;

namespace TORLAFEN.Chart
{
	public class SeriesReference
	{
		public readonly TimeSeriesBase TimeSeries;
		public readonly Details.DataSeries DataSeries;
		int _YIndex;
		public SeriesReference(Details.DataSeries Series, int YIndex)
		{
			TimeSeries = Series.TimeSeries;
			DataSeries = Series;
			_YIndex = YIndex;
		}

		public SeriesReference(Details.DataSeries Series) : this(Series, 0) { }

		/// <summary>
		/// A negative stored index reads as 0 here, while Title and OldTitle still check the raw
		/// value.
		/// </summary>
		public int YIndex { get { return this._YIndex <= -1 ? 0 : _YIndex; } }

		public string Title
		{
			get
			{
				if (_YIndex > -1)
				{
					// A Y name is prefixed only when the series has several Y values or subseries,
					// e.g. "High:S"; OldTitle gives "S.High" instead.
					if (DataSeries.CountY > 1 || TimeSeries.SubSeries.Count > 1)
					{
						string yValueName = DataSeries.YValueNames[YIndex];
						return yValueName + ":" + TimeSeries.Title;
					}
				}
				return TimeSeries.Title;
			}
		}

		internal string OldTitle
		{
			get
			{
				if (_YIndex > -1)
				{
					if (DataSeries.CountY > 1 || TimeSeries.SubSeries.Count > 1)
					{
						string yValueName = DataSeries.YValueNames[YIndex];
						return TimeSeries.Title + "." + yValueName;
					}
				}
				return TimeSeries.Title;
			}
		}

		public override string ToString()
		{
			return Title;
		}

		public double this[int backindex]
		{
			get
			{
				// backindex 0 is the last point; indexes at or past Count give NaN.
				if (backindex < DataSeries.Count)
					return DataSeries[DataSeries.Count - backindex - 1][YIndex];
				return double.NaN;
			}
		}

		public static implicit operator double(SeriesReference SeriesRef)
		{
			// Converts to the latest value.
			return SeriesRef[0];
		}

		public override bool Equals(object obj)
		{
			return obj is SeriesReference && ToString() == obj.ToString();
		}

		public override int GetHashCode()
		{
			return this.ToString().GetHashCode();
		}
	}
}
