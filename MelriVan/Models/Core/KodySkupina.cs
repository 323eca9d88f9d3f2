/*
 * Top level of the serialized tree. Init sets the colour, then passes the three shared lists down
 * through each KodyPodskupina to every KodyKod.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.Serialization;

namespace MelriVan.Models.Core
{
	[DataContract]
	[DebuggerDisplay("Nazev = {Nazev} ({IdSkupina})")]
	public class KodySkupina
	{
		public KodySkupina()
		{

		}

		[DataMember(Name = "a")]
		public int IdSkupina { get; set; }

		[DataMember(Name = "b")]
		public string Nazev { get; set; }

		[DataMember(Name = "c")]
		public int? BarvaARGB { get; set; }

		[DataMember(Name = "p")]
		public List<KodyPodskupina> Podskupiny { get; set; }

		public KodyPodskupina SelectedPodskupina { get; set; }
		public System.Drawing.Color Barva { get; set; }

		/// <summary>
		/// Barva is white when BarvaARGB is null, and a null Podskupiny leaves the lists untouched.
		/// Entries reach the lists in KodySkupina order, then KodyPodskupina order, then KodyKod
		/// order. SelectedPodskupina is not set here.
		/// </summary>
		public void Init(List<KodyKod> kodyList, List<KodyKod> kodyMenu, List<KodyKod> kodyOblibene)
		{
			if (BarvaARGB.HasValue)
				Barva = System.Drawing.Color.FromArgb(BarvaARGB.Value);
			else
				Barva = System.Drawing.Color.White;

			if (Podskupiny != null)
			{
				foreach (KodyPodskupina kp in Podskupiny)
					kp.Init(this, kodyList, kodyMenu, kodyOblibene);
			}
		}
	}
}
