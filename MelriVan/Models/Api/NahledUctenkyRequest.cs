/*
 * Request naming, by IdStul, the table whose receipt preview is wanted.
 */
namespace MelriVan.Models.Api
{
    public class NahledUctenkyRequest
    {
        public int IdStul { get; set; }
    }
}
