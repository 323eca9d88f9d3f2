/*
 * Two protocol codes: HTTP is zero and the default, WS is one.
 */
namespace MelriVan.Models.Network
{
    public enum NetworkProtocolTypeEnum
    {
		HTTP = 0,
		WS = 1
    }
}
