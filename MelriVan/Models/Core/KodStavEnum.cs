namespace MelriVan.Models.Core
{
    /// <summary>
    /// Stav položky kódu
    /// </summary>
    public enum KodStavEnum : int
    {
        /// <summary>
        /// Aktivní
        /// </summary>
        Aktivni = 0,
        /// <summary>
        /// Neaktivní
        /// </summary>
        Neaktivni = 1,
        /// <summary>
        /// Zrušená kódová položka 
        /// </summary>
        Zrusena = 2
    }
}
