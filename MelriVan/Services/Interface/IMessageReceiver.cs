using MelriVan.Models.Network.Contracts;

namespace MelriVan.Services.Interface
{
	/// <summary>
	/// Interface for a WS Message receiver
	/// </summary>
	public interface IMessageReceiver
	{
		/// <summary>
		/// Receives a decoded message, while PushReceived gets raw bytes.
		/// </summary>
		void MessageReceived(object sender, DataContractBase message);

		void PushReceived(object sender, byte[] data);
	}
}
