/*
 * Holds three accumulators that share the ISummator Start/Add protocol: a moving-window sum, an
 * exponential average, and a standard deviation built from two moving sums. Start resets when the
 * requested start precedes the last added index, and returns the index to resume from.
 */
using System;
namespace TORLAFEN.Chart.Indicators
{
    public class Summator :ISummator
	{
		public int Bookmark = int.MaxValue;
		double LastValue	
		{
			get{return buffer[loop_indx];}
			set{buffer[loop_indx] = value;}
		}
		int _Counter;
		double _Sum;
		public double Sum{get{return _Sum;}}
		int loop_indx;
		double [] buffer;
		int _Window = -1;
		public int Window{get{return _Window;}
			set
			{
				if(_Window != value)
				{
					loop_indx = 0;
					_Window = value;
					buffer = new double[_Window];
				}
			}}
		public int Count{get{return _Counter;}}
		public double Average{get{return _Sum / _Counter;}}
		void Add(double value)
		{
			double delta = value;
			next_loop_indx();
			// Once the buffer is full, the slot about to be overwritten holds the oldest value,
			// which leaves the sum. With window 3, the values 1, 2 and 3 sum to 6, and adding 4
			// drops 1 to give 9.
			if(_Counter == Window)
			{
				delta -= buffer[loop_indx];
			}
			_Sum +=delta;
			LastValue = value;
			if(_Counter < _Window)_Counter++;
		}
		private void next_loop_indx()
		{
			loop_indx++;
			if(loop_indx == Window)loop_indx = 0;
		}
		public void ReplaceLast(double value)
		{
			_Sum += value - LastValue;
			LastValue = value;
		}
		internal void Clear()
		{
			_Sum = 0;
			_Counter=0;
			loop_indx = 0;
			Bookmark = int.MaxValue;
		}
		public int Start(int start, int window)
		{
			if(start < Bookmark)
			{
				start = 0;
				Window = window;
				Clear();
			}
			return start;
		}
		public void Add(int indx, double value)
		{
			// NaN values are skipped entirely and move neither Bookmark nor Count.
			if(double.IsNaN(value))return;
			if(indx == Bookmark)
			{
				ReplaceLast(value);
				return;
			}
			Add(value);
			Bookmark = indx;
		}
	}
	public class EMASummator: ISummator
	{
		int Bookmark = int.MaxValue;
		double k;
		double yesterday;
		double pre_yesterday;
		public int Start(int start, int window)
		{
			if(start < Bookmark)
			{
				start = 0;
				// Window 9 gives k = 0.2, so a previous average of 10 and a value of 15 give 11.
				// The first value after a reset seeds the average.
				k = 2.0 / (window + 1 );
				yesterday = double.NaN ;
			}
			return start;
		}
		public void Add(int indx, double value)
		{
			if(indx == Bookmark)
			{
				// Adding the same index again restores the average from before that bar, then
				// applies the new value.
				yesterday = pre_yesterday;
			}
			else
			{
				pre_yesterday = yesterday;
				Bookmark = indx;
			}
			if(double.IsNaN(yesterday))
			{
				yesterday = value;
				return;
			}
			yesterday = yesterday *(1- k )+ value * k;
		}
		public double Average{get{return yesterday;}}
		public double Yesterday {get{return pre_yesterday;}}
	}
	public class StdDevSummator : ISummator
	{
		Summator sum = new Summator();
		Summator squar = new Summator();
		public int Start(int start, int window)
		{
			sum.Start(start, window);
			return squar.Start(start, window);
		}
		public void Add(int indx, double value)
		{
			sum.Add(indx,value);
			squar.Add(indx,value*value);
		}
		public double Average{get{return sum.Average;}}
		public double StdDev
		{
			get
			{
				double av = sum.Average;
				// Population variance, computed as the mean of squares minus the squared mean:
				// values 2 and 4 give 10 - 9 = 1. A near-zero variance returns 0 rather than a
				// root.
				double var = squar.Average - av * av;
				if(TORLAFEN.UI.Tools.EqualDouble(var,0))return 0;
				return Math.Sqrt(var);
			}
		}
	}
}
