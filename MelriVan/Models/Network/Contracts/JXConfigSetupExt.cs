using System.Runtime.Serialization;

namespace MelriVan.Models.Network.Contracts
{
    /// <summary>
    /// Rozsirena konfigurace ziskana ze serveru
    /// </summary>
    [DataContract]
    public class JXConfigSetupExt : JXConfigSetup
    {
    }
}
