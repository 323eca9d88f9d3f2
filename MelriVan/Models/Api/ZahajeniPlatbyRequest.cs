/*
 * Adds nothing to JXPresaditRozdelitPlatbaRequest, the same base that PresaditRozdelitRequest
 * uses.
 */
using static MelriVan.Models.Network.Contracts.JXGPokladna;

namespace MelriVan.Models.Api
{
    public class ZahajeniPlatbyRequest : JXPresaditRozdelitPlatbaRequest
    {
    }
}
