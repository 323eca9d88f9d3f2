/*
 * Response with a success flag and a ReportPrintWhereEnum that says where to print.
 */
using MelriVan.Reports;

namespace MelriVan.Models.Api
{
    public class NahledUctenkyResponse : IBaseApiResponse
    {
        public bool IsSuccess { get; set; }

        public ReportPrintWhereEnum PrintWhere { get; set; }
    }
}
