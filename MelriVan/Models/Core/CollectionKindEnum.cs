namespace MelriVan.Models.Core
{
    /// <summary>
    /// Rozdělení datové kolekce
    /// </summary>
    public enum CollectionKindEnum : int
    {
        /// <summary>
        /// Bez omezení
        /// </summary>
        No      = 0,
        /// <summary>
        /// Seznam
        /// </summary>
        List    = 1,
        /// <summary>
        /// Detail
        /// </summary>
        Detail  = 2,
        /// <summary>
        /// Podrecordset
        /// </summary>
        SubList = 3,
        /// <summary>
        /// Plain sequential kinds, not flags; CheckedList continues the sequence as 4.
        /// </summary>
        CheckedList = 4
    }
}
