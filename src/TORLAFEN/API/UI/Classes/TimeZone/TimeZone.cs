/*
 * Lists the time zones defined in the Windows registry and converts times into a chosen zone.
 * GetTimeZones lazily reads each subkey into a TimeZone holding its display names, its REGTZI
 * rules and, when present, year-specific rules. ConvertFromLocalTime tries the year-specific rules
 * first and falls back to the fixed ones. Zones sort by Bias descending, then by display name.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;

namespace TORLAFEN.API.UI.Classes.TimeZone
{
    public class TimeZone : IComparable, IComparable<TimeZone>
    {
        private const string TimeZonesRegPath =
            @"SOFTWARE\Microsoft\Windows NT\CurrentVersion\Time Zones";

        public string DisplayName { get; set; }
        public string StandartName { get; set; }
        private DynamicTimeZone DynamicTimeZone { get; set; }
        public int Bias
        {
            get { return TZI.Bias; }
        }
        private REGTZI TZI {get;set;}

        private TimeZone(){}

        public int CompareTo(object obj)
        {
            var timeZone = obj as TimeZone;
            if (timeZone != null)
                return CompareTo(timeZone);
            // Anything that is not a TimeZone, including null, is rejected.
            throw new ArgumentException();
        }

        public int CompareTo(TimeZone other)
        {
            // A larger Bias sorts first: Bias 300 comes before Bias 0, which comes before Bias
            // -60.
            if (Bias < other.Bias)
                return 1;
            if (Bias > other.Bias) 
                return -1;
            return DisplayName.CompareTo(other.DisplayName);
        }

        public override string ToString()
        {
            return DisplayName;
        }

        public DateTime ConvertFromLocalTime(DateTime dateTime)
        {
            if (DynamicTimeZone != null && DynamicTimeZone.TryConvertFromLocalTime(ref dateTime))
                return dateTime;
            return TimeZoneHelper.ConvertFromLocalTime(dateTime, TZI);
        }

        public static IEnumerable<TimeZone> GetTimeZones()
        {
            // The iterator opens the registry key when enumeration starts and disposes it when
            // enumeration ends or is abandoned.
            using (var timeZones = Registry.LocalMachine.OpenSubKey(TimeZonesRegPath))
            {
                if (timeZones == null)
                    yield break;
                foreach (var tzName in timeZones.GetSubKeyNames())
                {
                    using (var tzRegistryKey = timeZones.OpenSubKey(tzName))
                    {
                        var timeZone = GetTimeZoneFromRegistry(tzRegistryKey);
                        // Subkeys for which no REGTZI is produced are skipped.
                        if (timeZone != null)
                            yield return timeZone;
                    }
                }
            }
        }

        private static TimeZone GetTimeZoneFromRegistry(RegistryKey registryKey)
        {
            var displayName = registryKey.GetValue("Display") as string;
            var standartName = registryKey.GetValue("Std") as string;
            REGTZI? tzi = TimeZoneHelper.ByteArrayToStructure<REGTZI>(registryKey.GetValue("TZI") as byte[]);
            if (!tzi.HasValue)
                return null;

            return new TimeZone
                   {
                       DisplayName = displayName,
                       StandartName = standartName,
                       DynamicTimeZone = DynamicTimeZone.GetDynamicDST(registryKey),
                       TZI = tzi.Value
                   };
        }
    }
}
