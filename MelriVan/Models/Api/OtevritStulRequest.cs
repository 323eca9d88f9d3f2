/*
 * Request with a table id and the StulAktualniOpTypeEnum value used to open it.
 */
using MelriVan.Models.Core;

namespace MelriVan.Models.Api
{
    public class OtevritStulRequest
    {
        public int IdStul { get; set; }
        public StulAktualniOpTypeEnum OpType { get; set; }
    }
}
