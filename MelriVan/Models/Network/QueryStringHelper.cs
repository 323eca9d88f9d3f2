/*
 * Converts between query-string entries and typed .NET values. The Get methods read one named
 * entry from a NameValueCollection and parse it, returning false when the key is missing or its
 * text does not parse. GetValue picks the matching Get method for a runtime Type. ObjectFromQS
 * uses GetValue with reflection to fill an object's fields from entries whose names equal the
 * field names. QSBuild and QSBuildAppend go the other way, writing key=value pairs joined by '&'
 * in formats the Get methods read back: the fixed culture for decimals, ticks for DateTime and
 * Base64 for byte arrays.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.Reflection;
using System.Text;
using System.Web;
using MelriVan.Models;
using MelriVan.Models.Core;

namespace MelriVan.Models.Network
{
    public class QueryStringHelper
    {
        /// <summary>
        /// Fixed culture used both by GetDecimal to parse and by QSBuildAppend to format decimals,
        /// so a value round-trips whatever the current thread culture is.
        /// </summary>
        static CultureInfo s_CI1033 = CultureInfo.GetCultureInfo(1033);

        /**
         * GetXXXX member functions
         */

        public static bool GetGuid(NameValueCollection qs, string name, ref Guid value)
        {
            string s;

            // qs.Get returns null for a missing key, so absence gives false and leaves value
            // untouched; when a key holds several values, Get joins them with commas, which then
            // fails to parse for most types.
            if ((s = qs.Get(name)) == null)
                return false;
            // TryParse writes its out parameter even on failure, so unparsable text sets value to
            // Guid.Empty and returns false; the other non-nullable overloads behave the same and
            // leave their type's default, such as 0 or false.
            return Guid.TryParse(s, out value);
        }

        public static bool GetGuid(NameValueCollection qs, string name, ref Guid? value)
        {
            string s;
            Guid tvalue;

            if ((s = qs.Get(name)) == null)
                return false;
            // Parsing into a local means a bad value leaves the caller's value unchanged, unlike
            // the non-nullable overload; a missing key never sets it to null either.
            if (!Guid.TryParse(s, out tvalue))
                return false;

            value = tvalue;
            return true;
        }

        public static bool GetString(NameValueCollection qs, string name, ref String value)
        {
            string s;
            if ((s = qs.Get(name)) == null)
                return false;
            // An empty entry counts as found and is returned as an empty string.
            value = s;
            return true;
        }

        public static bool GetStringArr(NameValueCollection qs, string name, string delimiter, ref String[] value)
        {
            string s;
            if ((s = qs.Get(name)) == null)
                return false;
            // Each character of delimiter splits on its own: with ",;" the text "a,b;c" gives
            // three items. Empty input gives one empty item, and empty items between adjacent
            // delimiters are kept.
            value = s.Split(delimiter.ToCharArray());
            return true;
        }

        public static bool GetInt(NameValueCollection qs, string name, ref int value)
        {
            string s;

            if ((s = qs.Get(name)) == null)
                return false;
            // Uses the current culture and allows a sign and surrounding whitespace but no decimal
            // point, so "3.0" fails; out-of-range text such as "3000000000" also returns false.
            return int.TryParse(s, out value);
        }

        public static bool GetInt(NameValueCollection qs, string name, ref int? value)
        {
            string s;
            int tValue;

            if ((s = qs.Get(name)) == null)
                return false;
            if (!int.TryParse(s, out tValue))
                return false;

            value = tValue;
            return true;
        }

        public static bool GetShort(NameValueCollection qs, string name, ref short value)
        {
            string s;

            if ((s = qs.Get(name)) == null)
                return false;
            return short.TryParse(s, out value);
        }

        public static bool GetShort(NameValueCollection qs, string name, ref short? value)
        {
            string s;
            short tvalue;

            if ((s = qs.Get(name)) == null)
                return false;
            if (!short.TryParse(s, out tvalue))
                return false;

            value = tvalue;
            return true;
        }

        public static bool GetByte(NameValueCollection qs, string name, ref byte value)
        {
            string s;

            if ((s = qs.Get(name)) == null)
                return false;
            // Only 0 to 255 parse; "256" or "-1" return false.
            return byte.TryParse(s, out value);
        }

        public static bool GetByte(NameValueCollection qs, string name, ref byte? value)
        {
            string s;
            byte tvalue;

            if ((s = qs.Get(name)) == null)
                return false;
            if (!byte.TryParse(s, out tvalue))
                return false;

            value = tvalue;
            return true;
        }

        public static bool GetDecimal(NameValueCollection qs, string name, ref decimal value)
        {
            string s;

            if ((s = qs.Get(name)) == null)
                return false;
            // NumberStyles.Float allows a leading sign, one decimal separator and an exponent but
            // no group separators, so an exponent form is accepted while a grouped number fails.
            return decimal.TryParse(s, NumberStyles.Float, s_CI1033, out value);
        }

        public static bool GetDecimal(NameValueCollection qs, string name, ref decimal? value)
        {
            string s;
            decimal tValue;

            if ((s = qs.Get(name)) == null)
                return false;
            if (!decimal.TryParse(s, NumberStyles.Float, s_CI1033, out tValue))
                return false;

            value = tValue;
            return true;
        }

        public static bool GetBool(NameValueCollection qs, string name, ref bool value)
        {
            string s;

            if ((s = qs.Get(name)) == null)
                return false;
            // bool.TryParse accepts "True" or "False" in any letter case, with surrounding
            // whitespace, which matches what QSBuildAppend writes; "1" or "yes" return false.
            return bool.TryParse(s, out value);
        }

        public static bool GetBool(NameValueCollection qs, string name, ref bool? value)
        {
            string s;
            bool tValue;

            if ((s = qs.Get(name)) == null)
                return false;
            if (!bool.TryParse(s, out tValue))
                return false;

            value = tValue;
            return true;
        }

        public static bool GetLong(NameValueCollection qs, string name, ref long value)
        {
            string s;

            if ((s = qs.Get(name)) == null)
                return false;
            return long.TryParse(s, out value);
        }

        public static bool GetLong(NameValueCollection qs, string name, ref long? value)
        {
            string s;
            long tValue;

            if ((s = qs.Get(name)) == null)
                return false;
            if (!long.TryParse(s, out tValue))
                return false;

            value = tValue;
            return true;
        }

        public static bool GetDateTimeFromTicks(NameValueCollection qs, string name, ref DateTime value)
        {
            long longValue = 0;
            if (qs.Get(name) == null)
                return false;

            // The entry is read as a tick count through GetLong, the form QSBuildAppend writes for
            // DateTime; the result has DateTimeKind.Unspecified.
            if (!GetLong(qs, name, ref longValue))
                return false;
            // A tick count below zero or above DateTime.MaxValue.Ticks makes the constructor throw
            // ArgumentOutOfRangeException instead of returning false.
            value = new DateTime(longValue);
            return true;
        }

        public static bool GetDateTimeFromTicks(NameValueCollection qs, string name, ref DateTime? value)
        {
            long longValue = 0;
            if (qs.Get(name) == null)
                return false;

            if (!GetLong(qs, name, ref longValue))
                return false;
            value = new DateTime(longValue);
            return true;
        }

        public static bool GetArray(NameValueCollection qs, string name, ref byte[] value)
        {
            string s = null;
            bool retVal = false;

            if ((s = qs.Get(name)) == null)
                return false;
            try
            {
                // Any decoding failure is swallowed, so malformed Base64 returns false and value
                // keeps its old content.
                value = Convert.FromBase64String(s);
                retVal = true;
            }
            catch { }
            return retVal;
        }

        public static bool GetValue(NameValueCollection qs, string name, Type type, ref Object value)
        {
            // value must already hold an instance of type, because a null fails the unboxing cast
            // for non-nullable value types. It is unboxed into a typed local, passed to the
            // matching Get overload and boxed back. Any type not listed, including enums, makes
            // the method throw AppException.
            bool retVal = false;

            if (type == typeof(string))
            {
                string T = (string)value;
                retVal = GetString(qs, name, ref T);
                value = T;
            }
            else if (type == typeof(int))
            {
                int T = (int)value;
                retVal = GetInt(qs, name, ref T);
                // The local is boxed back even when retVal is false, so a failed parse leaves 0 in
                // value; ObjectFromQS writes to the field only on true.
                value = T;
            }
            else if (type == typeof(int?))
            {
                int? T = (int?)value;
                retVal = GetInt(qs, name, ref T);
                value = T;
            }
            else if (type == typeof(decimal))
            {
                decimal T = (decimal)value;
                retVal = GetDecimal(qs, name, ref T);
                value = T;
            }
            else if (type == typeof(decimal?))
            {
                decimal? T = (decimal?)value;
                retVal = GetDecimal(qs, name, ref T);
                value = T;
            }
            else if (type == typeof(Int16))
            {
                Int16 T = (Int16)value;
                retVal = GetShort(qs, name, ref T);
                value = T;
            }
            else if (type == typeof(Int16?))
            {
                Int16? T = (Int16?)value;
                retVal = GetShort(qs, name, ref T);
                value = T;
            }
            else if (type == typeof(long))
            {
                long T = (long)value;
                retVal = GetLong(qs, name, ref T);
                value = T;
            }
            else if (type == typeof(long?))
            {
                long? T = (long?)value;
                retVal = GetLong(qs, name, ref T);
                value = T;
            }
            else if (type == typeof(byte))
            {
                byte T = (byte)value;
                retVal = GetByte(qs, name, ref T);
                value = T;
            }
            else if (type == typeof(byte?))
            {
                byte? T = (byte?)value;
                retVal = GetByte(qs, name, ref T);
                value = T;
            }
            else if (type == typeof(bool))
            {
                bool T = (bool)value;
                retVal = GetBool(qs, name, ref T);
                value = T;
            }
            else if (type == typeof(bool?))
            {
                bool? T = (bool?)value;
                retVal = GetBool(qs, name, ref T);
                value = T;
            }
            else if (type == typeof(Guid))
            {
                Guid T = (Guid)value;
                retVal = GetGuid(qs, name, ref T);
                value = T;
            }
            else if (type == typeof(Guid?))
            {
                Guid? T = (Guid?)value;
                retVal = GetGuid(qs, name, ref T);
                value = T;
            }
            else if (type == typeof(DateTime))
            {
                DateTime T = (DateTime)value;
                retVal = GetDateTimeFromTicks(qs, name, ref T);
                value = T;
            }
            else if (type == typeof(DateTime?))
            {
                DateTime? T = (DateTime?)value;
                retVal = GetDateTimeFromTicks(qs, name, ref T);
                value = T;
            }
            else if (type == typeof(byte[]))
            {
                byte[] T = (byte[])value;
                retVal = GetArray(qs, name, ref T);
                value = T;
            }
            else
                throw new AppException("QueryStringHelper:GetValue invalid datatype[" + type.ToString() + "]");

            return retVal;
        }

        public static string QSBuild(List<KeyStrValueNullableItem> parms)
        {
            const int DefaultStringLength = 512;
            StringBuilder sb;

            // A null or empty list gives an empty string rather than null.
            if (parms == null || parms.Count == 0)
                return "";

            sb = new StringBuilder(DefaultStringLength);
            foreach (var item in parms)
            {
                // Null items are skipped. QSBuildAppend also skips items whose key or value is
                // null, so these leave no trace, not even a separator.
                if (item == null)
                    continue;
                // Items (a, 1), (b, null) and (c, "x y") build "a=1&c=x+y".
                QSBuildAppend(sb, item.Key, item.Value);
            }
            return sb.ToString();
        }

        public static void QSBuildAppend(StringBuilder sb, string key, object value)
        {
            string s = null;

            // A null key or value writes nothing, so no stray '&' or 'name=' appears.
            if (value == null) return;
            if (key == null) return;

            // The separator depends only on sb being non-empty, so a builder that already holds
            // text gets '&' before its first pair.
            if (sb.Length > 0)
                sb.Append("&");

            // Only the value is URL-encoded; the key is written as given, so it must already be
            // valid in a query string.
            sb.Append(key).Append("=");
            if (value == null)
                return;
            // Formats mirror the Get parsers: bool as "True" or "False", decimal in the fixed
            // culture, DateTime as its Ticks, byte[] as Base64, and integers with the current
            // culture's ToString. Any other type throws AppException.
            if (value is string)
                s = (string)value;
            else if (value is int)
                s = ((int)value).ToString();
            else if (value is int?)
                s = ((int?)value).Value.ToString();
            else if (value is decimal)
                s = ((decimal)value).ToString(s_CI1033);
            else if (value is decimal?)
                s = ((decimal?)value).Value.ToString(s_CI1033);
            else if (value is Int16)
                s = ((Int16)value).ToString();
            else if (value is Int16?)
                s = ((short?)value).Value.ToString();
            else if (value is long)
                s = ((long)value).ToString();
            else if (value is long?)
                s = ((long?)value).Value.ToString();
            else if (value is byte)
                s = ((byte)value).ToString();
            else if (value is byte?)
                s = ((byte?)value).Value.ToString();
            else if (value is bool)
                s = ((bool)value).ToString();
            else if (value is bool?)
                s = ((bool?)value).Value.ToString();
            else if (value is Guid)
                s = ((Guid)value).ToString();
            else if (value is Guid?)
                s = ((Guid?)value).Value.ToString();
            else if (value is DateTime)
                s = ((DateTime)value).Ticks.ToString();
            else if (value is DateTime?)
                s = ((DateTime?)value).Value.Ticks.ToString();
            else if (value is byte[])
                s = Convert.ToBase64String((byte[])value);
            else
                throw new AppException("QueryStringHelper:QSBuildAppend invalid type [" + value.GetType().Name + "]");

            // UrlEncode turns spaces into '+' and escapes the '+', '/' and '=' of Base64 output,
            // so the text survives being read back from a parsed query string.
            sb.Append(HttpUtility.UrlEncode(s));
        }

        public static void ObjectFromQS(object obj, NameValueCollection qs)
        {
            object fValue;

            // Every public and non-public instance field is visited, including property backing
            // fields, and each must have a type GetValue supports or AppException is thrown;
            // fields are matched to query keys by field name.
            foreach (FieldInfo fi in obj.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                fValue = fi.GetValue(obj);
                // The current field value is passed in, so a missing or unparsable key leaves the
                // field unchanged.
                if (GetValue(qs, fi.Name, fi.FieldType, ref fValue))
                    fi.SetValue(obj, fValue);
            }
        }
    }
}
