/*
 * Static defaults: program data folder names, default network port 6100, and an address suffix
 * that can be reassigned at runtime.
 */
namespace MelriVan.Models.Core
{
	class Constants
	{
		public Constants()
		{
		}

		internal static string s_DIR_ProgramDataFolder = "E-POS Stratum";
		internal static string s_DIR_ProgramDataSubFolder = "PokladnaClient";


		public static int DefNetworkPort { get; } = 6100;

		public static string DefNetworkAddressSuffix { get; set; } = "pokladna_test/";
	}
}
