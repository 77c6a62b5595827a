using System;

namespace Alvonia.TortaNiaMobile.Helpers
{
    public static class DateTimeHelper
    {
        /// <summary>
        ///     Milliseconds since the Unix epoch.
        /// </summary>
        public static long GetDateTimeMS(DateTime date)
        {
            return (long)(date - new DateTime(1970, 1, 1)).TotalMilliseconds;
        }
    }
}
