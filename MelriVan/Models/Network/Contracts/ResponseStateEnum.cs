using System;

namespace MelriVan.Models.Network.Contracts
{
	/// <summary>
	/// Enum - ResponseStateEnum
	/// </summary>
	/// <remarks>Enum propojený s Enum na serveru. Obě verze je NUTNÉ synchronizovat.</remarks>
	public enum ResponseStateEnum : byte
    {
		//Standard responses
		OK = 0x01, //= 1; /-Standard 200
		/// <summary>
		/// Ex and NetworkError are separate codes, so callers can tell a server-side exception from
		/// a transport failure.
		/// </summary>
		Ex = 0x02, //= 2; /-Standard 500
		NetworkError = 0x03,
		
		/// <summary>
		/// The gap from 0x03 to 0x10 matches the server's enum and must be kept.
		/// </summary>
		ServerLogicError = 0x10 //16
	}
}
