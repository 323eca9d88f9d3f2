/*
 * Data contract with IdStul, a StulSeRusi flag, two decimal amounts, a StulAktualni and Bony as a
 * list of untyped object arrays, read under one-letter keys.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace MelriVan.Models.Core
{
	[DataContract]
	public class ResultObjednavka
	{
		[DataMember(Name = "a")]
		public int IdStul { get; set; }
		
		[DataMember(Name = "c")]
		public bool StulSeRusi { get; set; }

		[DataMember(Name = "d")]
		public decimal PlatbaCastkaNezaok { get; set; }

		[DataMember(Name = "e")]
		public decimal PlatbaCastkaZaok { get; set; }

		[DataMember(Name = "s")]
		public StulAktualni Stul { get; set; }

		[DataMember(Name = "t")]
		public List<object[]> Bony { get; set; }
		
	}
}
