using System;
using System.Globalization;

namespace Obdevel
{
    public static class Utils
    {
        public static int Timestamp()
        {
            return (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        }

        public static string FormatNumber(int p_number)
        {
            return p_number.ToString("N0", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Seconds as m:ss, or h:mm:ss from one hour; a past time shows as 0:00.
        /// </summary>
        public static string FormatTime(int p_seconds)
        {
            TimeSpan time = TimeSpan.FromSeconds(Math.Max(0, p_seconds));
            return time.Hours > 0 ? time.ToString(@"h\:mm\:ss") : time.ToString(@"m\:ss");
        }
    }
}
