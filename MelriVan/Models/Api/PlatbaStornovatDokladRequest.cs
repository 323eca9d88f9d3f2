/*
 * Request that selects the document to cancel by IdProvozovna, IdStul and IdStulOp.
 */
namespace MelriVan.Models.Api
{
    public class PlatbaStornovatDokladRequest
    {
        public int IdProvozovna { get; set; }
        public int IdStul { get; set; }
        public int IdStulOp { get; set; }
    }
}
