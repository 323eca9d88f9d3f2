namespace MelriVan.Models.Core
{
    /// <summary>
    /// Datový typ vazby kódu
    /// </summary>
    public enum KodVazbaTypEnum : int
    {
        /// <summary>
        /// Položka je nezávislá.
        /// </summary>
        Neni = 0,        
        /// <summary>
        /// IdVazba je bez FK, ukazuje na sortiment SYS_PolozkaKod.IdPolozka.
        /// </summary>
        Polozka = 0x02,
        /// <summary>
        /// IdVazba je bez FK, ukazuje na sortiment SYS_NormaKod.IdNorma.
        /// </summary>
        Norma = 1,
        /// <summary>
        /// IdVazba je bez FK, ukazuje na sortiment SYS_Menu.IdMenu.
        /// </summary>
        Menu = 3
    }
}
