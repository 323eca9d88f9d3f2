/*
 * Request naming, by IdStul, the table whose order is cancelled.
 */
namespace MelriVan.Models.Api
{
    public class ZrusitObjednavkuRequest
    {
        public int IdStul { get; set; }
    }
}
