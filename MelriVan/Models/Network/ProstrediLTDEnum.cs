using System;

namespace MelriVan.Models.Network
{
	/// <summary>
	/// Enum. Which enviroment?
	/// </summary>
	public enum ProstrediLTDEnum
	{
		/// <summary>
		/// if not defined
		/// </summary>
		INVALID = -1,
		/// <summary>
		/// INVALID is -1 so that NOTSET can remain the zero default.
		/// </summary>
		NOTSET = 0,
		LIVE = 1,
		TEST = 2,
		DEV = 3
	}
}
