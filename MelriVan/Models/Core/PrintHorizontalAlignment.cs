namespace MelriVan.Models.Core
{
    /// <summary>
    /// Horizontální zarovnání
    /// </summary>
    public enum PrintHorizontalAlignment : int 
    {
        /// <summary>
        /// Vlevo
        /// </summary>
        Left = 0, 
        /// <summary>
        /// Vpravo
        /// </summary>
        Right = 1,
        /// <summary>
        /// Vystředit
        /// </summary>
        Center = 2
    }
}
