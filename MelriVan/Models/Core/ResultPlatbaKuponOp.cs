/*
 * Data contract with IdKupon, KuponTyp, an OpType, four decimal amounts, and lists of
 * ResultPlatbaKuponItem and ResultPlatbaAkce, read under one-letter keys.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace MelriVan.Models.Core
{
	[DataContract]
	public class ResultPlatbaKuponOp
	{
		/// <summary>
		/// Unknown is 0, the default of the enum type, so an unset OpType reads as Unknown.
		/// </summary>
		public enum KuponOpTypeEnum
		{
			Unknown = 0,
			Add = 1,
			Remove = 2
		}

		[DataMember (Name = "a")] public int IdKupon { get; set; }
		[DataMember (Name = "b")] public string KuponTyp { get; set; }
		[DataMember (Name = "c")] public KuponOpTypeEnum OpType { get; set; }
		[DataMember (Name = "d")] public decimal CastkaBezSlev { get; set; }
		[DataMember (Name = "e")] public decimal CastkaSlevyStul { get; set; }
		[DataMember (Name = "f")] public decimal PlatbaCastkaNezaok { get; set; }
		[DataMember (Name = "g")] public decimal PlatbaCastkaZaok { get; set; }
		[DataMember (Name = "k")] public List<ResultPlatbaKuponItem> Kupony { get; set; }
		[DataMember (Name = "x")] public List<ResultPlatbaAkce> Akce { get; set; }


	}
}
