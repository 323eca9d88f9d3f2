namespace MelriVan.Models.Core
{
    /// <summary>
    /// Druh výstrahy
    /// </summary>
    public enum TranslatedMessageTypeEnum : byte
    {
        /// <summary>
        /// Informace
        /// </summary>
        Info = 0,
        /// <summary>
        /// Varování
        /// </summary>
        Warning = 0x01,
        /// <summary>
        /// Problém, alert, nutnost reakce
        /// </summary>
        Critical = 0x02,
        /// <summary>
        /// Chyba aplikace s datovou úložnou vrstvou (lo SQL databází) - přímá ochrana databáze
        /// </summary>
        SQLLogicError = 0x04,
        /// <summary>
        /// Fatální chyba, nelze pokračovat, stop - aplikace se ukončí
        /// </summary>
        FatalAndStop = 0x08,
        /// <summary>
        /// Pokus o narušení bezpečnosti a integrity aplikace a dat
        /// </summary>
        Security = 0x10
    }
}
