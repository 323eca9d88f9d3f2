/*
 * Response with a success flag and the StulAktualni returned as PrvniStul.
 */
using MelriVan.Models.Core;

namespace MelriVan.Models.Api
{
    public class OtevritStulResponse : IBaseApiResponse
    {
        public bool IsSuccess { get; set; }
        
        public StulAktualni PrvniStul { get; set; }
    }
}
