/*
 * Bindable item whose DataMember keys match its property names, owning a list of
 * ProvozovnaStulItem entries. Only IsActive raises change notifications, through
 * BaseViewModel.SetProperty; every other property is a plain auto-property.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.Serialization;

namespace MelriVan.Models.Core
{
	[DebuggerDisplay ("Nazev = {Nazev} ({IdCast})")]
	public class ProvozovnaCastItem : BaseViewModel
	{
		private bool isActive;

		[DataMember(Name = "PCId")] public int PCId { get; set; }
		/// <summary>
		/// Read-only alias of PCId.
		/// </summary>
		public int IdCast => PCId;
		[DataMember(Name = "Nazev")] public string Nazev { get; set; }
		[DataMember(Name = "Poradi")] public int Poradi { get; set; }
		[DataMember(Name = "BarvaTab")] public int BarvaTab { get; set; }
		[DataMember(Name = "BarvaPanel")] public int BarvaPanel { get; set; }

		public System.Drawing.Color Barva { get; set; }
		public bool Skryt { get; set; }
		[DataMember(Name = "SysDeleted")] public bool SysDeleted { get; set; }

		public bool IsActive
		{
			get => this.isActive;
			set => this.SetProperty(ref isActive, value);
		}

		/// <summary>
		/// A normally constructed instance starts with an empty list of capacity 64, never null.
		/// </summary>
		[DataMember(Name = "Stoly")] public List<ProvozovnaStulItem> Stoly { get; set; } = new List<ProvozovnaStulItem>(64);
	}
}
