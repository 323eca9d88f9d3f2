using System;

namespace MelriVan.Models.Network
{
	/// <summary>
	/// Enum - Platform family
	/// </summary>
	public enum PlatformEnum
	{
		/// <summary>
		/// The values are not contiguous (1 and 16), so they must not be used as an array index.
		/// </summary>
		Windows = 1,
		Android = 16
	}
}
