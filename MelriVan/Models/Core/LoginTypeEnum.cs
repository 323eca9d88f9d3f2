namespace MelriVan.Models.Core
{
    /// <summary>
    /// Typ přihlášení do aplikace
    /// </summary>
    public enum LoginTypeEnum : byte
    {
        /// <summary>
        /// Uživateli jméno a heslo
        /// </summary>
        User = 0,
        /// <summary>
        /// Příhlášení heslem za pomocí PIN kódu
        /// </summary>
        PIN = 1,
        /// <summary>
        /// Příhlášení heslem za pomocí RFID
        /// </summary>
        RFID = 2
    }
}
