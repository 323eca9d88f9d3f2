namespace MelriVan.Models.Core
{
    /// <summary>
    /// Druh objektu
    /// </summary>
    public enum DataObjectKindEnum : int
    {
        /// <summary>
        /// Bez omezení
        /// </summary>
        No = 0,
        /// <summary>
        /// Objekt je pohled
        /// </summary>
        Vw = 1,
        /// <summary>
        /// Objekt je stored procedure
        /// </summary>
        Sp = 2,
        /// <summary>
        /// Objekt je URL služba
        /// </summary>
        Url = 6,
        /// <summary>
        /// Objekt je URL služba s query string parametrem
        /// </summary>
        UrlQSKey = 0x07,
        /// <summary>
        /// Načítá obsah v odděleném Thread na pozadí
        /// </summary>
        AsLoad = 16
    }
}
