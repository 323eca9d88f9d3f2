/*
 * Data contract of counts and amounts under one-letter keys. Three computed properties keep
 * PlatbaPolozekUplatnit between zero and the smaller of two counts.
 */
using System.Runtime.Serialization;

namespace MelriVan.Models.Core
{
	[DataContract]
	public class ResultPlatbaAkce
	{
		[DataMember (Name = "a")] public int IdAkce { get; set; }
		[DataMember (Name = "b")] public string Nazev { get; set; }
		[DataMember (Name = "c")] public decimal BodyPlatbaZisk { get; set; }
		[DataMember (Name = "d")] public decimal BodyKUplatneni { get; set; }
		[DataMember (Name = "e")] public decimal PolozkaBodyAkceUplatneni { get; set; }
		[DataMember (Name = "f")] public int PolozekNaStoleKUplatneni { get; set; }
		[DataMember (Name = "g")] public int PolozekNaBodyKUplatneni { get; set; }

		[DataMember (Name = "h")] public int PlatbaPolozekUplatnit { get; set; }

		/// <summary>
		/// Minimum of PolozekNaBodyKUplatneni and PolozekNaStoleKUplatneni; for example, 3 and 5
		/// give 3.
		/// </summary>
		public int UplatnitMaxMozno
		{
			get { return PolozekNaBodyKUplatneni <= PolozekNaStoleKUplatneni ? PolozekNaBodyKUplatneni : PolozekNaStoleKUplatneni; }
		}

		/// <summary>
		/// True while PlatbaPolozekUplatnit is below that minimum: with a minimum of 3, a value of
		/// 2 gives true and 3 gives false.
		/// </summary>
		public bool AddEnabled
		{
			get { return UplatnitMaxMozno > PlatbaPolozekUplatnit; }
		}

		public bool SubEnabled
		{
			get { return PlatbaPolozekUplatnit > 0; }
		}
	}
}
