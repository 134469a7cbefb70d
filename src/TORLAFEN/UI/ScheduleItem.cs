/*
 * Describes one scheduled time: whether it is enabled, a time of day or one-off moment, an
 * interval kind, and the chosen weekdays or month days. TimeStamp gives the moment the scheduler
 * compares against, and GetScheduleText builds a localized summary such as the interval name, the
 * listed days and " at " with the time.
 */
using System;
using System.Xml.Serialization;

namespace TORLAFEN.UI
{
  [XmlSerializable]
  public class ScheduleItem : ICloneable
  {
    #region Fields
    public bool Enabled = true;
    public DateTime Time = DateTime.Today;
    public IntervalType Interval;
    /// <summary>
    /// Indexed by DayOfWeek, so Sunday is index 0.
    /// </summary>
    public bool[] WeekDays = new bool[7];
    /// <summary>
    /// Index i is day i+1; index 30 is shown as "last day" by GetScheduleText.
    /// </summary>
    public bool[] MonthDays = new bool[31];
    #endregion

    #region Properties
    public string ScheduleText
    {
      get { return GetScheduleText(); }
    }

    public DateTime TimeStamp
    {
      get
      {
        // For repeating intervals only the time of day counts, placed on today's date; for
        // example, Time 02:30:00 on any date gives today at 02:30:00.
        if (Interval != IntervalType.OneTime)
        {
          DateTime result = DateTime.Today;
          result = result.AddHours(Time.Hour);
          result = result.AddMinutes(Time.Minute);
          result = result.AddSeconds(Time.Second);
          return result;
        }
        return Time;
      }
    }
    #endregion
    #region Methods
    private string GetScheduleText()
    {
      string s = Interval.ToString();
      string days = "";
      switch (Interval)
      {
        case IntervalType.Weekly:
          for (int i = 0; i < WeekDays.Length; i++)
          {
            if (WeekDays[i])
            {
              days += (days != "" ? "," : "") + System.Windows.Forms.Application.CurrentCulture.DateTimeFormat.GetAbbreviatedDayName((DayOfWeek)i);
            }
          }
          break;
        case IntervalType.Monthly:
          for (int i = 0; i < MonthDays.Length; i++)
          {
            if (MonthDays[i])
            {
              // The last index prints the localized "last day" instead of 31.
              days += (days != "" ? "," : "") + (i == MonthDays.Length - 1 ? Resources.Localize("last day") : (i + 1).ToString());
            }
          }
          break;
      }
      if (days != "")
      {
        s = s + " (" + days + ")";
      }
      string at = Resources.Localize(" at ");
      if (Interval == IntervalType.OneTime)
      {
        // One-time items also show the date, because Time is used as an absolute moment.
        s = s + at + Time.ToShortDateString() + " " + Time.ToLongTimeString();
      }
      else
      {
        s = s + at + Time.ToLongTimeString();
      }
      return s;
    }

    public override string ToString()
    {
      return Enabled ? GetScheduleText() : Resources.Localize("Disabled");
    }

    #endregion


    #region ICloneable Members

    public object Clone()
    {
      // Shallow copy: the WeekDays and MonthDays arrays are shared with the clone.
      return this.MemberwiseClone();
    }

    #endregion
  }

}
