/*
 * Checks a list of ScheduleItem-derived items once a second on a WinForms timer and raises DoItem
 * for each enabled item that is due. An item is due when its day rule matches today and its
 * TimeStamp falls in the window since the previous tick, so each time is caught once even if ticks
 * drift.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Windows.Forms;

namespace TORLAFEN.UI
{
  public class Scheduler<T>
    where T: ScheduleItem
  {
    private const int TimerInterval = 1000;
    public delegate void DoItemEvent(T item);

    private List<T> _Items;
    private Timer _Timer;
    /// <summary>
    /// Lower bound of the firing window, moved forward at the end of each tick.
    /// </summary>
    private DateTime _LastTick = DateTime.Now;

    public List<T> Items
    {
      get { return _Items; }
      set { _Items = value; }
    }

    #region DoItem event
    public event DoItemEvent DoItem;
    #endregion

    #region Constructor

    public Scheduler()
    {
      _Timer = new Timer();
      _Timer.Interval = TimerInterval;
      _Timer.Tick += new EventHandler(_Timer_Tick);
      _Timer.Enabled = true;
    }
    #endregion
    #region Methods
    private void _Timer_Tick(object sender, EventArgs e)
    {
      if (_Items == null)
      {
        return;
      }
      DateTime now = DateTime.Now;
      foreach (T item in _Items)
      {
        if (!item.Enabled)
        {
          continue;
        }
        // Intervals without their own case (such as daily or one-time) rely only on the time
        // window below.
        bool trigger = true;
        switch (item.Interval)
        {
          case IntervalType.DailyWorkdays:
            trigger = now.DayOfWeek != DayOfWeek.Saturday && now.DayOfWeek != DayOfWeek.Sunday;
            break;
          case IntervalType.Weekly:
            trigger = item.WeekDays[(int)now.DayOfWeek];
            break;
          case IntervalType.Monthly:
            // In a 30-day month, day 30 fires if index 29 or the "last day" index 30 is set; on
            // day 31, index 30 matches directly.
            trigger = item.MonthDays[now.Day - 1] || (now.Day == DateTime.DaysInMonth(now.Year, now.Month) && item.MonthDays[item.MonthDays.Length - 1]);
            break;
        }
        // Window is (_LastTick, now]. Example: ticks at 08:59:59.6 and 09:00:00.6 fire an item set
        // for 09:00:00 exactly once.
        trigger &= (item.TimeStamp > _LastTick && item.TimeStamp <= now);
        if (trigger && DoItem != null)
        {
          DoItem(item);
        }
      }
      // Set after the loop, so every item in one tick is tested against the same window.
      _LastTick = now;
    }
    #endregion
  }
}
