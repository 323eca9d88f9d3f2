/*
 * Response carrying only the success flag that IBaseApiResponse requires.
 */
namespace MelriVan.Models.Api
{
    public class ZruseniPlatbyResponse : IBaseApiResponse
    {
        public bool IsSuccess { get; set; }
    }
}
