/*
 * Series adapters that build new series from existing ones without copying data. Each indexer read
 * goes to the wrapped series when it is called. FunctionalSeries and ConstFunctionalSeries combine
 * values bar by bar through a delegate. OffsetSeries shifts bars, ConstSeries yields one value for
 * any bar, and SimpleSeries reads a plain array. ResultSeries and InputSeries read one Y value of
 * a DataSeries through a SeriesReference. PointStyles lets each of them expose per-bar styles: it
 * turns a bar in either SeriesOrder into a direct index with the owning series' ToDirectIndex,
 * then asks an IPointStyles source in Direct order.
 */
using System;
using TORLAFEN.Chart.Details;
using TORLAFEN.UI;

namespace TORLAFEN.Chart.BaseSeries
{
    /// <summary>
    /// Per-bar style adapter. The indexer converts the bar with series.ToDirectIndex and always
    /// queries aggregated in Direct order, so aggregated never has to handle Back order itself.
    /// </summary>
    public class PointStyles : IPointStyles
    {
        private readonly Series series;
        private readonly IPointStyles aggregated;
        public PointStyles(Series series, IPointStyles aggregated)
        {
            this.series = series;
            this.aggregated = aggregated;
        }
        /// <summary>
        /// Uses the series itself as the style source through an "as" cast, so aggregated is null
        /// when the series does not implement IPointStyles.
        /// </summary>
        public PointStyles(Series series) : this(series, series as IPointStyles) { }

        #region IPointStyles Members

        public DataPointStyle this[int Bar, SeriesOrder SeriesOrder]
        {
            get 
            {
                return aggregated[series.ToDirectIndex(Bar, SeriesOrder), SeriesOrder.Direct];
            }
        }

        #region Typecasts
        /// <summary>
        /// Value is bar 0 in Back order, and Color and Width read and write that point's style.
        /// </summary>
        public DataPointStyle Value
        {
            get { return this[0, SeriesOrder.Back]; }
        }

        public System.Drawing.Color Color
        {
            get { return this.Value.Color; }
            set { this.Value.Color = value; }
        }

        public int Width
        {
            get { return this.Value.Width; }
            set { this.Value.Width = value; }
        }
        #endregion

        #endregion
    }

    /// <summary>
    /// Combines two series: each bar's value is _Operation(s1[bar], s2[bar]) in the caller's order.
    /// </summary>
    public class FunctionalSeries : Series
    {
        protected readonly Series _S1;
        protected readonly Series _S2;
        readonly OperationDelegate _Operation;
        public delegate double OperationDelegate(double value1, double value2);
        public FunctionalSeries(Series s1, Series s2, OperationDelegate operation, string format)
        {
            _S1 = s1;
            _S2 = s2;
            _Operation = operation;
            // The format gets {0} and {1} for the operand texts and is wrapped in parentheses,
            // e.g. "{0}+{1}" with texts A and B gives "(A+B)", so nested expressions stay grouped.
            _TextFormat = "(" + format + ")";
        }

        readonly string _TextFormat;
        #region BaseEnumerator Members
        public override string Text
        {
            get { return string.Format(_TextFormat, _S1.Text, _S2.Text); }
        }

        public override int Length
        {
            // Takes the longer of the two lengths.
            get { return Math.Max(_S1.Length, _S2.Length); }
        }

        public override PointStyles PointStyles
        {
            get { throw new Exception("This property is not implemented"); }
        }

        public override ITimeArr Timestamps
        {
            // Timestamps come from the first operand only.
            get { return _S1.Timestamps; }
        }

        public override double this[int Bar, SeriesOrder SeriesOrder]
        {
            get
            {
                double v1 = _S1[Bar, SeriesOrder];
                double v2 = _S2[Bar, SeriesOrder];

                // NaN is returned only when both inputs are NaN. A single NaN counts as 0, so NaN
                // and 5 under addition give 5.
                if (double.IsNaN(v1) && double.IsNaN(v2))
                    return double.NaN;
                if (double.IsNaN(v1))
                    v1 = 0;
                if (double.IsNaN(v2))
                    v2 = 0;

                return _Operation(v1, v2);
            }
            set
            {
                throw new Exception("The method or operation is not implemented.");
            }
        }
        #endregion
    }

