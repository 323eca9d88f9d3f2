/*
 * Response with a success flag and the resulting tables as a ResultStolyExtList.
 */
using MelriVan.Models.Core;

namespace MelriVan.Models.Api
{
    public class PresaditRozdelitResponse : IBaseApiResponse
    {
        public bool IsSuccess { get; set; }
        public ResultStolyExtList Stoly { get; set; }
    }
}
