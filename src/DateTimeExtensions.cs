/*
 * Converts a date to whole milliseconds since 1970-01-01 UTC, so 00:00:01.5 on that day gives
 * 1500.
 */
using System;

namespace EPiServer.Social.Common.Rest
{
    public static class DateTimeExtensions
    {
        public static ulong AsMillisecondsFromUnixEpoch(this DateTime dateTime)
        {
            // The subtraction ignores DateTimeKind, and a date before 1970 gives a negative count
            // that Convert.ToUInt64 rejects with an OverflowException.
            return Convert.ToUInt64((dateTime - DateTime.UnixEpoch).TotalMilliseconds);
        }
    }
}
