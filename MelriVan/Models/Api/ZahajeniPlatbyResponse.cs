/*
 * Response with a success flag and the resulting table in ResultStul.
 */
using MelriVan.Models.Core;

namespace MelriVan.Models.Api
{
    public class ZahajeniPlatbyResponse : IBaseApiResponse
    {
        public bool IsSuccess { get; set; }
        public StulAktualni ResultStul { get; set; }
    }
}
