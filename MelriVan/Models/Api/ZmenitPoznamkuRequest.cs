/*
 * Request that pairs a table id with the new note text.
 */
using MelriVan.Models.Core;

namespace MelriVan.Models.Api
{
    public class ZmenitPoznamkuRequest
    {
        public int IdStul { get; set; }
        public string Poznamka { get; set; }
    }
}
