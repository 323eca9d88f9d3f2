namespace MelriVan.Models.Core
{
    /// <summary>
    /// Definice prostředí
    /// </summary>
    public enum EnvironmentEnum : int
    {
        /// <summary>
        /// Release candidate
        /// </summary>
        RC = 10,

        /// <summary>
        /// Testovací prostředí
        /// </summary>
        Test = 20,

        /// <summary>
        /// Live prostředí
        /// </summary>
        Live = 30
    }
}
