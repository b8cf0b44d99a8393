namespace lanvoRix
{
    using System;

    /// <summary>
    /// These are extension methods used to produce UTC timestamps for tracking properties.
    /// </summary>
    public static class DateConversionMethods
    {
        /// <summary>
        /// Get's a date that is resilient to any Kind value. If the DateTime is not UTC, convert it to be so.
        /// </summary>
        /// <param name="dtDateTime">A date of any Kind.</param>
        /// <returns>A UTC DateTime.</returns>
        public static DateTime ToSafeUniversalTime(this DateTime dtDateTime)
        {
            // The change below is to handle
            // exception 'System.ArgumentException' in System.Core.dll 
            // Exception Message : string text = 'The UTC time represented when the offset is applied must be between year 0 and year 10.
            // ------Exception stack trace for the above exception ------
            // [Server] (AP1) logger pool thread
            // System.DateTime.ToFileTimeUtc()
            // System.DateTime.ToUniversalTime()
            // In this case, the DateTime object is initialized with the Kind set to Undefined. After attempting a conversion we are
            // triggering the above exception
            return (dtDateTime.Kind == DateTimeKind.Unspecified) ? new DateTime(dtDateTime.Ticks, DateTimeKind.Utc) : dtDateTime.ToUniversalTime();
        }

        /// <summary>
        /// Formats a DateTime in Zulu time (UTC with a time zone indicator.)
        /// </summary>
        /// <param name="dtDateTime">A UTC DateTime</param>
        /// <returns>A string that represents the DateTime in the Zulu format 'yyyy-MM-ddTHH:mm:ss.fffffffZ'.</returns>
        public static string ToZuluTime(this DateTime dtDateTime)
        {
            // Log4net will take care of converting to correct time in local time zone if no timezone info is present in the message
            /*
             * Round trip format specifier 'o' results in ISO 8601 format including the time zone:
             * 
             * yyyy-MM-ddTHH:mm:ss.fffffffK - Always generates 7 digits for Fractional Seconds, including trailing 0s.
             * K = 'Zoneless date', converted to UTC with the suffix 'Z', otherwise the UTC offset is added, example :  -07:00
             * 
             * This format will work with both write and read:
             * 
             * https://msdn.microsoft.com/en-us/library/8kb3ddd4(v=vs.110).aspx
             * ...whenever you persist a date as text, it is recommended that you use the "O" or "o" standard format specifier to preserve 
             * the DateTime value's time zone information...
             */
            return dtDateTime.ToString("o");
        }
    }
}
