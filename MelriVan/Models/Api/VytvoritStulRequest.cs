/*
 * Request carrying the StulAktualni table data to create from.
 */
using MelriVan.Models.Core;

namespace MelriVan.Models.Api
{
    public class VytvoritStulRequest
    {
        public StulAktualni Stul { get; set; }
    }
}
