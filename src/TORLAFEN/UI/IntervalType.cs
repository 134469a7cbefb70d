namespace TORLAFEN.UI
{
	/// <summary>
	/// How often a ScheduleItem fires.
	/// </summary>
	public enum IntervalType
	{
		OneTime,
		DailyWorkdays,
		Weekly,
		Monthly
	}
}
