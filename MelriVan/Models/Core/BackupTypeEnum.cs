namespace MelriVan.Models.Core
{
    /// <summary>
    /// Typ backup
    /// </summary>
    public enum BackupTypeEnum : byte
    {
        /// <summary>
        /// Plný backup
        /// </summary>
        FullBackup = 0,
        /// <summary>
        /// Diferenciální backup
        /// </summary>
        Differential = 1
    }

}
