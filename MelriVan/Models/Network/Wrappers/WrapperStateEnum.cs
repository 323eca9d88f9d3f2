using System;

namespace MelriVan.Models.Network.Wrappers
{
	/// <summary>
	/// Enum - State of a network connection
	/// </summary>
	public enum WrapperStateEnum : byte
	{
		/// <summary>
		/// The byte underlying type keeps the values within 0–255. Closed and Aborted are distinct
		/// end states.
		/// </summary>
		None = 0x00,
		Connecting = 0x01,
		Open = 0x02,
		CloseSent = 0x03,
		CloseReceived = 0x04,
		Closed = 0x05,
		Aborted = 0x06
	}
}
