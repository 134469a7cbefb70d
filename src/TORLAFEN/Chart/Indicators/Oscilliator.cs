using System;
using System.Drawing;
using TORLAFEN.Chart.BaseSeries;
using TORLAFEN.Chart.Details;
using System.ComponentModel;
using TORLAFEN.UI;

namespace TORLAFEN.Chart.Indicators
{

	/// <summary>
	/// Price Oscillator shows the difference between a fast and a slow moving average.
	/// </summary>
    [TimeSeries("Price Oscillator", "PO", "Oscillator", AreaScale.Free, SourceScale = AreaScale.Price)]
    public class Oscilliator : Indicator
    {
        private int _FastWindow = 9;
        private int _SlowWindow = 26;
		private bool _Percentage=true;
		private MovingAverageType _MovingAverage;
		private PeriodicIndicator _Slow;
		private PeriodicIndicator _Fast;

		/// <summary>
		/// Returns the style for the DataSeries of the oscillator
		/// </summary>
		protected internal override DataSeries[] DefaultSubseries
		{
			get { return new DataSeries[]{new DataSeries(this,"PO",System.Drawing.Color.Red)}; }
		}
        /// <summary>
		/// Window size of fast  moving average. 
        /// </summary>
        [XmlSerializable]
        [Description("Window size of fast moving average")]
        [Category("Periods")]
        [DisplayName("Fast")]
        public int FastWindow
        {
            get
            {
                return _FastWindow;
            }

            set
            {
                if (_FastWindow != value)
                {
                    _FastWindow = value;
                    OnChanged(DataChangedMode.Insert);
                }
            }
        }

		/// <summary>
		/// Window size of slow moving average
		/// </summary>
        [XmlSerializable]
        [Description("Window size of slow moving average")]
        [Category("Periods")]
        [DisplayName("Slow")]
        public int SlowWindow
        {
            get
            {
                return _SlowWindow;
            }

            set
            {
                if (_SlowWindow != value)
                {
                    _SlowWindow = value;
                    OnChanged(DataChangedMode.Insert);
                }
            }
        }

		/// <summary>
		/// Type of moving average. 
		/// You can use Exponential Moving Average to calculate Smoothed Oscillator
		/// </summary>
		[XmlSerializable]
		[DisplayName("MA")]
		[Description("Type of moving average. You can use Exponential Moving Average to calculate Smoothed Oscillator")]
		[Category("Data")]
		public MovingAverageType MovingAverage
		{
			get { return _MovingAverage;}
			set
			{
				if(_MovingAverage!=value)
				{
					// Cached averages are dropped so the next access builds them with the new
					// average type.
					_Slow=null;
					_Fast=null;
					_MovingAverage=value;
					OnChanged(DataChangedMode.Insert);
				}
			}
		}

		/// <summary>
		/// The Price Oscillator can display the difference as percentages or as points.
		/// </summary>
		[XmlSerializable]
		[Description("The Price Oscillator can display the difference between the two moving averages as either points or percentages")]
		[Category("Data")]
		public bool Percentage
		{
			get { return _Percentage; }
			set { if(_Percentage!=value)
				  {
					_Percentage=value;
					OnChanged(DataChangedMode.Insert);
				  }
			}
		}

		/// <summary>
		/// Unknown enum values fall back to a simple moving average.
		/// </summary>
		private PeriodicIndicator createMA()
		{
			switch (MovingAverage)
			{
				case MovingAverageType.Simple: return new MovingAverage();
				case MovingAverageType.Exponential: return new ExponentialMovingAverage();
				case MovingAverageType.Triangular: return new TriangularMovingAverage();
				case MovingAverageType.Weighted: return new WeightedMovingAverage();
				default: return new MovingAverage();
			}
		}

		private PeriodicIndicator Slow
		{
			get 
			{
				if(_Slow==null)
					_Slow=createMA();
				return _Slow;
			}
		}

		private PeriodicIndicator Fast
		{
			get 
			{
				if(_Fast==null)
					_Fast=createMA();
				return _Fast;
			}
		}

		/// <summary>
		/// Calculates the Oscillator for the period between arg.Start and arg.End
		/// using the values passed in arg.Input.
		/// </summary>
        public override void Recalculate(RecalculateArg arg)
        {
			int start=arg.Start;
			int end=arg.End;
			// Window sizes are pushed on every recalculation, so changing FastWindow or SlowWindow
			// needs no rebuild of the cached averages.
			Slow.Window=SlowWindow;
			Fast.Window=FastWindow;
			// The buffer covers start through End inclusive, e.g. start 10 and End 19 gives 10
			// slots indexed from 10.
			TORLAFEN.Chart.BaseSeries.Series slow=new TORLAFEN.Chart.BaseSeries.SimpleSeries(new double[arg.End-start+1],start);
			Slow.Recalculate(new RecalculateArg(arg.Input,slow,arg.Stock,arg.Start,arg.End));
			TORLAFEN.Chart.BaseSeries.Series fast=new TORLAFEN.Chart.BaseSeries.SimpleSeries(new double[arg.End-start+1],start);
			Fast.Recalculate(new RecalculateArg(arg.Input,fast,arg.Stock,arg.Start,arg.End));
			// The loop stops before end, so index end gets no output value.
			for(int i=start;i<end;i++)
			{
				double fastValue=fast[i,SeriesOrder.Direct];
				double slowValue=slow[i,SeriesOrder.Direct];
				double delta=fastValue-slowValue;
				// Percent mode scales by the slow average, e.g. fast 105 and slow 100 gives 5
				// percent; a zero slow value yields 0 instead of dividing by zero.
				if(Percentage)
				{
					if(slowValue!=0)
						delta=100*delta/(slowValue);
					else
						delta=0;
				}
				arg.RArray[i,0]=delta;
			}	
        }
    }
}
