/*
 * Data subscription kinds numbered from Price at zero; the aliases at the end reuse existing
 * values.
 */
using System.ComponentModel;

namespace TORLAFEN.Data {
	public enum SubscriptionType {
		Price,
		DOM,
		Tick,
		Bar,
		Histogram,
		TickBar,
		VolumeBar,
		RangeBar,
		SecondBar,
		DayBar,
		WeeklyBar,
		MonthlyBar,
		MomentumBar,
		[EditorBrowsable(EditorBrowsableState.Never)]DealQuote,
		NLineBreakBar,
		Ticks = Tick,
		TIC = Tick,
		Day = DayBar,
		Daily = DayBar,
		/// <summary>
		/// TradeAndBidAsk is the same value as Bar, 3, so the two cannot be told apart.
		/// </summary>
		TradeAndBidAsk = Bar
	}

}
