using System;
using System.Globalization;

namespace Ads
{
    public static class DateTimeUtils
    {
        private static readonly string[] DateFormats =
        {
            "dd/MM/yyyy", "d/M/yyyy", "dd/MM/yyyy HH:mm:ss", "yyyy-MM-dd", "yyyy-MM-dd HH:mm:ss", "yyyy-MM-dd'T'HH:mm:ss"
        };

        /// <summary>Server time minus this machine's time, known once GetServerTime has had an answer.</summary>
        private static TimeSpan _offset = TimeSpan.Zero;

        /// <summary>Today's date by the server's clock (this machine's until the server has answered).</summary>
        public static DateTime Today => DateTime.Now.Add(_offset).Date;

        /// <summary>The time the ATool server answers (HttpUrls.ServerTime); DateTime.Now when it does not.</summary>
        public static DateTime GetServerTime()
        {
            var answer = HttpUtils.SendRequest(HttpUrls.ServerTime, "", 5);
            if (!DateTime.TryParse(answer, CultureInfo.InvariantCulture, DateTimeStyles.None, out var time))
            {
                return DateTime.Now;
            }
            _offset = time - DateTime.Now;
            return time;
        }

        /// <summary>A date written "dd/MM/yyyy" (or ISO); DateTime.MinValue when it is not a date.</summary>
        public static DateTime ParseDate(string text)
        {
            return DateTime.TryParseExact(text?.Trim(), DateFormats, CultureInfo.InvariantCulture, DateTimeStyles.None, out var date)
                ? date
                : DateTime.MinValue;
        }
    }
}
