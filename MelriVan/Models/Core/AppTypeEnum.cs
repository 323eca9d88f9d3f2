namespace MelriVan.Models.Core
{
    /// <summary>
    /// Typ aplikace
    /// </summary>
    public enum AppTypeEnum : byte
    {
        /// <summary>
        /// Neznámý
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// Aplikace Manažera
        /// </summary>
        Manager = 1,

        /// <summary>
        /// Aplikace Pokladny
        /// </summary>
        Pokladna = 2
    }
}
