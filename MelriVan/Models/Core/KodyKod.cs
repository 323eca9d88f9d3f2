/*
 * One KodyKod entry, read under one-letter keys, then linked by Init into its KodyPodskupina and
 * KodySkupina and sorted into shared lists. Members without DataMember are derived in Init or
 * assigned by other code.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.Serialization;

namespace MelriVan.Models.Core
{
	[DataContract]
	[DebuggerDisplay("Nazev = {Nazev} ({IdKod})")]
	public class KodyKod
	{
		[DataMember(Name = "a")]
		public int IdKod { get; set; }

		[DataMember(Name = "b")]
		public string Nazev { get; set; }

		[DataMember(Name = "c")]
		public bool Zakazat { get; set; }

		[DataMember(Name = "d")]
		public decimal CenaMJ { get; set; }

		[DataMember(Name = "e")]
		public int? BarvaARGB { get; set; }

		[DataMember(Name = "f")]
		public int? Radek { get; set; }

		[DataMember(Name = "g")]
		public int? Poradi { get; set; }

		[DataMember(Name = "h")]
		public int Typ { get; set; }

		[DataMember(Name = "i")]
		public int Oblibene { get; set; }

		public KodySkupina Skupina { get; set; }
		public KodyPodskupina Podskupina { get; set; }
		public System.Drawing.Color Barva { get; set; }
		public MenuPolozka MenuPolozka { get; set; }
		public int IdMenu { get; set; }

		public string MJ => "ks";

		public int DecPlaces
		{
			get; set;
		}

		/// <summary>
		/// Called by KodyPodskupina.Init for each entry. Barva falls back to white when BarvaARGB
		/// is null. The entry is always appended to kodyList, to kodyMenu only when Typ equals the
		/// Menu enum value, and to kodyOblibene whenever Oblibene is nonzero, so one entry can land
		/// in all three lists.
		/// </summary>
		internal void Init(KodyPodskupina podskupina, List<KodyKod> kodyList, List<KodyKod> kodyMenu, List<KodyKod> kodyOblibene)
		{
			Podskupina = podskupina;
			// Relies on podskupina.Skupina already being set, which KodyPodskupina.Init does
			// before looping over its entries.
			Skupina = podskupina.Skupina;

			if (BarvaARGB.HasValue)
				Barva = System.Drawing.Color.FromArgb(BarvaARGB.Value);
			else
				Barva = System.Drawing.Color.White;

			kodyList.Add(this);
			if (Typ == (int)KodVazbaTypEnum.Menu)
				kodyMenu.Add(this);
			if (Oblibene != 0)
				kodyOblibene.Add(this);
		}
	}
}
