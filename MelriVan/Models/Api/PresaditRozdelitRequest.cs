/*
 * Adds nothing to JXPresaditRozdelitPlatbaRequest; it only gives that contract a request type of
 * its own.
 */
using static MelriVan.Models.Network.Contracts.JXGPokladna;

namespace MelriVan.Models.Api
{
    public class PresaditRozdelitRequest : JXPresaditRozdelitPlatbaRequest
    {
    }
}
