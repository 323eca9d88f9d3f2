namespace MelriVan.Models.Core
{
    /// <summary>
    /// Druh prodeje
    /// </summary>
    public enum ProvozovnaDruhProdejeEnum : byte
    {
        /// <summary>
        /// Restaurace
        /// </summary>
        Restaurace = 0,
        /// <summary>
        /// Stánkový prodej
        /// </summary>
        StankovyProdej = 1
    }
}
