/*
 * Plain holder of IdKod, Nazev, a CenaMJ amount, and background and border colours.
 */
namespace MelriVan.Models.Core
{
	public class OrderingKod
	{
		public int IdKod { get; set; }
		public string Nazev { get; set; }
		public decimal CenaMJ { get; set; }

		public System.Drawing.Color BackgroundColor { get; set; }
		public System.Drawing.Color BorderColor { get; set; }
	}
}
