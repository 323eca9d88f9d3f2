/*
 * Serialized holder of IdMenu, IdMenuBatch and a list of MenuPolozka entries, read under
 * one-letter keys.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace MelriVan.Models.Core
{
	[DataContract]
	public class MenuDenPolozky
	{
		[DataMember(Name = "a")]
		public int IdMenu { get; set; }

		[DataMember(Name = "b")]
		public int IdMenuBatch { get; set; }

		[DataMember(Name = "m")]
		public List<MenuPolozka> Polozky { get; set; }
	}
}
