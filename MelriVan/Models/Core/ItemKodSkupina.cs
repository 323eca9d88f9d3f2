/*
 * Plain mutable holder with ids, Nazev, a Color and a list of ItemKodPodskupina entries; it has no
 * behaviour.
 */
using System.Collections.Generic;
using System.Diagnostics;


namespace MelriVan.Models.Core
{
	[DebuggerDisplay("Nazev = {Nazev} ({IdSkupina})")]
	public class ItemKodSkupina
	{
		public int IdSkupina { get; set; }
		public string Nazev { get; set; }
		public List<ItemKodPodskupina> Podskupiny { get; set; }
		public System.Drawing.Color Barva { get; set; }
	}
}
