/*
 * Describes one table lock for data-contract serialisation, using the short member names a, b and
 * l.
 */
using System;
using System.Runtime.Serialization;

namespace MelriVan.Models
{
	[DataContract]
	public class StulLock_DC
	{
		[DataMember(Name ="a")]
		public int IdStul { get; set; }

		[DataMember(Name = "b")]
		public string KodStolu { get; set; }

		[DataMember(Name = "l")]
		public Guid RelaceUId { get; set; }
	}
}
