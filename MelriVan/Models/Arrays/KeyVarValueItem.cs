using System;

namespace MelriVan.Models.Arrays
{
    /// <summary>
    /// Dvojice objekt a hodnota
    /// </summary>
    public class KeyVarValueItem
    {
        /// <summary>
        /// Prazdna polozka, v pripade nesplneni podminek dotazu se vraci tato polozka
        /// </summary>
        public static KeyVarValueItem Empty;

        static KeyVarValueItem()
        {
            // Sentinel with a null Key; callers compare against this single shared instance.
            Empty = new KeyVarValueItem() { Key = null, Value = "" };
        }
        /// <summary>
        /// Nullable key value
        /// </summary>
        public object Key { get; set; }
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
