namespace MelriVan.Models.Core
{
    /// <summary>
    /// Typ položky výběru v historii objednávek
    /// </summary>
    public enum OrderHistoryPickItemTypeEnum :int
    {
        /// <summary>
        /// Položka výběru je platbou
        /// </summary>
        Payment = 0,
        /// <summary>
        /// Položka výběru je částečným přesunem stolu
        /// </summary>
        PartMoveTable = 1,
        /// <summary>
        /// Položka výběru je částečným přesunem do nového stolu
        /// </summary>
        PartMoveNewTable
    }
}