    /// <summary>
    /// Pass-through base for single-series adapters. Every member forwards to Original. The indexer
    /// first maps the bar through this object's virtual ToDirectIndex, so a subclass that overrides
    /// it (as OffsetSeries does) changes which Original bar is used.
    /// </summary>
    public class WrappedSeries : Series
    {
        protected readonly Series Original;
        protected WrappedSeries(Series Original)
        {
            this.Original = Original;
        }

        public override string Text
        {
            get { return Original.Text; }
        }

        public override int Length
        {
            get { return Original.Length; }
        }

        public override PointStyles PointStyles
        {
            get { return Original.PointStyles; }
        }

        public override ITimeArr Timestamps
        {
            get { return Original.Timestamps; }
        }

        public override double this[int Bar, SeriesOrder SeriesOrder]
        {
            get
            {
                Bar = ToDirectIndex(Bar, SeriesOrder);
                return Original[Bar, SeriesOrder.Direct];
            }
            set
            {
                Bar = ToDirectIndex(Bar, SeriesOrder);
                Original[Bar, SeriesOrder.Direct] = value;
            }
        }

        public override bool IsEmpty(int PointDirectIndex)
        {
            return this.Original.IsEmpty(PointDirectIndex);
        }
    }

    /// <summary>
    /// Combines one series with a constant. The series value is always the first argument and
    /// Constant the second, and a NaN operand becomes 0 first.
    /// </summary>
    public class ConstFunctionalSeries : WrappedSeries
    {
        readonly double Constant;
        readonly FunctionalSeries.OperationDelegate _Operation;
        readonly string TextFormat;
        public ConstFunctionalSeries(Series s, double value, FunctionalSeries.OperationDelegate operation, string format)
            : base(s)
        {
            Constant = value;
            _Operation = operation;
            // With format "{0}*{1}", original text S and constant 2, Text gives "(S*2)".
            TextFormat = "(" + format + ")";
        }

        public override string Text
        {
            get
            {
                return string.Format(TextFormat, Original.Text, Constant);
            }
        }

        public override double this[int Index, SeriesOrder SeriesOrder]
        {
            get
            {
                // Reads Original in the caller's order directly, without going through
                // ToDirectIndex.
                double operand = Original[Index, SeriesOrder];
                if (double.IsNaN(operand))
                    operand = 0;
                return _Operation(operand, this.Constant);
            }
            set
            {
                throw new Exception("Cannot set to array expression");
            }
        }
    }

    /// <summary>
    /// Series whose value is _Value for every bar. It reports Length 1 and acts as its own
    /// IPointStyles and ITimeArr: the stub style and DateTime.MinValue for any bar.
    /// </summary>
    public class ConstSeries : Series, IPointStyles, ITimeArr
    {
        private readonly double _Value;

        public ConstSeries(double value)
        {
            _Value = value;
        }

        #region BaseEnumerator Members

        public override PointStyles PointStyles
        {
            // A new PointStyles is built on each access, with this object as both series and style
            // source.
            get { return new PointStyles(this); }
        }

        public override int Length
        {
            get { return 1; }
        }

        public override string Text
        {
            get { return _Value.ToString(); }
        }

        public override double this[int Bar, SeriesOrder SeriesOrder]
        {
            get
            {
                return _Value;
            }
            // Writes are ignored, so the value stays fixed.
            set
            {
            }
        }

        public override ITimeArr Timestamps
        {
            get { return this; }
        }
        #endregion

        #region IPointStyles Members

        DataPointStyle IPointStyles.this[int Bar, SeriesOrder SeriesOrder]
        {
            get { return DataPointStyle.Stub; }
        }

        #endregion

        #region ITimeArr Members

        DateTime ITimeArr.this[int Bar]
        {
            get { return DateTime.MinValue; }
        }

        #endregion

        /// <summary>
        /// Lets a plain double be passed where a ConstSeries is expected.
        /// </summary>
        public static implicit operator ConstSeries(double value)
        {
            return new ConstSeries(value);
        }
    }

    /// <summary>
    /// Shifts another series by _Offset bars. Text shows it as "S[3]" for offset 3. Values,
    /// emptiness and styles all read the Original bar moved by the offset.
    /// </summary>
    class OffsetSeries : WrappedSeries, IPointStyles
    {
        readonly int _Offset;
        readonly PointStyles _ColorArr;
        public OffsetSeries(Series arr, int offset)
            : base(arr)
        {
            _Offset = offset;
            // Built once over this object; since OffsetSeries implements IPointStyles, the style
            // lookups route through its explicit indexer below.
            _ColorArr = new PointStyles(this);
        }

