/*
 * Request that identifies the receipt to reprint by table id and table operation id.
 */
namespace MelriVan.Models.Api
{
    public class UctenkaOpakovanyTiskRequest
    {
        public int IdStul { get; set; }
        public int IdStulOp { get; set; }
    }
}
