namespace MelriVan.Models.Network
{
    /// <summary>
    /// Enum - routing target in the message header (byte 11)
    /// </summary>
    /// <remarks>Enum propojený s Enum na serveru. Obě verze je NUTNÉ synchronizovat.</remarks>
    public enum RouteTargetEnum : byte
    {
        /// <summary>
        /// No routing, the message is for the server itself or for this session
        /// </summary>
        None = 0x00,
        /// <summary>
        /// The target host could not be reached, the message is not routed further
        /// </summary>
        Undeliverable = 0xFF
    }
}
