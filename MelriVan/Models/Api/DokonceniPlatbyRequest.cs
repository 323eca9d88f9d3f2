/*
 * Adds nothing to JXPlatbaRequest; it only gives that contract a request type of its own.
 */
using static MelriVan.Models.Network.Contracts.JXGPokladna;

namespace MelriVan.Models.Api
{
    public class DokonceniPlatbyRequest : JXPlatbaRequest
    {
    }
}
