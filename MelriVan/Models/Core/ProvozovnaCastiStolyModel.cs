/*
 * Model holding the ProvozovnaCastItem list, a flat ProvozovnaStulItem list and colours. It also
 * maps an item's IdStul to the IdCast of that item's Cast.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace MelriVan.Models.Core
{
	public class ProvozovnaCastiStolyModel : BaseViewModel
	{
		[DataMember]
		public int ProvId { get; set; }

		[DataMember]
		public int ProvStolyBatchId { get; set; }

		[DataMember]
		public List<ProvozovnaCastItem> Casti { get; set; }

		public List<ProvozovnaStulItem> Stoly { get; set; }

		[IgnoreDataMember]
		public AppException AEx { get; set; }

		public System.Drawing.Color BarvaObsazeno { get; set; }
		public System.Drawing.Color BarvaUzamceno { get; set; }

		/// <summary>
		/// Shared static LightGray and White values; assigning either one changes it for every
		/// instance.
		/// </summary>
		internal static System.Drawing.Color s_ProvozovnaSkupinaUnset = System.Drawing.Color.LightGray;
		internal static System.Drawing.Color s_ProvozovnaStulUnset = System.Drawing.Color.White;

		public ProvozovnaCastiStolyModel()
		{
			this.Casti = new List<ProvozovnaCastItem>(8);
			this.Stoly = new List<ProvozovnaStulItem>(128);
		}

		/// <summary>
		/// Returns null for a null id or when nothing in Stoly matches. Otherwise it returns the
		/// first match's Cast.IdCast, and it throws if that match has no Cast. For example, idStul
		/// 7 matching an item whose Cast.IdCast is 2 returns 2.
		/// </summary>
		public int? GetIdCastProvozovny(int? idStul)
		{
			if (!idStul.HasValue)
				return null;

			var stul = this.Stoly.Where(w => w.IdStul == idStul.Value).FirstOrDefault();
			if (stul == null)
				return null;
			return stul.Cast.IdCast;
		}
	}
}
