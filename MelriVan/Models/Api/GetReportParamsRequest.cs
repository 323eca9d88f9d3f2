/*
 * Empty request type: reading report parameters sends no input fields.
 */
namespace MelriVan.Models.Api
{
    public class GetReportParamsRequest
    {
    }
}
