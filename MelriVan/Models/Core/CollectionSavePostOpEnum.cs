namespace MelriVan.Models.Core
{
    /// <summary>
    /// Operace po uložení dat
    /// </summary>
    public enum CollectionSavePostOpEnum : int
    {
        /// <summary>
        /// Údaj neplatí
        /// </summary>
        No = 0,

        /// <summary>
        /// Přenačtení aktuálního řádku nadřízené kolekce
        /// </summary>
        ReloadParentCurrent = 1,

        /// <summary>
        /// Přenačtení všech řáku nadřízené kolekce 
        /// </summary>
        ReloadAllParentRows = 2,
        /// <summary>
        /// Ve výsledném Response paketu budou již nová data aktualizovaného řádku, takže není nutné přenačítat aktuální řádek
        /// </summary>
        ResultContainsParentCurrent = 0x08,

        /// <summary>
        /// Presentacni vrstva (GUI) bude volat metodu Refresh
        /// </summary>
        InvokeParentCurrentRefresh = 16,

        /// <summary>
        /// Presentacni vrstva (GUI) bude přenačtevat celý seznam
        /// </summary>
        InvokeParentReload = 17
    }
}
