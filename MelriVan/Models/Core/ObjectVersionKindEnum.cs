namespace MelriVan.Models.Core
{
    /// <summary>
    /// Druh verze objektu
    /// </summary>
    public enum ObjectVersionKindEnum : byte
    {
        /// <summary>
        /// Popisky polí a datových dat v client kulturách
        /// </summary>
        STRINGS = 1
    }
}
