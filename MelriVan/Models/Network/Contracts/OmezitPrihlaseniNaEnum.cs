/*
 * Three explicitly numbered options; Neomezovat is zero and the default.
 */
namespace MelriVan.Models.Network.Contracts
{
	public enum OmezitPrihlaseniNaEnum
	{
		Neomezovat = 0,
		Pokladna = 1,
		Manager = 2
	}
}
