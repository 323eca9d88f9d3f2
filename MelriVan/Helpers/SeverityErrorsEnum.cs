namespace MelriVan.Helpers
{
    /// <summary>
    /// Hranice zavaznosti AppException.Severity
    /// </summary>
    public enum SeverityErrorsEnum : int
    {
        /// <summary>
        /// Chyba, od 15 je AppException Critical
        /// </summary>
        Error = 15,
        /// <summary>
        /// Zavazna chyba, od 17 se klient znovu prihlasuje
        /// </summary>
        SevereError = 17
    }
}
