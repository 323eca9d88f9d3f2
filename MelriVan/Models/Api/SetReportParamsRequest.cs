/*
 * Request carrying a ReportsCollection of report parameters to store.
 */
using MelriVan.Reports;

namespace MelriVan.Models.Api
{
    public class SetReportParamsRequest
    {
        public ReportsCollection Reports { get; set; }
    }
}
