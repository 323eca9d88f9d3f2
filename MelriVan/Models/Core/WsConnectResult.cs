/*
 * Connection outcome that holds either a WSWrapper or an AppException.
 */
using System.Net.Http;

namespace MelriVan.Models.Core
{
    public class WsConnectResult
    {
        public MelriVan.Models.Network.Wrappers.WSWrapper WSWrapper { get; set; }

        public AppException AppException { get; set; }

    }
}
