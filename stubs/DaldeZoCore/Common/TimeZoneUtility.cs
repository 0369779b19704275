// Stand-in for the maker's common library: converting between UTC and a site's time zone.
namespace DaldeZoCore.Common.Utilities
{
    /// <summary>
    /// Zones are named as the sites store them (EASTERN, CENTRAL, MOUNTAIN, PACIFIC, ALASKA,
    /// HAWAII, ARIZONA) or by a system time zone id; an unknown or empty name is UTC.
    /// </summary>
    public static class TimeZoneUtility
    {
        private static readonly Dictionary<string, string> zoneIds = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            { "EASTERN", "America/New_York" },
            { "EST", "America/New_York" },
            { "CENTRAL", "America/Chicago" },
            { "CST", "America/Chicago" },
            { "MOUNTAIN", "America/Denver" },
            { "MST", "America/Denver" },
            { "ARIZONA", "America/Phoenix" },
            { "PACIFIC", "America/Los_Angeles" },
            { "PST", "America/Los_Angeles" },
            { "ALASKA", "America/Anchorage" },
            { "HAWAII", "Pacific/Honolulu" }
        };

        public static TimeZoneInfo GetTimeZone(string timeZone)
        {
            if (string.IsNullOrWhiteSpace(timeZone))
            {
                return TimeZoneInfo.Utc;
            }
            var id = zoneIds.TryGetValue(timeZone.Trim(), out var mapped) ? mapped : timeZone.Trim();
            return TimeZoneInfo.TryFindSystemTimeZoneById(id, out var zone) ? zone : TimeZoneInfo.Utc;
        }

        public static DateTime GetLocalTimeFromUTC(DateTime utcDateTime, string timeZone)
        {
            return TimeZoneInfo.ConvertTimeFromUtc(DateTime.SpecifyKind(utcDateTime, DateTimeKind.Unspecified), GetTimeZone(timeZone));
        }

        public static DateTime GetUTCFromLocalTime(DateTime localDateTime, string timeZone)
        {
            return TimeZoneInfo.ConvertTimeToUtc(DateTime.SpecifyKind(localDateTime, DateTimeKind.Unspecified), GetTimeZone(timeZone));
        }

        public static DateTime GetLocalTime(string timeZone)
        {
            return GetLocalTimeFromUTC(DateTime.UtcNow, timeZone);
        }
    }
}
