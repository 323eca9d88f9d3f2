/*
 * Request that identifies a stored document by its IdProvozovna, IdStul and IdStulOp values.
 */
namespace MelriVan.Models.Api
{
    public class GetUctenkaInfoRequest
    {
        public int IdProvozovna { get; set; }
        public int IdStul { get; set; }
        public int IdStulOp { get; set; }
    }
}
