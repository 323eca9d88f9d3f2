/*
 * Response with a success flag and the ResultObjednavka result.
 */
using MelriVan.Models.Core;

namespace MelriVan.Models.Api
{
    public class ZrusitObjednavkuResponse : IBaseApiResponse
    {
        public bool IsSuccess { get; set; }

        public ResultObjednavka Objednavka { get; set; }
    }
}
