/*
 * Request that carries the whole order as one JSON string in RequestJson.
 */
namespace MelriVan.Models.Api
{
    public class DokoncitObjednavkuRequest
    {
        public string RequestJson { get; set; }
    }
}
