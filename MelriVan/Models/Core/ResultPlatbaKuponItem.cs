/*
 * Data contract whose Nazev text is computed from KuponTyp and the matching amount.
 */
using System.Runtime.Serialization;

namespace MelriVan.Models.Core
{
	[DataContract]
	public class ResultPlatbaKuponItem
	{
		[DataMember (Name = "a")] public int IdKupon { get; set; }
		[DataMember (Name = "b")] public string KuponTyp { get; set; }
		[DataMember (Name = "c")] public decimal SlevaCastka { get; set; }
		[DataMember (Name = "d")] public decimal? SlevaProcento { get; set; }
		/// <summary>
		/// "P" prints SlevaProcento followed by %, treating null as 0, and "C" prints SlevaCastka
		/// followed by Kč. Any other KuponTyp, including null, gives "???". For example, "P" with
		/// 10 yields "Slevová karta 10%".
		/// </summary>
		public string Nazev
		{
			get
			{
				return KuponTyp == "P" ? "Slevová karta " + (SlevaProcento ?? 0).ToString() + "%"
					: KuponTyp == "C" ? "Voucher v ceně " + SlevaCastka.ToString() + " Kč"
					:
					"???";
			}
		}
	}
}
