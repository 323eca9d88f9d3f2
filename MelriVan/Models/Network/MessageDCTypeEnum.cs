namespace MelriVan.Models.Network
{
    /// <summary>
    /// Druh zprávy
    /// </summary>
    public enum MessageDCTypeEnum : int
    {
        /// <summary>
        /// Požadavek - odesílatel je Client - server poskytuje obsah
        /// </summary>
        Request = 1,
        /// <summary>
        /// Částečná odpověď na požadavek
        /// </summary>
        ResponsePartial = 2,
        /// <summary>
        /// Úplná odpověď na požadavek, je úplný
        /// </summary>
        Response = 3,
        /// <summary>
        /// Message - bez odpovědi
        /// </summary>
        Info = 8
    }
}
