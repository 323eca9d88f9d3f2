/*
 * Request data: a boolean flag plus an optional table id, coupon id, EAN text and decimal value.
 */
namespace MelriVan.Models.Api
{
    public class AplikovatSlevuRequest
    {
        public bool ZrusitSlevu { get; set; }
        public int? IdStul { get; set; }
        public int? IdKupon { get; set; }
        public string Ean { get; set; }
        public decimal? Hodnota { get; set; }
    }
}
