using System;
using System.Collections.ObjectModel;

namespace CalendarGadget
{
    /// <summary>
    /// One of the machine's time zones, known to controls by its index in the list of zones.
    /// </summary>
    public sealed class TimeZoneInformation
    {
        private static TimeZoneInformation[] timeZones;
        private readonly TimeZoneInfo timeZoneInfo;
        private readonly int index;

        private TimeZoneInformation(TimeZoneInfo timeZoneInfo, int index)
        {
            this.timeZoneInfo = timeZoneInfo;
            this.index = index;
        }

        /// <summary>
        /// Gets the machine's time zones, in the order of TimeZoneInfo.GetSystemTimeZones.
        /// </summary>
        public static TimeZoneInformation[] TimeZones
        {
            get
            {
                if (timeZones == null)
                {
                    ReadOnlyCollection<TimeZoneInfo> zones = TimeZoneInfo.GetSystemTimeZones();
                    timeZones = new TimeZoneInformation[zones.Count];
                    for (int i = 0; i < zones.Count; i++)
                        timeZones[i] = new TimeZoneInformation(zones[i], i);
                }
                return timeZones;
            }
        }

        /// <summary>
        /// Gets the time zone at an index of the list.
        /// </summary>
        /// <exception cref="ArgumentOutOfRangeException">No zone has this index.</exception>
        public static TimeZoneInformation FromIndex(int index)
        {
            if (index < 0 || index >= TimeZones.Length)
                throw new ArgumentOutOfRangeException("index", typeof(TimeZoneInformation).Name);
            return TimeZones[index];
        }

        public int Index
        {
            get { return index; }
        }

        public string DisplayName
        {
            get { return timeZoneInfo.DisplayName; }
        }

        /// <summary>
        /// Converts a universal time into this zone's time.
        /// </summary>
        public DateTime FromUniversalTime(DateTime universalTime)
        {
            return TimeZoneInfo.ConvertTimeFromUtc(DateTime.SpecifyKind(universalTime, DateTimeKind.Utc), timeZoneInfo);
        }

        public override string ToString()
        {
            return DisplayName;
        }
    }
}
