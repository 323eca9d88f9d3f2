/*
 * Data contract whose members serialize under their own property names: StulId, StulOpId,
 * KodStolu, the KUhrade amount, the Zadano time and ZarizeniNazev.
 */
using System;
using System.Runtime.Serialization;

namespace MelriVan.Models.Core
{
	[DataContract]
	public class PlatbaInfo_DC
	{
		[DataMember]
		public int StulId { get; set; }

		[DataMember]
		public int StulOpId { get; set; }

		[DataMember]
		public string KodStolu { get; set; }

		[DataMember]
		public decimal KUhrade { get; set; }

		[DataMember]
		public DateTime Zadano { get; set; }

		[DataMember]
		public string ZarizeniNazev { get; set; }
	}
}
