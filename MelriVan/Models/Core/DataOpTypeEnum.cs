namespace MelriVan.Models.Core
{
    /// <summary>
    /// Typ manipulace s daty
    /// </summary>
    public enum DataOpTypeEnum : int
    {
        /// <summary>
        /// Write operations use 1 to 3 and reads start at 8, so the groups differ by range.
        /// </summary>
        None        = 0,
        Create      = 1,
        Update      = 2,
        Delete      = 3,
        GetList     = 8,
        GetDetail   = 9
    }
}
