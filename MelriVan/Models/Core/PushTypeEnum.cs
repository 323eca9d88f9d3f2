namespace MelriVan.Models.Core
{
    /// <summary>
    /// Typ push notifikace pro zařízení
    /// </summary>
    public enum PushTypeEnum : byte
    {
        /// <summary>
        /// Neznámý
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// Stůl - uvolnění
        /// </summary>
        RestauraceStulNovy = 0x22,

        /// <summary>
        /// Stůl - zámaknutí
        /// </summary>
        RestauraceStulLock = 0x20,

        /// <summary>
        /// Stůl - odemknutí
        /// </summary>
        RestauraceStolyUnlock = 0x21,

        /// <summary>
        /// Stůl - poznámka změněna
        /// </summary>
        RestauracePoznamkaZmena = 0x23,

        /// <summary>
        /// Provedení platby a její stav
        /// </summary>
        RestauracePlatba = 0x24
    }
}
