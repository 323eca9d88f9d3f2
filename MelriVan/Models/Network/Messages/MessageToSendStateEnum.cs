/*
 * Four implicitly numbered states, 0 to 3; Awaiting is the default.
 */
namespace MelriVan.Models.Network.Messages
{
	public enum MessageToSendStateEnum
    {
		Awaiting,
		AwaitingReSend,
		Sent,
		Failed
    }
}