        public override string Text
        {
            get
            {
                return string.Format("{0}[{1}]", this.Original.Text, this._Offset);
            }
        }

        public override bool IsEmpty(int Bar)
        {
            // Original is asked at Bar - _Offset: with offset 3, bar 10 checks Original bar 7.
            return this.Original.IsEmpty(Bar - _Offset);
        }

        public override int Length
        {
            get { return Original.Length; }
        }

        public override PointStyles PointStyles
        {
            get { return _ColorArr; }
        }

        protected internal override int ToDirectIndex(int Bar, SeriesOrder SeriesOrder)
        {
            // Base conversion first, then the shift: a base direct index of 10 with offset 3
            // becomes 7.
            Bar = base.ToDirectIndex(Bar, SeriesOrder);
            Bar -= _Offset;
            return Bar;
        }

        public override double this[int Bar, SeriesOrder SeriesOrder]
        {
            get
            {
                // Original is read in the same order as the caller; with offset 2, Back bar 0
                // reads Original Back bar 2.
                Bar = OffsetBar(Bar, SeriesOrder);
                return Original[Bar, SeriesOrder];
            }
            set
            {
                Bar = OffsetBar(Bar,SeriesOrder);
                Original[Bar, SeriesOrder] = value;
            }
        }

        /// <summary>
        /// The offset points back in time in either order: in Back order it is added, in
        /// Direct order it is subtracted.
        /// </summary>
        private int OffsetBar(int Bar, SeriesOrder SeriesOrder)
        {
            if (SeriesOrder == SeriesOrder.Back)
                Bar += _Offset;
            else
                Bar -= _Offset;
            return Bar;
        }
        #region IPointStyles Members

        DataPointStyle IPointStyles.this[int Bar, SeriesOrder SeriesOrder]
        {
            get
            {
                // Only non-Direct bars go through ToDirectIndex and so get the offset; a Direct
                // bar is passed to Original's styles as given.
                if (SeriesOrder != SeriesOrder.Direct)
                    Bar = ToDirectIndex(Bar, SeriesOrder);
                return Original.PointStyles[Bar,SeriesOrder.Direct];
            }
        }

        #endregion

        #region Typecasts
        public static implicit operator bool(OffsetSeries x)
        {
            // Any non-zero value counts as true, using the tolerance of TORLAFEN.UI.Tools.EqualDouble.
            return !TORLAFEN.UI.Tools.EqualDouble(x.Value, 0);
        }
        #endregion
    }

    /// <summary>
    /// Series backed by a double array whose first element belongs to bar FirstIndex.
    /// </summary>
    public class SimpleSeries : Series
    {
        readonly double[] UnderlyingData;
        readonly int FirstIndex;

        public SimpleSeries(double[] UnderlyingData, int FirstIndex)
        {
            this.UnderlyingData = UnderlyingData;
            this.FirstIndex = FirstIndex;
        }

        public override string Text
        {
            get { throw new Exception("The method or operation is not implemented."); }
        }

        public override double this[int Index, SeriesOrder SeriesOrder]
        {
            get
            {
                Index = ToDirectIndex(Index, SeriesOrder);
                // Indices before FirstIndex are clamped to the first element, so reads repeat it;
                // writes there are dropped, as those bars hold no data.
                return UnderlyingData[Math.Max(0, Index - FirstIndex)];
            }
            set
            {
                Index = ToDirectIndex(Index, SeriesOrder);
                if (Index >= FirstIndex)
                    UnderlyingData[Index - FirstIndex] = value;
            }
        }

        public override int Length
        {
            // E.g. 100 values with FirstIndex 20 give Length 120.
            get { return UnderlyingData.Length + FirstIndex; }
        }

        public override PointStyles PointStyles
        {
            get { throw new Exception("The method or operation is not implemented."); }
        }

        public override ITimeArr Timestamps
        {
            get { throw new Exception("The method or operation is not implemented."); }
        }

        /// <summary>
        /// Wraps the series as a one-subseries SimpleSeriesArray.
        /// </summary>
        public static explicit operator SimpleSeriesArray(SimpleSeries SimpleSeries)
        {
            return new SimpleSeriesArray(SimpleSeries);
        }
    }

