using System;

namespace Talvotec.Helper.Extensions
{
    public static class DateTimeExtensions
    {
        /// <summary>
        /// Seconds since 1970-01-01 UTC of the given (local) time.
        /// </summary>
        public static double GetUnixEpoch(this DateTime dateTime)
        {
            return (dateTime.ToUniversalTime() - DateTime.UnixEpoch).TotalSeconds;
        }

        /// <summary>
        /// The local time of the given seconds since 1970-01-01 UTC.
        /// </summary>
        public static DateTime GetDateFromUnixEpoch(this double unixEpoch)
        {
            return DateTime.UnixEpoch.AddSeconds(unixEpoch).ToLocalTime();
        }
    }
}
