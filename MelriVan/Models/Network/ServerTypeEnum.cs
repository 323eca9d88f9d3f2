using System;

namespace MelriVan.Models.Network
{
	/// <summary>
	/// Enum type for Server
	/// </summary>
	public enum ServerTypeEnum
	{
		/// <summary>
		/// Zero is Undefined, so a default-initialised field reads as unknown server type.
		/// </summary>
		Undefined = 0x00,
		StandAloneServer = 0x01,
		MasterServer = 0x02,
		SubServer = 0x03
	}
}
