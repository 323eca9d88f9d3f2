namespace MelriVan.Models.Core
{
    /// <summary>
    /// Stavy spojení
    /// </summary>
    public enum ConnectStateEnum : int
    {
        /// <summary>
        /// Odpojen
        /// </summary>
        Disconnected        = 0,
        /// <summary>
        /// Připojovaní
        /// </summary>
        Connecting          = 1,
        /// <summary>
        /// Připojen, bez autorizace
        /// </summary>
        ConnectedUnauthorized = 2,
        /// <summary>
        /// Připojen s autorizací
        /// </summary>
        ConnectedAuthorized = 3,
        /// <summary>
        /// Odpojení
        /// </summary>
        Disconnecting       = 4,
        /// <summary>
        /// WsReconnect stands apart from the sequential states 0 to 4, so a range check over 0 to 4
        /// excludes it.
        /// </summary>
        WsReconnect = 0x10
    }
}
