namespace MelriVan.Models.Core
{
    /// <summary>
    /// Parametry ke spusteni platby
    /// </summary>
    public class ZahajitPlatbuParam
    {
        /// <summary>
        /// id stolu
        /// </summary>
        public int IdStul { get; set; }
        /// <summary>
        /// Priznak objednavky
        /// </summary>
        public bool JeObjednavka { get; set; }
        /// <summary>
        /// Priznak ze je zpusteno z detailu stolu, nebo z rozprac. objednavek
        /// pokud ze seznamu prichazi a JeObjednavka je ve false, pak se platba spousti na netisk jednoho stolu s vybranym tiskem
        /// </summary>
        public bool JeZDetailu { get; set; }
        /// <summary>
        /// Priznak castecne platby
        /// </summary>
        public bool JeCastecna { get; set; }



    }
}
