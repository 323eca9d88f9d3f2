using System.Runtime.Serialization;

namespace MelriVan.Models.Network.Contracts
{
    /// <summary>
    /// Kontrakty provozovatelu
    /// </summary>
    public static class JXGProvozovatele
    {
        /// <summary>
        /// Provozovatel
        /// </summary>
        [DataContract]
        public class JXProvozovatele
        {
        }
    }
}
