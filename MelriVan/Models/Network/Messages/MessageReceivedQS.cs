/*
 * A NameValueCollection with typed accessors. Each Get method passes the collection to
 * QueryStringHelper and returns its success flag. The Value methods turn that flag into a result:
 * the parsed value, or else 0, null, false, Guid.Empty or a default supplied by the caller.
 */
using System;
using System.Collections.Specialized;

namespace MelriVan.Models.Network.Messages
{
    public class MessageReceivedQS : NameValueCollection
    {
        /// <summary>
        /// The no-argument constructor exists only for Empty; other instances are built from a
        /// parsed collection, whose entries are copied in.
        /// </summary>
        MessageReceivedQS() : base() { }
        public MessageReceivedQS(NameValueCollection nvc) : base(nvc) { }
        /// <summary>
        /// Empty is one shared instance and is the default QS of every MessageReceived, so entries
        /// added to it would show up in every message that has no query string.
        /// </summary>
        public static readonly MessageReceivedQS Empty = new MessageReceivedQS();

        public bool GetBool(string name, ref bool value)
        {
            return QueryStringHelper.GetBool(this, name, ref value);
        }

        public bool GetGuid(string name, ref Guid value)
        {
            return QueryStringHelper.GetGuid(this, name, ref value);
        }

        public bool GetString(string name, ref string value)
        {
            return QueryStringHelper.GetString(this, name, ref value);
        }

        public bool GetStringArr(string name, string delimiter, ref string[] value)
        {
            return QueryStringHelper.GetStringArr(this, name, delimiter, ref value);
        }

        public bool GetInt(string name, ref int value)
        {
            return QueryStringHelper.GetInt(this, name, ref value);
        }

        public bool GetInt(string name, ref int? value)
        {
            return QueryStringHelper.GetInt(this, name, ref value);
        }
        public bool GetDecimal(string name, ref decimal value)
        {
            return QueryStringHelper.GetDecimal(this, name, ref value);
        }
        public bool GetDecimal(string name, ref decimal? value)
        {
            return QueryStringHelper.GetDecimal(this, name, ref value);
        }

        public bool GetLong(string name, ref long value)
        {
            return QueryStringHelper.GetLong(this, name, ref value);
        }

        public bool GetArray(string name, ref byte[] value)
        {
            return QueryStringHelper.GetArray(this, name, ref value);
        }

        public object ObjectFromQS(object obj)
        {
            QueryStringHelper.ObjectFromQS(obj, this);
            return obj;
        }

        /// <summary>
        /// A missing or unparsable value and a real 0 give the same result here. ValueNInt or the
        /// defValue overload tell them apart.
        /// </summary>
        public int ValueInt(string name)
        {
            int value = 0;
            if (GetInt(name, ref value))
                return value;
            return 0;
        }

        public int ValueInt(string name, int defValue)
        {
            int value = 0;
            if (GetInt(name, ref value))
                return value;
            return defValue;
        }

        /// <summary>
        /// Parses through the non-nullable GetInt and converts to int? only on success, so null
        /// means only that the value was missing or unparsable.
        /// </summary>
        public int? ValueNInt(string name)
        {
            int value = 0;
            if (GetInt(name, ref value))
                return value;
            return null;
        }

        public long ValueLong(string name)
        {
            long value = 0;
            if (GetLong(name, ref value))
                return value;
            return 0;
        }

        public long? ValueNLong(string name)
        {
            long value = 0;
            if (GetLong(name, ref value))
                return value;
            return null;
        }

        /// <summary>
        /// Returns 0 when the value is missing or cannot be parsed, the same as a real 0;
        /// ValueNDecimal returns null in that case.
        /// </summary>
        public decimal ValueDecimal(string name)
        {
            decimal value = 0;
            if (GetDecimal(name, ref value))
                return value;
            return 0;
        }

        public decimal? ValueNDecimal(string name)
        {
            decimal value = 0;
            if (GetDecimal(name, ref value))
                return value;
            return null;
        }

        /// <summary>
        /// Returns whatever GetString gave on success, otherwise null.
        /// </summary>
        public string ValueString(string name)
        {
            string value = null;
            if (GetString(name, ref value))
                return value;
            return null;
        }

        /// <summary>
        /// A missing or unparsable value reads as false.
        /// </summary>
        public bool ValueBool(string name)
        {
            bool value = false;
            if (GetBool(name, ref value))
                return value;
            return false;
        }

        /// <summary>
        /// The new GUID is only the starting value for the ref argument; on failure Guid.Empty is
        /// returned, not that value.
        /// </summary>
        public Guid ValueGuid(string name)
        {
            Guid value = Guid.NewGuid();
            if (GetGuid(name, ref value))
                return value;
            return Guid.Empty;
        }

        /// <summary>
        /// Same as ValueGuid, except that defValue is returned when the value is missing or cannot
        /// be parsed.
        /// </summary>
        public Guid ValueGuid(string name, Guid defValue)
        {
            Guid value = Guid.NewGuid();
            if (GetGuid(name, ref value))
                return value;
            return defValue;
        }

        /// <summary>
        /// The value is read as a tick count. A missing value gives 0 ticks, which is
        /// DateTime.MinValue, and a negative or oversized count makes the DateTime constructor
        /// throw ArgumentOutOfRangeException.
        /// </summary>
        public DateTime ValueDateTimeFromTicks(string name)
        {
            return new DateTime(this.ValueLong(name));
        }
    }
}
