/*
 * Request holding the coupon identifier as text in IdEan.
 */
namespace MelriVan.Models.Api
{
    public class GetKuponInfoRequest
    {
        public string IdEan { get; set; }
    }
}
