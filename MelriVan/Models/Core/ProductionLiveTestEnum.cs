namespace MelriVan.Models.Core
{
    /// <summary>
    /// Originál, nebo test
    /// </summary>
    public enum ProductionLiveTestEnum : int
    {
        /// <summary>
        /// Nemá hodnotu
        /// </summary>
        NotSet  = 0,
        /// <summary>
        /// Provozní prostředí
        /// </summary>
        Live    = 1,
        /// <summary>
        /// Test prostředí
        /// </summary>
        Test    = 2
    }
}
