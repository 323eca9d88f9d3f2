/*
 * Plain pair of two string properties, Name and Value, with no behaviour.
 */
namespace MelriVan.Models.Core
{
	public class NameValue
	{
		public string Name { get; set; }
		public string Value { get; set; }
	}
}
