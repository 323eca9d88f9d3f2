/*
 * Response with a success flag and the table after the note change.
 */
using MelriVan.Models.Core;

namespace MelriVan.Models.Api
{
    public class ZmenitPoznamkuResponse : IBaseApiResponse
    {
        public bool IsSuccess { get; set; }
        public StulAktualni Stul { get; set; }
    }
}
