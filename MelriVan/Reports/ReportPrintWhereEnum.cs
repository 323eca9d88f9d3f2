using System;

namespace MelriVan.Reports
{
	/// <summary>
	/// Enum - Where the printing should be done
	/// </summary>
	/// <remarks>Enum synchronized with server. It is critical to keep this Enum synchronized with server!</remarks>
	public enum ReportPrintWhereEnum
	{
		/// <summary>
		/// Inherit is 0, so a default value defers to another setting rather than choosing a
		/// target.
		/// </summary>
		Inherit = 0,
		Klient = 1,
		Server = 2,
		Netisknout = 3
	}
}
