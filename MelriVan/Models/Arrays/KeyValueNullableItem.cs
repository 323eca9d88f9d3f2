using System;

namespace MelriVan.Models.Arrays
{
    /// <summary>
    /// Dvojice celociselny nullable kod a hodnota
    /// </summary>
    public class KeyValueNullableItem
    {
        /// <summary>
        /// Prazdna polozka, v pripade nesplneni podminek dotazu se vraci tato polozka
        /// </summary>
        public static KeyValueNullableItem Empty;

        static KeyValueNullableItem()
        {
            // Sentinel with a null Key; the same instance is shared by all callers.
            Empty = new KeyValueNullableItem() { Key = null, Value = "" };
        }
        /// <summary>
        /// Nullable key value
        /// </summary>
        public int? Key { get; set; }
        /// <summary>
        /// Value position
        /// </summary>
        public string Value { get; set; }
        /// <summary>
        /// Tag position
        /// </summary>
        public object Tag { get; set; }
    }
}
