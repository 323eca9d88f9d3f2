namespace MelriVan.Models.Network.Contracts
{
    /// <summary>
    /// Znacka komunikacniho kontraktu; jeho namespace urcuje, ktere typy DataContractSerializer registruje
    /// </summary>
    public interface IDataContractBase
    {
    }
}
