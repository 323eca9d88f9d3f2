namespace MelriVan.Models.Core
{
    /// <summary>
    /// Typ přihlášení uživatele
    /// </summary>
    public enum UserLoginTypeEnum : byte
    {
        /// <summary>
        /// Uživatelské jméno a heslo
        /// </summary>
        User = 0,

        /// <summary>
        /// Pouze heslo pomocí PIN kódu
        /// </summary>
        PIN = 1,

        /// <summary>
        /// Pouze heslo určené RFID kartou
        /// </summary>
        RFID = 2
    }

}
