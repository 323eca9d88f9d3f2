namespace MelriVan.Models.Core
{
    /// <summary>
    /// Typ klienta
    /// </summary>
    public enum ClientTypeEnum : byte
    {
        /// <summary>
        /// Neznámý
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// Manažer. Mobilní aplikace
        /// </summary>
        Manager = 1,

        /// <summary>
        /// Pokladna. Mobilní aplikace
        /// </summary>
        Cisnik = 2,

        /// <summary>
        /// Webové rozhraní
        /// </summary>
        WebManager = 0x04,

        /// <summary>
        /// Server
        /// </summary>
        Server = 0x10,

        /// <summary>
        /// QerkoServer
        /// </summary>
        QerkoServer = 0x11
    }
}
