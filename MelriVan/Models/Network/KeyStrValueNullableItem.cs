namespace MelriVan.Models.Network
{
    /// <summary>
    /// Dvojice textovy kod a nullable hodnota
    /// </summary>
    public class KeyStrValueNullableItem
    {
        public KeyStrValueNullableItem(string key, string value)
        {
            Key = key;
            Value = value;
        }

        /// <summary>
        /// Key position
        /// </summary>
        public string Key { get; set; }
        /// <summary>
        /// Nullable value position
        /// </summary>
        public string Value { get; set; }
    }
}