    /// <summary>
    /// Presents one series as a SeriesArray with a single subseries. The int indexer returns it
    /// only for 0 and null otherwise. The string indexer ignores the name, and IndexOf always gives
    /// 0.
    /// </summary>
    public class SimpleSeriesArray : SeriesArray
    {
        readonly Series UnderlyingSeries;
        public SimpleSeriesArray(Series UnderlyingSeries)
        {
            this.UnderlyingSeries = UnderlyingSeries;
        }
        #region ISeriesArray Members

        public Series this[int Subseries]
        {
            get { return Subseries == 0 ? UnderlyingSeries : null; }
        }

        public Series this[string subseries]
        {
            get { return UnderlyingSeries; }
        }

        public double this[int BarDirectIndex, int SubseriesIndex]
        {
            // Goes through the int indexer, so it works only for SubseriesIndex 0.
            get { return this[SubseriesIndex][BarDirectIndex, SeriesOrder.Direct]; }
            set { this[SubseriesIndex][BarDirectIndex, SeriesOrder.Direct] = value; }
        }

        public ITimeArr Timestamps
        {
            get { return UnderlyingSeries.Timestamps; }
        }
        #endregion

        #region SeriesArray Members

        public int IndexOf(string subseries)
        {
            return 0;
        }

        public int SubseriesCount
        {
            get { return 1; }
        }

        #endregion
    }


    /// <summary>
    /// Reads one Y value, SeriesRef.YIndex, of a DataSeries.
    /// </summary>
    class ResultSeries : Series
    {
        public readonly SeriesReference SeriesRef;

        internal ResultSeries(SeriesReference Series)
        {
            this.SeriesRef = Series;
        }

        /// <summary>
        /// A new StockArray is built on every access.
        /// </summary>
        public StockArray Stock { get { return new StockArray(SeriesRef); } }

        public override string Text
        {
            get { return SeriesRef.ToString(); }
        }

        public override double this[int Bar, SeriesOrder SeriesOrder]
        {
            get
            {
                // A single-Y DataSeries handles the bar and order itself. For multi-Y series the
                // bar is made direct, and bars outside 0..Count-1 read as NaN.
                if (SeriesRef.DataSeries.CountY == 1)
                    return SeriesRef.DataSeries[Bar, SeriesOrder];
                Bar = this.ToDirectIndex(Bar, SeriesOrder);
                return (Bar > -1 && Bar < SeriesRef.DataSeries.Count) ? SeriesRef.DataSeries[Bar][SeriesRef.YIndex] : double.NaN;
            }
            set
            {
                if (SeriesRef.DataSeries.CountY == 1)
                    SeriesRef.DataSeries[Bar, SeriesOrder] = value;
                else
                {
                    Bar = this.ToDirectIndex(Bar, SeriesOrder);
                    // Out-of-range writes on multi-Y series are skipped.
                    if (Bar > -1 && Bar < SeriesRef.DataSeries.Count)
						SeriesRef.DataSeries[Bar][SeriesRef.YIndex] = value;
                }
            }
        }

        public override int Length
        {
            get { return SeriesRef.DataSeries.Length; }
        }

        public override PointStyles PointStyles
        {
            get { return SeriesRef.DataSeries.PointStyles; }
        }

        public override ITimeArr Timestamps
        {
            get { return SeriesRef.DataSeries.Timestamps; }
        }
    }

	/// <summary>
	/// ResultSeries that also supplies per-point styles from the DataSeries points.
	/// </summary>
	class InputSeries : ResultSeries, IPointStyles
	{
	    PointStyles _ColorArr;
		protected internal InputSeries(SeriesReference SeriesRef)
			: base(SeriesRef)
		{
		    // Index conversion uses the DataSeries' ToDirectIndex and style lookup uses this
		    // object, so the indexer below is reached in Direct order.
		    _ColorArr = new PointStyles(SeriesRef.DataSeries, this);
		}

	    public override PointStyles PointStyles
	    {
	        get { return _ColorArr; }
	    }

	    public DataPointStyle this[int Bar, SeriesOrder SeriesOrder]
	    {
	        get
	        {
	            Bar = this.ToDirectIndex(Bar, SeriesOrder);
	            // The style is taken from the data point at the converted index.
	            return this.SeriesRef.DataSeries[Bar].Style;
	        }
	    }
	}
}
