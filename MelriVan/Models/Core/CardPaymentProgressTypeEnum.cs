namespace MelriVan.Models.Core
{
    /// <summary>
    /// Typ progresu platby kartou
    /// </summary>
    public enum CardPaymentProgressTypeEnum
    {
        /// <summary>
        /// Informace o platbě. Zobrazuje postup platby, platební částku a sumu dat k platbě
        /// </summary>
        PaymentInfo = 0,

        /// <summary>
        /// Platba byla zahájena
        /// </summary>
        PaymentStarted = 1,

        /// <summary>
        /// Proces registrace platby
        /// </summary>
        PaymentRegister = 2,

        /// <summary>
        /// Platba vyžaduje doplňující informace
        /// </summary>
        PaymentTransactionRequest = 3,

        /// <summary>
        /// Informuje o dokončení platby. Prováděná platba je uzavřena.
        /// </summary>
        PaymentOk = 4,

        /// <summary>
        /// Informuje o chybě v průběhu platby. Prováděná platba je uzavřena.
        /// </summary>
        PaymentError = 5
    }
}
