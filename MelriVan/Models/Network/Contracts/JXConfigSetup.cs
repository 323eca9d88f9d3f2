using System.Runtime.Serialization;

namespace MelriVan.Models.Network.Contracts
{
    /// <summary>
    /// Konfigurace ziskana ze serveru
    /// </summary>
    [DataContract]
    public class JXConfigSetup
    {
    }
}
