using System;

namespace MelriVan.Models.Network.Contracts
{
	/// <summary>
	/// Enum - Operation type
	/// </summary>
	public enum JXOpTypeEnum
	{
		/// <summary>
		/// Values 3 is skipped; keep the numbering as is rather than compacting.
		/// </summary>
		None = 0,
		GetList = 1,
		GetDetail = 2,
		Create = 4,
		Update = 5,
		Delete = 6
	}
}
