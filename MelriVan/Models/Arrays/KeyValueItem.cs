namespace MelriVan.Models.Arrays
{
    /// <summary>
    /// Dvojice celociselny kod a hodnota
    /// </summary>
    public class KeyValueItem
    {
        /// <summary>
        /// Prazdna polozka, v pripade nesplneni podminek dotazu se vraci tato polozka
        /// </summary>
        public static KeyValueItem Empty;

        /// <summary>
        /// Shared sentinel with Key -1 returned when a query finds nothing; it is one mutable
        /// instance, so changing its properties changes it for every caller.
        /// </summary>
        static KeyValueItem()
        {
            Empty = new KeyValueItem() { Key = -1, Value = "" };
        }

        /// <summary>
        /// Konstruktor
        /// </summary>
        public KeyValueItem()
        {
        }

        /// <summary>
        /// Konstruktor  s parametry
        /// </summary>
        public KeyValueItem(int key, string value)
        {
            Key = key;
            Value = value;
        }

        /// <summary>
        /// Key position
        /// </summary>
        public int Key { get; set; }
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
