namespace MelriVan.Models.Core
{
    /// <summary>
    /// Akce položky seznamu
    /// </summary>
    public enum ListItemActionEnum : int
    {
        /// <summary>
        /// Plus 
        /// </summary>
        Plus = 1, 
        /// <summary>
        /// Minus
        /// </summary>
        Minus = 2, 
        /// <summary>
        /// Změna položky
        /// </summary>
        Change = 3,
        /// <summary>
        /// Odstranění položky
        /// </summary>
        Remove = 4, 
        /// <summary>
        /// Separator
        /// </summary>
        Sep = 0x40, 
        /// <summary>
        /// Poznámka ke složce
        /// </summary>
        GroupNote  = 0x41
    }
}
