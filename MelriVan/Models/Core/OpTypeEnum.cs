namespace MelriVan.Models.Core
{
    /// <summary>
    /// Typ operace v XMLSync pro zavádění položek
    /// </summary>
    public enum OpTypeEnum : byte
    {
        /// <summary>
        /// Add, Edit and Delete are single bits 1, 2 and 4, yet the enum has no Flags attribute.
        /// </summary>
        Unknown = 0,
        /// <summary>
        /// Add - jen přidání nového záznamu
        /// </summary>
        Add = 1,
        /// <summary>
        /// Edit - přidání nového a v případě existence aktualizace v DB
        /// </summary>
        Edit = 2,
        /// <summary>
        /// Delete - zrušení té položky v DB
        /// </summary>
        Delete = 4
    }
}
