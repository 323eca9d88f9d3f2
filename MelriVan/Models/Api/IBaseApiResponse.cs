namespace MelriVan.Models.Api
{
    /// <summary>
    /// Base API Response
    /// </summary>
    public interface IBaseApiResponse
    {
        bool IsSuccess { get; set; }
    }
}
