/*
 * Response carrying only the success flag that IBaseApiResponse requires.
 */
using MelriVan.Reports;

namespace MelriVan.Models.Api
{
    public class SetReportParamsResponse : IBaseApiResponse
    {
        public bool IsSuccess { get; set; }
    }
}
