namespace MelriVan.Models.Core
{
    /// <summary>
    /// Operace nad objednávkou
    /// </summary>
    public enum TableActionEnum : int
    {
        /// <summary>
        /// TableDetail pro editaci
        /// </summary>
        Detail = 0,
        /// <summary>
        /// TableDetail pro PRESADIT - stůl aktuální pro editaci položek
        /// </summary>
        Presadit = 1,
        /// <summary>
        /// TableDetail pro ROZDELIT - stůl aktuální pro editaci položek
        /// </summary>
        Rozdelit = 2,
        /// <summary>
        /// Partial and full payment are separate actions, numbered after Rozdelit as 3 and 4.
        /// </summary>
        CastecnaPlatba = 3,
        Platba = 4
    }
}
