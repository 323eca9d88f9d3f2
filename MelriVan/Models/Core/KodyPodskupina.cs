/*
 * Middle level of the serialized KodySkupina, KodyPodskupina and KodyKod tree, keeping a back-link
 * to its KodySkupina and a Color derived from an optional ARGB int.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.Serialization;

namespace MelriVan.Models.Core
{
	[DataContract]
	[DebuggerDisplay("Nazev = {Nazev} ({IdPodskupina})")]
	public class KodyPodskupina
	{
		public KodySkupina Skupina { get; set; }

		[DataMember(Name = "a")]
		public int IdPodskupina { get; set; }

		[DataMember(Name = "b")]
		public string Nazev { get; set; }

		[DataMember(Name = "c")]
		public int? BarvaARGB { get; set; }

		[DataMember(Name = "k")]
		public List<KodyKod> Kody { get; set; }

		public System.Drawing.Color Barva { get; set; }

		/// <summary>
		/// Skupina is stored before the children are initialised because each KodyKod.Init copies
		/// it from here. Barva is white when BarvaARGB is null, and a null Kody list adds nothing
		/// to the shared lists.
		/// </summary>
		internal void Init(KodySkupina skupina, List<KodyKod> kodyList, List<KodyKod> kodyMenu, List<KodyKod> kodyOblibene)
		{
			Skupina = skupina;
			if (BarvaARGB.HasValue)
				Barva = System.Drawing.Color.FromArgb(BarvaARGB.Value);
			else
				Barva = System.Drawing.Color.White;

			if (Kody != null)
			{
				foreach (KodyKod kd in Kody)
					kd.Init(this, kodyList, kodyMenu, kodyOblibene);
			}
		}
	}
}
