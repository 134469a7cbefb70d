using TORLAFEN.Chart.Details;
namespace TORLAFEN.Chart.BaseSeries {
	/// <summary>
	/// Provides access to the result series with a 2-dimentional array-like structure (index and series).
	/// </summary>
	public class ResultArray : TORLAFEN.Chart.BaseSeries.SeriesArray {
		readonly Indicator _TimeSeries;
		readonly int SubseriesOffset;

		/// <summary>
		/// Initializes a new instance of the <see cref="ResultArray" /> class.
		/// </summary>
		/// <param name="Indicator">The time series.</param>
		/// <param name="SubseriesOffset">The subseries offset.</param>
		public ResultArray(Indicator Indicator, int SubseriesOffset)
			: this(Indicator) {
			this.SubseriesOffset = SubseriesOffset;
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="ResultArray" /> class.
		/// </summary>
		/// <param name="Indicator">The time series.</param>
		public ResultArray(Indicator Indicator) {
			this._TimeSeries = Indicator;
		}

		/// <summary>
		/// Gets the number of subseries.
		/// </summary>
		/// <value>The subseries count.</value>
		public int SubseriesCount {
			// With more than one subseries the count comes from the subseries list, otherwise from
			// the Y value count of the main series; the offset is subtracted in both cases, so an
			// offset of 1 on three subseries gives 2.
			get { return (_TimeSeries.SubSeries.Count > 1 ? _TimeSeries.SubSeries.Count : _TimeSeries.MainSeries.CountY) - SubseriesOffset; }
		}

		/// <summary>
		/// Returns the subseries index for the specified subseries.
		/// </summary>
		/// <param name="subseries">The subseries.</param>
		/// <returns></returns>
		public int IndexOf(string subseries) {
			var @ref = _TimeSeries.GetReference(subseries);
			// Returns -1 for an unknown name; a known name gives its index relative to the
			// subseries offset.
			return (@ref != null ? @ref.YIndex - SubseriesOffset : -1);
		}

		/// <summary>
		/// Gets or sets the value at the specified series and series index.
		/// </summary>
		/// <value>The value.</value>
		public double this[int BarDirectIndex, int SubseriesIndex] {
			get {
				// The first index is the bar in direct order, the second the subseries, the
				// reverse of the single-index indexer.
				return this[SubseriesIndex][BarDirectIndex, SeriesOrder.Direct];
			}
			set {
				this[SubseriesIndex][BarDirectIndex, SeriesOrder.Direct] = value;
			}
		}
		/// <summary>
		/// Gets the subseries by its index.
		/// </summary>
		/// <value></value>
		public Series this[int Index] {
			get {
				// A single-valued main series keeps each result in its own subseries; a
				// multi-valued one exposes each Y column through a reference, wrapped anew on
				// every access.
				if (_TimeSeries.MainSeries.CountY == 1)
					return _TimeSeries.SubSeries[Index + SubseriesOffset];
				return new ResultSeries(new SeriesReference(_TimeSeries.MainSeries, Index + SubseriesOffset));
			}
		}
		/// <summary>
		/// Gets the subseries by its name.
		/// </summary>
		/// <value></value>
		public Series this[string Name] {
			get {
				int index = IndexOf(Name);
				if (index < 0)
					throw new System.ArgumentOutOfRangeException("Name");
				return this[index];
			}
		}
		/// <summary>
		/// Gets the time series values.
		/// </summary>
		/// <value>The time series values.</value>
		public ITimeArr Timestamps {
			get { return _TimeSeries.MainSeries.Timestamps; }
		}
	}
}
