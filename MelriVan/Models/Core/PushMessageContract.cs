/*
 * Wrapper that holds a single MessageReceived in PushMessage.
 */
using MelriVan.Models.Network.Messages;

namespace MelriVan.Models.Core
{
	public class PushMessageContract
	{
		public MessageReceived PushMessage { get; set; }
	}
}
