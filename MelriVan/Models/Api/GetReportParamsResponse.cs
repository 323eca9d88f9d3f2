/*
 * Response with a success flag and the ReportsCollection holding the report parameters.
 */
using MelriVan.Models.Core;
using MelriVan.Reports;

namespace MelriVan.Models.Api
{
    public class GetReportParamsResponse : IBaseApiResponse
    {
        public bool IsSuccess { get; set; }
        public ReportsCollection Reports { get; set; }
    }
}
