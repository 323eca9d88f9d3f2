/*
 * Serialized MenuPolozka with IdKod, Nazev, a Cena amount and an optional Vyrobeno amount, read
 * under one-letter keys.
 */
using System.Runtime.Serialization;

namespace MelriVan.Models.Core
{
	[DataContract]
	public class MenuPolozka
	{
		[DataMember(Name = "a")]
		public int IdKod { get; set; }

		[DataMember(Name = "b")]
		public string Nazev { get; set; }

		[DataMember(Name = "c")]
		public decimal Cena { get; set; }

		[DataMember(Name = "d")]
		public decimal? Vyrobeno { get; set; }
	}
}
