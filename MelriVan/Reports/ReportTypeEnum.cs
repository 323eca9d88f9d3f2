using System;
using MelriVan.Models.Network;

namespace MelriVan.Reports
{
	/// <summary>
	/// Enum - Report Type
	/// </summary>
	public enum ReportTypeEnum
    {
		Uctenka = 0x01,
		UctenkaNahled = 0x02,
		Uzaverka = 0x05,
		/// <summary>
		/// Bon takes its value from ReportMessages.MTYPE_BON, so changing that constant also
		/// changes this member.
		/// </summary>
		Bon = ReportMessages.MTYPE_BON //0x08 //8
	}
}
