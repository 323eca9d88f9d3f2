/*
 * Response carrying only the success flag that IBaseApiResponse requires.
 */
namespace MelriVan.Models.Api
{
    public class UlozitNastaveniResponse : IBaseApiResponse
    {
        public bool IsSuccess { get; set; }
    }
}
