/*
 * Response carrying a success flag and the ResultPlatbaKuponOp coupon operation result.
 */
using MelriVan.Models.Core;

namespace MelriVan.Models.Api
{
    public class AplikovatSlevuResponse : IBaseApiResponse
    {
        public bool IsSuccess { get; set; }

        public ResultPlatbaKuponOp PlatbaKuponOp { get; set; }
    }
}
