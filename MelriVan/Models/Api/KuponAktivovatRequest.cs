/*
 * Request that pairs a coupon id with an e-mail address.
 */
namespace MelriVan.Models.Api
{
    public class KuponAktivovatRequest
    {
        public int IdKupon { get; set; }
        public string Email { get; set; }
    }
}
