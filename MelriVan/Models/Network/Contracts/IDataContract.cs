namespace MelriVan.Models.Network.Contracts
{
    /// <summary>
    /// Znacka datoveho kontraktu predavaneho mimo zpravu, napr. v idx parametru URI
    /// </summary>
    public interface IDataContract
    {
    }
}
