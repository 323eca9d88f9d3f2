namespace MelriVan.Helpers
{
    /// <summary>
    /// Cisla chyb (AppException.IdEvent)
    /// </summary>
    public enum ErrorsEnum : int
    {
        /// <summary>
        /// Spojeni resetovano (jako WSAECONNRESET)
        /// </summary>
        ErrConnectionReset = 10054
    }
}
