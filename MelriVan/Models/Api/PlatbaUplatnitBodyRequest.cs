/*
 * Request with an add flag, two integer counts, an action id and an optional table id.
 */
namespace MelriVan.Models.Api
{
    public class PlatbaUplatnitBodyRequest
    {
        public bool Pridat { get; set; }
        public int PlatbaPolozekUplatnit { get; set; }
        public int UplatnitMaxMozno { get; set; }
        public int IdAkce { get; set; }
        public int? IdStul { get; set; }
    }
}
