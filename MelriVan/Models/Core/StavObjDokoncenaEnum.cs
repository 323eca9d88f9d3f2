namespace MelriVan.Models.Core
{
    /// <summary>
    /// Stav objednávky - je dokončena?
    /// </summary>
    public enum StavObjDokoncenaEnum : int
    {
        /// <summary>
        /// Ok, vše v pořádku
        /// </summary>
        Ok = 0,
        /// <summary>
        /// Něco selhalo
        /// </summary>
        Error = 1,
        /// <summary>
        /// Stůl se již ruší - objednávka nemá smysl
        /// </summary>
        StulSeRusi = 2
    }
}
