/*
 * Tracks the maximum or minimum of the last Window values in a circular buffer. It updates the
 * result incrementally and rescans the buffer only when the value being dropped or replaced was
 * the current extreme. Callers call Start, then Add with increasing indexes; adding the last index
 * again overwrites that value.
 */
using System;

namespace TORLAFEN.Chart.Indicators
{
	/// <summary>
	/// Maximum or minimum value in window.
	/// </summary>
	public class HighestLowest
	{
        public enum CompareMode { Highest, Lowest };
		internal bool Debug;
		public int Bookmark = int.MaxValue;
		double LastValue	
		{
			get{return buffer[loop_indx];}
			set{buffer[loop_indx] = value;}
		}
		int _Counter;
		double _Valuest;
		public double Result{get{return _Valuest;}}
		int loop_indx;
		double[] buffer;
		CompareMode Mode;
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
		public HighestLowest(CompareMode Mode)
		{
			this.Mode = Mode;
		}
		/// <summary>
		/// Example with Highest and window 3: after 5, 8 and 2 the result is 8. Adding 1 overwrites
		/// 5 and keeps 8. Adding 0 overwrites 8, which equals the result, so a rescan gives 2.
		/// </summary>
		void Add(double value)
		{
			next_loop_indx();
			bool recalc = Count == 0;
			if(_Counter == Window)
			{
				if(TORLAFEN.UI.Tools.EqualDouble(LastValue,_Valuest))recalc = true;
			}
			LastValue = value;
			if(_Counter < _Window)_Counter++;
			if(recalc)
			{
				scan();
				return;
			}
			_Valuest = Func(_Valuest,value);
		}
		private void scan()
		{
			_Valuest = buffer[0];
			for(int i=1;i<_Counter;i++)
			{
				_Valuest = Func(_Valuest,buffer[i]);
			}
		}
		private void next_loop_indx()
		{
			loop_indx++;
			if(loop_indx == Window)loop_indx = 0;
		}
		public void ReplaceLast(double value)
		{
			bool recalc = TORLAFEN.UI.Tools.EqualDouble(LastValue, _Valuest);
			LastValue = value;
			if(recalc)
			{
				scan();
				return;
			}
			_Valuest = Func(_Valuest,value);
		}
		private double Func(double a,double b)
		{
			if(Mode == CompareMode.Highest)return Math.Max(a,b);
			else return Math.Min(a,b);
		}
		internal void Clear()
		{
			_Valuest = double.NaN;
			_Counter=0;
			// Set to -1 so the first Add advances to slot 0, which scan reads first.
			loop_indx = -1;
			Bookmark = int.MaxValue;
		}
		internal int Start(int start, int window)
		{
			// Bookmark starts at int.MaxValue, so the first call always resets and restarts from
			// index 0.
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
