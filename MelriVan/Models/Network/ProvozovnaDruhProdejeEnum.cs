/*
 * Two explicit codes; Restaurace is zero and so the default value.
 */
namespace MelriVan.Models.Network
{
	public enum ProvozovnaDruhProdejeEnum
	{
		Restaurace = 0,
		StankovyProdej = 1
	}
}
