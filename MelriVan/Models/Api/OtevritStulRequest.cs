using MelriVan.Models.Core;

namespace MelriVan.Models.Api
{
    public class OtevritStulRequest
    {
        /// <summary>
        /// OpType selects the kind of open operation.
        /// </summary>
        public int IdStul { get; set; }
        public StulAktualniOpTypeEnum OpType { get; set; }
    }
}
