/*
 * Keeps a smoothed running sum. Until Window values have been added it is a plain sum; after that,
 * each new value adds its difference from the current average, and Average is Sum / Count. Adding
 * the last index again replaces that value instead of appending.
 */
namespace TORLAFEN.Chart.Indicators
{
	public class SmoothedSummator: ISummator
	{
		public int Bookmark = int.MaxValue;
		int _Counter;
		double _Sum;
		public double Sum{get{return _Sum;}}
		double _LastDelta;
		bool _LastFull;
		int _Window = -1;
		public int Window{get{return _Window;}
			set
			{
				if(_Window != value)
				{
					_Window = value;
				}
			}}
		public int Count{get{return _Counter;}}
		/// <summary>
		/// Before any Add this is 0/0, which is NaN.
		/// </summary>
		public double Average{get{return _Sum / _Counter;}}
		void Add(double value)
		{
			double delta = value;
			_LastFull = _Counter == Window;
			// With window 3, the values 3, 6 and 9 give sum 18 and average 6. Adding 12 then adds
			// 12 - 6, giving sum 24 and average 8.
			if(_Counter == Window)
			{
				_LastDelta = delta - Average;
				_Sum += _LastDelta;
			}
			else
			{
				_LastDelta = value;
				_Sum += value;
			}
			if(_Counter < _Window)_Counter++;
		}
		public void ReplaceLast(double value)
		{
			double delta = 0;
			if(_LastFull)
			{
				delta = value - Average;
			}
			else
			{
				delta = value;
			}
			_Sum += delta - _LastDelta;
			_LastDelta = delta;
		}
		internal void Clear()
		{
			_Sum = 0;
			_Counter=0;
			_LastDelta = 0;
			_LastFull = false;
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
			if(indx == Bookmark)
			{
				ReplaceLast(value);
				return;
			}
			Add(value);
			Bookmark = indx;
		}
	}
}
