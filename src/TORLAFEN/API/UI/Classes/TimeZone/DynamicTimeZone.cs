/*
 * Supplies year-specific time zone rules stored under a time zone's "Dynamic DST" registry key.
 * GetDynamicDST reads the key's range of years and keeps its full path. Later lookups read that
 * year's binary value by path, so the original key need not stay open, and turn it into a REGTZI
 * for conversion.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;

namespace TORLAFEN.API.UI.Classes.TimeZone
{
    class DynamicTimeZone
    {
        private DynamicTimeZone(){}

        private Dictionary<int, REGTZI> _dtzDictionary = new Dictionary<int, REGTZI>();
        public int FirstYear { get; set; }
        public int LastYear { get; set; }
        public bool TryConvertFromLocalTime(ref DateTime dateTime) 
        {
            REGTZI? tzi = GetDynamicTimeZoneInformation(dateTime.Year);
            if (!tzi.HasValue)
                return false;
            dateTime = TimeZoneHelper.ConvertFromLocalTime(dateTime, tzi.Value);
            return true;
        }

        public string Path { get; set; }

        public static DynamicTimeZone GetDynamicDST(RegistryKey tzRegistryKey)
        {
            RegistryKey dstKey = tzRegistryKey.OpenSubKey("Dynamic DST");
            if (dstKey != null)
            {
                // Both values must be present and stored as integers, or these casts throw.
                var firstYear = (int)dstKey.GetValue("FirstEntry");
                var lastYear = (int)dstKey.GetValue("LastEntry");

                return new DynamicTimeZone
                       {
                           FirstYear = firstYear,
                           LastYear = lastYear,
                           Path = tzRegistryKey.Name + "\\Dynamic DST"
                       };
            }
            return null;
        }

        public REGTZI? GetDynamicTimeZoneInformation(int year)
        {
            // A year outside FirstYear to LastYear, or one with no stored value, gives null, and
            // TimeZone then falls back to its fixed rules.
            if (year < FirstYear || year > LastYear)
                return null;
            REGTZI tzi;
            if (_dtzDictionary.TryGetValue(year, out tzi))
                return tzi;

            var data = Registry.GetValue(Path, year.ToString(), null) as byte[];
            if (data==null)
                return null;

            return TimeZoneHelper.ByteArrayToStructure<REGTZI>(data);
        }
    }
}
