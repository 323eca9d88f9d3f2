/*
 * Bundle of internal fields with no properties or behaviour, holding an AppException, ids, two
 * nullable ids, KodStolu, Poznamka, CastkaSleva and device details.
 */
using System;
using System.Diagnostics;

namespace MelriVan.Models.Core
{
	[DebuggerDisplay("KodStolu = {KodStolu} ({IdStulAktualni})")]
	public class ProdejStul
	{
		internal AppException aEx;
		internal int IdStulAktualni;
		internal int? IdProvozovnaCast;
		internal int? IdProvozovnaStul;
		internal int Objednavka;
		internal string KodStolu;
		internal string Poznamka;
		internal decimal CastkaSleva;

		internal DateTime SysZadano;
		internal int IdZarizeni;
		internal string Zarizeni;
	}
}
