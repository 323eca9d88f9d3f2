using System;
using System.Globalization;

namespace MelriVan.Helpers
{
    public static class StringHelper
    {
        /// <summary>
        /// Datum a cas ve formatu serveru yyyy-MM-dd HH:mm:ss.fff
        /// </summary>
        public static DateTime JtoDate(this string value)
        {
            return DateTime.ParseExact(value, "yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture);
        }
    }
}
