/*
 * Item whose DataMember keys match its property names: PSId, Nazev, GX, GY, GW, GH and an int
 * Barva that is turned into a Color on demand. The remaining properties carry no DataMember
 * attribute.
 */
using System.Diagnostics;
using System.Drawing;
using System.Runtime.Serialization;

namespace MelriVan.Models.Core
{
	[DebuggerDisplay ("Nazev = {Nazev} ({IdStul})")]
	public class ProvozovnaStulItem
	{
		[DataMember(Name = "PSId")] public int PSId { get; set; }
		/// <summary>
		/// Read-only alias of PSId; ProvozovnaCastiStolyModel.GetIdCastProvozovny matches items on
		/// it.
		/// </summary>
		public int IdStul => PSId;
		[DataMember(Name = "Nazev")] public string Nazev { get; set; }
		[DataMember(Name = "GX")] public int GX { get; set; }
		[DataMember(Name = "GY")] public int GY { get; set; }
		[DataMember(Name = "GW")] public int GW { get; set; }
		[DataMember(Name = "GH")] public int GH { get; set; }
		[DataMember(Name = "Barva")] public int Barva { get; set; }
		/// <summary>
		/// Computed on every read from the packed ARGB int; for example, -1 gives opaque white and
		/// 0 gives transparent black.
		/// </summary>
		public System.Drawing.Color BarvaColor => Color.FromArgb(Barva);

		/// <summary>
		/// Back-links to the owning model and its ProvozovnaCastItem; GetIdCastProvozovny needs
		/// Cast to be set on a matched item.
		/// </summary>
		public ProvozovnaCastiStolyModel OwnerModel { get; set; }
		public ProvozovnaCastItem Cast { get; set; }

		public int? Tvar { get; set; }
		public int PosX { get; set; }
		public int PosY { get; set; }
		public int Width { get; set; }
		public int Height { get; set; }
		public bool Uzaverka { get; set; }
		public bool Skryt { get; set; }
		public int StulProdejTyp { get; set; }
		public bool ObjNovaPoznamka { get; set; }
		public int ObjPoznamkaKBTyp { get; set; }
		public decimal? MinimalniPlatba { get; set; }
		
		public bool SysDeleted { get; set; }
	}
}
