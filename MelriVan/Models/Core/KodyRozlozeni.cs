/*
 * Root of the layout. After deserialization, Init walks every KodySkupina, KodyPodskupina and
 * KodyKod to build the flat lists that KodFind and other callers use.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Xamarin.Forms;

namespace MelriVan.Models.Core
{
	[DataContract]
	public class KodyRozlozeni
	{
		[DataMember(Name = "b")]
		public int KodyBatchId { get; set; }

		[DataMember(Name = "s")]
		public List<KodySkupina> Skupiny { get; set; }

		public List<KodyKod> Kody { get; set; }
		public List<KodyKod> KodyMenu { get; set; }
		public List<KodyKod> KodyOblibene { get; set; }

		public KodyKod KodCurrentlySelected { get; set; }

		/// <summary>
		/// The lists are built locally and assigned at the end, so a null Skupiny still yields
		/// empty, non-null lists. The capacities are only size hints.
		/// </summary>
		public void Init()
		{
			var kody = new List<KodyKod>(512);
			var kodyMenu = new List<KodyKod>(16);
			var kodyOblibene = new List<KodyKod>(64);

			if (Skupiny != null)
			{
				foreach (KodySkupina skup in Skupiny)
					skup.Init(kody, kodyMenu, kodyOblibene);
			}
			this.Kody = kody;
			this.KodyMenu = kodyMenu;
			this.KodyOblibene = kodyOblibene;
		}

		/// <summary>
		/// Linear search that returns the first match or null; it throws if Init has not run,
		/// because Kody is then null.
		/// </summary>
		public KodyKod KodFind(int idKod)
		{
			foreach (var kd in this.Kody)
			{
				if (kd.IdKod == idKod)
					return kd;
			}
			return null;
		}
	}
}
