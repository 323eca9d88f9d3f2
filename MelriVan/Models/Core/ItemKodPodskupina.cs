/*
 * Plain mutable holder that ties an ItemKodSkupina owner to its own list of ItemKod entries, plus
 * a Color and a SelectedKod.
 */
using System.Collections.Generic;
using System.Diagnostics;

namespace MelriVan.Models.Core
{
	[DebuggerDisplay("Nazev = {Nazev} ({IdPodskupina})")]
	public class ItemKodPodskupina
	{
		/// <summary>
		/// Back-reference to the owner; nothing in this class keeps it in step with the owner's
		/// Podskupiny list.
		/// </summary>
		public ItemKodSkupina OwnerSkupina { get; set; }
		public int IdSkupina { get; set; }
		public int IdPodskupina { get; set; }
		public string Nazev { get; set; }
		public List<ItemKod> Kody { get; set; }

		public System.Drawing.Color Barva { get; set; }
		public ItemKod SelectedKod { get; set; }
	}
}
