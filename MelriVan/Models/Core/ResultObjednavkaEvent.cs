/*
 * Wraps a ResultObjednavka with two flags, ObjednavkaZrusena and JePlatba.
 */
namespace MelriVan.Models.Core
{
	public class ResultObjednavkaEvent
	{
		public ResultObjednavka ResultObjednavka { get; set; }
		public bool ObjednavkaZrusena { get; set; }
		public bool JePlatba { get; set; }
	}
}
