/*
 * Request naming, by IdStul, the table whose payment is cancelled.
 */
namespace MelriVan.Models.Api
{
    public class ZruseniPlatbyRequest
    {
        public int IdStul { get; set; }
    }
}
