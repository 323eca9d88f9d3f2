/*
 * Combined data contract bundling the ProvozovnaCastiStolyModel, the logo, KodyRozlozeni,
 * MenuDenPolozky and lists of StulAktualni, StulLock_DC and PlatbaInfo_DC.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace MelriVan.Models.Core
{
	[DataContract]
	public class ResultStolyExtList
	{
		[DataMember(Name = "p")]
		public ProvozovnaCastiStolyModel ProvModel { get; set; }

		[DataMember(Name = "i")]
		public ProvozovnaLogoModel Logo { get; set; }

		[DataMember(Name = "k")]
		public KodyRozlozeni KodyRozlozeni { get; set; }

		[DataMember(Name = "m")]
		public MenuDenPolozky MenuDenPolozky { get; set; }

		[DataMember(Name = "s")]
		public List<StulAktualni> Stoly { get; set; }

		[DataMember(Name = "l")]
		public List<StulLock_DC> Locks { get; set; }

		[DataMember(Name = "r")]
		public List<PlatbaInfo_DC> Platby { get; set; }

		/// <summary>
		/// Only KodyRozlozeni is post-processed here. Its Init builds the flat lists that KodFind
		/// needs, and a null KodyRozlozeni is skipped.
		/// </summary>
		internal void Init()
		{
			if (this.KodyRozlozeni != null)
				this.KodyRozlozeni.Init();
		}
	}
}
