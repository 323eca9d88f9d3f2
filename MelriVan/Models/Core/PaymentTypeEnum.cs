namespace MelriVan.Models.Core
{
    /// <summary>
    /// Typ platby
    /// </summary>
    public enum PaymentTypeEnum : int
    {
        /// <summary>
        /// Platba je součástí objednávky
        /// </summary>
        PlatbaSSebou = 0,
        /// <summary>
        /// Platba je prováděn na místě objednávky (konstumace jídel, pití)
        /// </summary>
        PlatbaNaMiste = 1
    }
}
