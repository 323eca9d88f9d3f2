namespace MelriVan.Models.Api
{
    /// <summary>
    /// Polozky uz ulozeneho dokladu, prvni pouziti metody OpakovanyTisk
    /// v pripade potreby dalsich informaci se metoda muze rozsirit
    /// </summary>
    public class PaymentDetailItem
    {
        public string Polozka { get; set; }
        public decimal Mnozstvi { get; set; }
        /// <summary>
        /// Cena is the price for the item line as stored.
        /// </summary>
        public decimal Cena { get; set; }
    }
}
