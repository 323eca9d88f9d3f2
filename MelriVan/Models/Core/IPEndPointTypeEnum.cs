namespace MelriVan.Models.Core
{
    /// <summary>
    /// Typ IP adresy pro TCP spojení
    /// </summary>
    public enum IPEndPointTypeEnum : int 
    {
        /// <summary>
        /// Lokální (jen příjem)
        /// </summary>
        Local = 0,
        /// <summary>
        /// Libovolná (oběma směry)
        /// </summary>
        Any = 1
    }
}
