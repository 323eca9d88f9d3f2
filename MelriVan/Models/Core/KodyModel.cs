/*
 * Holds a KodyRozlozeni in an internal field; the constructor does nothing.
 */
namespace MelriVan.Models.Core
{
	public class KodyModel
	{
		internal KodyRozlozeni itemsKody;

		public KodyModel()
		{
		}
	}
}
