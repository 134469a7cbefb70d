/*
 * Holds the selected TimeZone for ITimeZoneProvider users to read and set.
 */
namespace TORLAFEN.API.UI.Classes.TimeZone
{
    public class TimeZoneProvider : ITimeZoneProvider
    {
        public TimeZone TimeZone { get; set; }
    }
}
