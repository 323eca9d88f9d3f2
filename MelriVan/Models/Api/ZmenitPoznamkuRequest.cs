using MelriVan.Models.Core;

namespace MelriVan.Models.Api
{
    public class ZmenitPoznamkuRequest
    {
        /// <summary>
        /// A note of null or empty is passed through as given.
        /// </summary>
        public int IdStul { get; set; }
        public string Poznamka { get; set; }
    }
}
