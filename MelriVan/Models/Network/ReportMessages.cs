namespace MelriVan.Models.Network
{
	/// <summary>
	/// Typy zprav sestav sdilene se serverem
	/// </summary>
	public static class ReportMessages
	{
		/// <summary>
		/// Bon (kitchen ticket); ReportTypeEnum.Bon takes its value from here.
		/// </summary>
		public const int MTYPE_BON = 0x08;
	}
}
