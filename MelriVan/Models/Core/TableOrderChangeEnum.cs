namespace MelriVan.Models.Core
{
    /// <summary>
    /// Typ operace s položkou objednávky
    /// </summary>
    public enum TableOrderChangeEnum : int
    {
        /// <summary>
        /// Přidání
        /// </summary>
        Add = 0,
        /// <summary>
        /// Přidání souhrnné
        /// </summary>
        AddSouhrn = 1,
        /// <summary>
        /// Změna
        /// </summary>
        Change = 2,
        /// <summary>
        /// Odstranění
        /// </summary>
        Remove = 3
    }
}
