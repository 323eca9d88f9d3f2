/*
 * Callbacks from a WSClient: byte arrays with an explicit length, or DataContractBase messages.
 */
using MelriVan.Models.Network.Contracts;

namespace MelriVan.Services.Interface
{
	public interface INetworkMessageReceiver
	{
		void PushReceived(WSClient sender, byte[] data, int dataLen);
		void MessageReceived(WSClient sender, DataContractBase dcb);
	}
}
