using System;

namespace MimeZa
{
    public static class TimeTools
    {
        /// <summary>Now, in Unix seconds.</summary>
        public static long CurrentTime
        {
            get { return DateTimeOffset.UtcNow.ToUnixTimeSeconds(); }
        }

        /// <summary>Unix seconds as local time.</summary>
        public static DateTime Unix2DateTime(long time)
        {
            return DateTimeOffset.FromUnixTimeSeconds(time).LocalDateTime;
        }
    }
}
