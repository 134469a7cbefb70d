/*
 * Holds one price bar: open, high, low and close prices, tick volume, a start time from Timed and
 * a close timestamp. A bar can be built from a single price, from a smaller bar placed at a new
 * start time, or from an API bar. AddBar merges later bars into it. Owns tests whether a time
 * falls inside the bar's period.
 */
using System;
using API_Bar = TORLAFEN.API.Bar;

namespace TORLAFEN.Chart.Details
{
    public class Bar : Timed, IAssignable<Bar>
    {
        private const double InvalidPrice = 100000;

        /// <summary>
        /// Stays DateTime.MaxValue only for a bar made by the parameterless constructor; every
        /// other constructor sets it.
        /// </summary>
        public DateTime CloseTimestamp = DateTime.MaxValue;
        
        /// <summary>
		/// the closing price
		/// </summary>
        public double Close;

        /// <summary>
        /// the high price
        /// </summary>
        public double High;

        /// <summary>
        /// the low price
        /// </summary>
        public double Low;

        /// <summary>
        /// the opening price
        /// </summary>
        public double Open;

        /// <summary>
        /// the tick volume
        /// </summary>
        public int Volume;

        public Bar()
            : base()
        {
        }

        public Bar(DateTime Time, double Price, int Volume)
            : base(Time)
        {
            Open = High = Low = Close = Price;
            this.Volume = Volume;
            CloseTimestamp = Time;
        }

        /// <summary>
        /// Time comes from the argument, while prices, volume and close timestamp come from
        /// SmallBar, because Assign leaves Time untouched.
        /// </summary>
        public Bar(DateTime Time, Bar SmallBar)
            : base(Time)
        {
            Assign(SmallBar);
            CloseTimestamp = SmallBar.CloseTimestamp;
        }

        public Bar(API_Bar Bar)
            : base(Bar.Timestamp)
        {
            Close = Bar.Close;
            High = Bar.High;
            Low = Bar.Low;
            Open = Bar.Open;
            Volume = Bar.Volume;
            CloseTimestamp = Bar.Timestamp;
        }

        /// <summary>
        /// Uses a half-open period. With Time 10:00 and Minutes 5, both 10:00 and 10:04:59 are
        /// owned, but 10:05 belongs to the next bar.
        /// </summary>
        public bool Owns(int Minutes, DateTime Time)
        {
            DateTime EndTime = this.Time.AddMinutes(Minutes);
            return (this.Time <= Time) && (Time < EndTime);
        }

        public void AddBar(Bar Bar)
        {
            AddBar(Bar, Bar.Volume);
        }

        /// <summary>
        /// Open is kept and Close is taken from the newer bar. High and Low widen to cover both
        /// bars. The Volume argument is added instead of Bar.Volume.
        /// </summary>
        public void AddBar(Bar Bar, int Volume)
        {
            Close = Bar.Close;
            High = Math.Max(High, Bar.High);
            Low = Math.Min(Low, Bar.Low);
            this.Volume += Volume;
        }

        public bool IsValid
        {
            get
            {
                return true;
            }
        }

        public new int CompareTo(Bar other)
        {
            return base.CompareTo(other);
        }
		
		/// <summary>
		/// Copies everything except Time, so the receiving bar keeps its own start time.
		/// </summary>
		public void Assign(Bar bar)
		{
			Close = bar.Close;
            High = bar.High;
            Low = bar.Low;
            Open = bar.Open;
            Volume = bar.Volume;
            CloseTimestamp = bar.CloseTimestamp;
		}
    }
}
