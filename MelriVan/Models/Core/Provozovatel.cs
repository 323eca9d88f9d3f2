/*
 * Plain holder of two properties, IdProvozovatel and Nazev, with no behaviour.
 */
namespace MelriVan.Models.Core
{
	public class Provozovatel
	{
		public int IdProvozovatel { get; set; }
		public string Nazev { get; set; }
	}
}
