/*
 * Holds what is needed to reopen a chart view: timeframe, right-edge time, first point time and
 * bar count. These default to five-minute bars, 140 bars and DateTime.MaxValue times, and all are
 * marked for XML serialization.
 */
using System;
using TORLAFEN.UI;

namespace TORLAFEN.Chart.Details
{
	public class ChartLoadState
	{
		public ChartLoadState()
		{
		}

		public ChartLoadState(Timeframe Initial)
		{
			this.Timeframe = Initial;
		}

		public ChartLoadState(Timeframe Initial, ChartLoadState OldState)
			: this(Initial)
		{
			// Switching between daily and intraday timeframes drops the old first point time by
			// resetting it to MaxValue; the view's right edge and size carry over either way.
			if (Initial.IsDaily != OldState.Timeframe.IsDaily)
			{
				FirstPointTime = DateTime.MaxValue;
			}
			else
			{
				FirstPointTime = OldState.FirstPointTime;
			}

			ViewRightSideTime = OldState.ViewRightSideTime;
			ViewSize = OldState.ViewSize;
		}

		[XmlSerializable]
		public Timeframe Timeframe = new Timeframe(BarUnit.Minutes, 5);
		private DateTime _ViewRightSideTime = DateTime.MaxValue;

		[XmlSerializable]
		public DateTime ViewRightSideTime
		{
			get { return _ViewRightSideTime; }
			set { _ViewRightSideTime = value; }
		}
		private DateTime _FirstPointTime = DateTime.MaxValue;

		[XmlSerializable]
		public DateTime FirstPointTime
		{
			get { return _FirstPointTime; }
			set { _FirstPointTime = value; }
		}
		private int _ViewSize = 140;

		[XmlSerializable]
		public int ViewSize
		{
			get { return _ViewSize; }
			set { _ViewSize = value; }
		}
	}
}
