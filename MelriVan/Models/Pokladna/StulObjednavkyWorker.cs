/*
 * Keeps a table's current order as a list of items (StulPolozka), each with its own list of
 * changes (StulPolozkaPohyb). Every change has a Seq that is numbered across all items of the
 * table, so the Seq order records the order of entry. Adding or changing a quantity first finds or
 * creates the item, then either adjusts an existing change or creates one with the next free Seq.
 * New items and changes are announced as TableOrderChangedMessage through MessagingCenter. The
 * other helpers find a change's neighbours by Seq, merge adjacent changes of the same item with
 * the same note, total the order, and write it as compact JSON through one shared StringBuilder.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using MelriVan.Common;
using MelriVan.Models.Core;
using Xamarin.Forms;
using ZXing.Aztec.Internal;

namespace MelriVan.Models.Pokladna
{
	public class StulObjednavkyWorker
	{
		/// <summary>
		/// Marks a change that has no Seq yet. When passed to PolozkaPohyby_Pohyb_Create it means
		/// "take the next free Seq". It is also what
		/// StulPohyby_AktualniObjednavka_PosledniPouziteSeqNajit returns when no change exists, so
		/// the first change on a table gets Seq 0 (-1 + 1).
		/// </summary>
		internal static readonly int SeqInvalidDefault = -1;

		/// <summary>
		/// One builder with a starting capacity of 16384 characters. ObjednavkaDokoncitGetJSON
		/// clears and refills it on every call.
		/// </summary>
		private static System.Text.StringBuilder SBObjednavka { get; } = new System.Text.StringBuilder(16 * 1024);

		#region Operace nad polozkami

		/// <summary>
		/// Adds mnozstviDiff of kod to the order. The item is found or created by code, menu, unit
		/// price and discount. If seq names a change of that item, that change is adjusted.
		/// Otherwise the latest change with the same note decides what happens: with none, a new
		/// change is made; a storno absorbs the amount; a positive change that holds the table's
		/// highest Seq grows in place; any other case gets a new change after the last Seq. Returns
		/// the change it touched, or null with aEx set.
		/// </summary>
		internal static StulPolozkaPohyb Akce_PolozkaPridat(
			List<StulPolozka> polozky,
            int seq,
			KodyKod kod, decimal mnozstviDiff, int slevaProc, string poznamka, 
			ref AppException aEx)
		{
			StulPolozkaPohyb pohyb = null;
			StulPolozka polozka = null;
			int seqPosledni;
			bool jeNova = false;
			bool jeDelete = false;

            // A null note becomes "" so that the exact note comparisons below match changes stored
            // with an empty note.
            if (poznamka == null)
            {
                poznamka = "";
            }

			polozka = Polozka_Najit(polozky, -1, kod, slevaProc, ref jeNova, ref aEx);
			if (polozka == null || aEx != null)
			{
				return null;
			}

            // Souhrn when a new Polozka is added
            if (jeNova && polozka.IdKod >= 0)
            {
                MessagingCenter.Send(new TableOrderChangedMessage()
                {
                    ChangeType = TableOrderChangeEnum.AddSouhrn,
                    Polozka = polozka
                }, nameof(TableOrderChangedMessage));
            }

            // An item without a change list has nothing to match by seq. With a list, seq =
            // SeqInvalidDefault gives null without error, but a seq missing from the list sets aEx
            // and aborts.
            if (polozka.PohybyCO == null)
            {
                polozka.PohybyCO = new List<StulPolozkaPohyb>(16);
            }
            else
            {
                pohyb = PolozkaPohyby_AktualniObjednavka_PohybPodleSeqNajit(polozka, seq, false, ref aEx);
                if (aEx != null)
                {
                    return null;
                }
            }

			if (pohyb != null)
			{
                pohyb.MnozstviUpdateDiff(mnozstviDiff, true, true, ref jeDelete);
            }
			else
			{
				// Only changes whose note is exactly the same are candidates, so a different note
				// always starts a change of its own.
				pohyb = PolozkaPohyby_AktualniObjednavkaPosledniPohybNajit(polozka, poznamka);
				if (pohyb == null)
				{
					pohyb = PolozkaPohyby_Pohyb_Create(polozka, polozky,
                       SeqInvalidDefault, mnozstviDiff, poznamka);
				}
				else
				{
                    // Pokud je to storno, rusime storno
                    if (pohyb.Mnozstvi < 0.0m)		// storno
					{
                        pohyb.MnozstviUpdateDiff(mnozstviDiff, true, true, ref jeDelete);
                    }
					else
					{
						// ulozit jako dalsi Pohyb
						// A pohyby spravne setrideny
						seqPosledni = StulPohyby_AktualniObjednavka_PosledniPouziteSeqNajit(polozky);
						// Growing a change in place is allowed only when it is the newest change
						// on the whole table. Example: if the item's change has Seq 2 and the
						// table's last Seq is 5, a new change with Seq 6 is created, so items
						// entered in between keep their order.
						if (pohyb.Seq != seqPosledni)
						{
							pohyb = PolozkaPohyby_Pohyb_Create(polozka, polozky, (seqPosledni + 1), mnozstviDiff, poznamka);
						}
						else
						{
                            pohyb.MnozstviUpdateDiff(mnozstviDiff, true, true, ref jeDelete);
                        }
					}
				}
			}
			return pohyb;
		}

		/// <summary>
		/// Changes an existing item's quantity by mnozstviDiff and returns the change that was last
		/// touched. Zero does nothing and returns null. A positive diff follows the same path as
		/// Akce_PolozkaPridat, but only against changes with an empty note. A negative diff is
		/// taken from the item's changes starting at the end of its list.
		/// </summary>
		internal static StulPolozkaPohyb Akce_PolozkaMnozstviZmena(StulPolozka polozka, List<StulPolozka> polozky, decimal mnozstviDiff)
		{
			StulPolozkaPohyb pohyb = null;
            int seqPosledni;
            bool jeDelete = false;

            if (mnozstviDiff == 0)
            {
                return null;
            }

            if (polozka.PohybyCO == null)
            {
                polozka.PohybyCO = new List<StulPolozkaPohyb>(16);
            }

            if (mnozstviDiff > 0)
			{
				pohyb = PolozkaPohyby_AktualniObjednavkaPosledniPohybNajit(polozka, "");
				if (pohyb == null)
				{
					pohyb = PolozkaPohyby_Pohyb_Create(polozka, polozky, SeqInvalidDefault, mnozstviDiff, null);
				}
				else
				{
                    if (pohyb.Mnozstvi < 0.0m)			// storno
					{
                        pohyb.MnozstviUpdateDiff(mnozstviDiff, true, true, ref jeDelete);
                    }
					else
					{
						seqPosledni = StulPohyby_AktualniObjednavka_PosledniPouziteSeqNajit(polozky);
						if (pohyb.Seq != seqPosledni)
						{
							pohyb = PolozkaPohyby_Pohyb_Create(polozka, polozky, (seqPosledni + 1), mnozstviDiff, pohyb.Poznamka);
						}
						else
						{
                            pohyb.MnozstviUpdateDiff(mnozstviDiff, true, true, ref jeDelete);
                        }
					}
				}
			}
			else
			{
				// Walks the item's changes backwards. The first storno change found takes the
				// whole remaining diff and stops the loop. A positive change that can cover the
				// rest is reduced by it and the loop stops. A change that cannot cover it is cut
				// to zero, and the loop goes on. Example: with diff -4 and a last change of 2, 2 -
				// 4 < 0, so that change is updated by -2 and the loop continues to the previous
				// change. The loop subtracts the value returned by MnozstviUpdateDiff.
				for (int l = polozka.PohybyCO.Count - 1 ; l >= 0; l--)
				{ 
					pohyb = polozka.PohybyCO[l];
                    // Storniruj pohyby s kladnym mnozstvim
                    if (pohyb.Mnozstvi < 0)
                    {
                        mnozstviDiff -= pohyb.MnozstviUpdateDiff(mnozstviDiff, true, true, ref jeDelete);
                        break;
                    }
                    else
                    {
                        // Pokud je mnozstvi mensi nez polozka, kompletne stornuj
                        if (pohyb.Mnozstvi + mnozstviDiff >= 0)
                        {
                            mnozstviDiff -= pohyb.MnozstviUpdateDiff(mnozstviDiff, true, true, ref jeDelete);
                            break;
                        }
                        else
                        {
                            mnozstviDiff -= pohyb.MnozstviUpdateDiff(-1 * pohyb.Mnozstvi, true, true, ref jeDelete);
                        }
                    }
                }
				// Whatever the existing changes could not absorb is recorded as a new negative
				// change with the next free Seq.
				if (mnozstviDiff < 0)
				{
					pohyb = PolozkaPohyby_Pohyb_Create(polozka, polozky, SeqInvalidDefault, mnozstviDiff, "");
				}

                // Cancelling can leave two changes of the same item next to each other in Seq
                // order; those with the same note are merged here.
                StulPohyby_AktualniObjednavka_KonsolidovatPohybyVznikleOdstranenim(polozky);
            }
			return pohyb;
		}

        #endregion Operace nad polozkami


        #region Akce pro akci s kodem dle daneho Kod+Cena

        /// <summary>
        /// With idPolozka -1, looks up the item by code, menu, price and discount, and creates it
        /// if missing, setting jeNova. kod must then be non-null. Any other idPolozka must match an
        /// existing IdPolozka exactly. In both paths the result is rejected, with aEx set, when
        /// nothing is found or the item's IdKod differs from kod's. jeNova is only ever set to true
        /// here, so the caller's starting value is kept otherwise.
        /// </summary>
        internal static StulPolozka Polozka_Najit(
			List<StulPolozka> polozky,
			int idPolozka, KodyKod kod, int slevaProc, 
			ref bool jeNova, ref AppException aEx)
		{
            StulPolozka polozka = null;

            if (idPolozka == -1)							// Hledame podle IdKod+CenaMJ
			{
                polozka = Polozka_NajitPodleKodu(polozky, kod, slevaProc);
                if (polozka == null)
				{
                    polozka = Polozka_PridatZKodu(polozky, kod, slevaProc);
                    jeNova = true;
                }
			}
			else											// Hledame podle IdPolozka
			{
                foreach (var p in polozky)
                {
                    if (p.IdPolozka == idPolozka)
                    {
                        polozka = p; 
                        break;
                    }
                }
            }

            if (polozka == null || (kod != null && polozka.IdKod != kod.IdKod))
			{
				aEx = new AppException("Polozku se nepodarilo najit", 636, 16, 11);
				return null;
			}

			return polozka;
		}

		/// <summary>
		/// All four values must match, so the same code at a different discount percent or unit
		/// price becomes a separate item.
		/// </summary>
		internal static StulPolozka Polozka_NajitPodleKodu(List<StulPolozka> polozky, KodyKod kod, int slevaProc)
		{
            foreach (var pol in polozky)
            {
                if (pol.IdKod == kod.IdKod && pol.IdMenu == kod.IdMenu && pol.CenaMJ == kod.CenaMJ && pol.SlevaProc == slevaProc)
                {
                    return pol;
                }
            }
            return null;
        }

        /// <summary>
        /// The new item starts with zero quantities and an empty change list. Its discounted unit
        /// price comes from CenaMJSlevaCalc. It is appended to polozky before being returned.
        /// </summary>
        internal static StulPolozka Polozka_PridatZKodu(List<StulPolozka> polozky, KodyKod kod, int slevaProc)
		{
			StulPolozka polozkaNew = new StulPolozka()
			{
                IdPolozka = Polozka_NoveId(polozky),
                Nazev = kod.Nazev,
                MnozstviObj = 0,
				MnozstviPolozka = 0,
                Kod = kod,
                IdKod = kod.IdKod,
				IdMenu = kod.IdMenu,
				CenaMJ = kod.CenaMJ,
				CenaMJSleva = CenaMJSlevaCalc(kod.CenaMJ, slevaProc),
				SlevaProc = slevaProc,
                PohybyCO = new List<StulPolozkaPohyb>(16)
            };

			polozky.Add(polozkaNew);

			return polozkaNew;
		}

		/// <summary>
		/// Returns one more than the highest IdPolozka, or 0 for an empty list. Example: ids 0 and
		/// 3 give 4; the gap at 1 and 2 is not reused.
		/// </summary>
		internal static int Polozka_NoveId(List<StulPolozka> polozky)
		{
			int result = 0;
            foreach (var pol in polozky)
            {
                if (pol.IdPolozka >= result)
                {
					result = pol.IdPolozka + 1;
                }
            }
            return result;
        }

        #endregion operace nad polozkami


        #region operace nad pohyby

        /// <summary>
        /// Searches the item's changes from the end for the given seq. SeqInvalidDefault with
        /// mustExists false returns null without error. SeqInvalidDefault with mustExists true, a
        /// seq not in the list, or a missing list all set aEx.
        /// </summary>
        internal static StulPolozkaPohyb PolozkaPohyby_AktualniObjednavka_PohybPodleSeqNajit(StulPolozka polozka, int seq, bool mustExists, ref AppException aEx)
        {

            List<StulPolozkaPohyb> pohyby = polozka.PohybyCO;
            if (pohyby == null)
            {
                aEx = new AppException("Polozka nema pole pro pohyby", 636, 16, 21);
                return null;
            }

            if (seq == SeqInvalidDefault)
            {
                if (!mustExists)
                {
                    return null;
                }
            }
			else
			{
                for (int k = pohyby.Count - 1; k >= 0; k--)
                {
                    if (pohyby[k].Seq == seq)
                    {
                        return pohyby[k];
                    }
                }
            }

            aEx = new AppException("Polozka ma urcenou seq ale v poli neexistuje", 636, 16, 21);
            return null;
        }


        /// <summary>
        /// Returns the change with the highest Seq among those whose note equals poznamka exactly,
        /// not simply the last one in the list. A null note and "" do not match each other. Returns
        /// null for a missing or empty list.
        /// </summary>
        internal static StulPolozkaPohyb PolozkaPohyby_AktualniObjednavkaPosledniPohybNajit(StulPolozka polozka, string poznamka)
        {
            List<StulPolozkaPohyb> pohyby = polozka.PohybyCO;
            StulPolozkaPohyb posledni = null;
            if (pohyby == null || pohyby.Count == 0)
                return null;

            for (int n = pohyby.Count - 1; n >= 0; n--)
            {
                if (pohyby[n].Poznamka != poznamka)
                    continue;

                if (posledni == null)
                    posledni = pohyby[n];
                else if (posledni.Seq < pohyby[n].Seq)
                    posledni = pohyby[n];
            }
            return posledni;
        }


        internal static StulPolozkaPohyb PolozkaPohyby_Pohyb_Create(StulPolozka polozka, List<StulPolozka> polozky, int seq, decimal mnozstvi, string poznamka)
        {
            // An explicit seq is kept as given, as when a change is recreated at its old position.
            // SeqInvalidDefault becomes one above the table's highest Seq.
            if (seq == SeqInvalidDefault)
            {
                seq = StulPohyby_AktualniObjednavka_PosledniPouziteSeqNajit(polozky) + 1;
            }

            StulPolozkaPohyb result = polozka.PohybCreate(seq, mnozstvi, poznamka);

            MessagingCenter.Send(new TableOrderChangedMessage() 
            { ChangeType = TableOrderChangeEnum.Add, Pohyb = result, Polozka = polozka }, nameof(TableOrderChangedMessage));

            return result;
        }

        #endregion operace nad pohyby


        #region Operace pro separator polozky

        /// <summary>
        /// Moves the change pohyb onto the existing item polozkaNa under the given note, merging it
        /// with its table-wide neighbours by Seq. If the previous change is polozkaNa with the same
        /// note, pohyb is deleted and added to it; then the change after that one is checked and
        /// folded in the same way. Otherwise, a matching next change absorbs pohyb. With no
        /// matching neighbour, pohyb is deleted and recreated on polozkaNa with its own Seq, so its
        /// place in the order is kept.
        /// </summary>
        internal static void AkceZmena_PolozkaNaKterouMenimeExistuje (
            StulPolozkaPohyb pohyb, List<StulPolozka> polozky,
            StulPolozka polozkaNa,
            string poznamka)
        {
            StulPolozkaPohyb pohybPrev = null;
            StulPolozkaPohyb pohybNext = null;
            bool jeDelete = false;

            // vyhledat jaka polozka je predchozi a nasledujici 
            // Pokud pred ani po polozce nejsou zadne omezovace,
            // tak Predchozi pohyb je null, pohyb je aktualni a pohybNext obsahuje vsechny ostatni.
            if (polozkaNa.PohybyCO == null)
            {
                polozkaNa.PohybyCO = new List<StulPolozkaPohyb>(16);
            }

            #region calc pohyb Prev and Next All

            StulPohyby_PohybPrevAndNextFind(polozky, pohyb, poznamka, out pohybPrev, out pohybNext);

            if (pohybPrev != null && polozkaNa.IdPolozka == pohybPrev.Polozka.IdPolozka && pohybPrev.Poznamka == poznamka)
            {
                pohyb.Delete();

                pohybPrev.MnozstviUpdateDiff(pohyb.Mnozstvi, false, true, ref jeDelete);

                pohyb = pohybPrev;

                StulPohyby_PohybPrevAndNextFind(polozky, pohyb, poznamka, out pohybPrev, out pohybNext);
                if (pohybNext != null && polozkaNa.IdPolozka == pohybNext.Polozka.IdPolozka && pohybNext.Poznamka == poznamka)
                {
                    pohybNext.Delete();

                    pohyb.MnozstviUpdateDiff(pohybNext.Mnozstvi, true, true, ref jeDelete);
                }
            }
            else
            {
                if (pohybNext != null && polozkaNa.IdPolozka == pohybNext.Polozka.IdPolozka && pohybNext.Poznamka == poznamka)
                {
                    pohyb.Delete();

                    pohybNext.MnozstviUpdateDiff(pohyb.Mnozstvi, true, true, ref jeDelete);
                }
                else
                {
                    pohyb.Delete();
                    PolozkaPohyby_Pohyb_Create(polozkaNa, polozky, pohyb.Seq, pohyb.Mnozstvi, poznamka);
                }
            }

            #endregion calc pohyb Prev and Next All
        }

        /// <summary>
        /// Handles a change moved to an item that does not exist yet. If the change's item holds
        /// more than this change (MnozstviPolozka non-zero, or MnozstviObj differing from it), the
        /// change is deleted and its quantity plus mnozstviDiff is re-added as kod through
        /// Akce_PolozkaPridat, which finds or creates the item. Example: a change of 2 with diff 1
        /// on an item ordered 5 times is re-added as 3.
        /// </summary>
        internal static void AkceZmena_PolozkaNaKterouMenimeNeexistuje(
            StulPolozkaPohyb pohyb, List<StulPolozka> polozky,
            decimal mnozstviDiff, KodyKod kod, int slevaProc, string poznamka)
        {
            // Pokud je v polozce jen 1 pohyb a rovnou tam jde ulozit zmena,
            // tak tak ano, jinak se prida jako nova polozka zbytek samostatne :-)
            StulPolozka polozkaAc = pohyb.Polozka;
            bool jeDelete = false;

            if (polozkaAc.MnozstviPolozka != 0 || polozkaAc.MnozstviObj != pohyb.Mnozstvi)
            {
                decimal mnoz = mnozstviDiff + pohyb.Mnozstvi;

                pohyb.Delete();

                AppException aEx = null;
                Akce_PolozkaPridat(polozky, SeqInvalidDefault, kod, mnoz, slevaProc, poznamka, ref aEx);
            }
            else
            {
                // The change is the item's whole order, so the item itself is edited in place:
                // discount, discounted price, quantity and note.
                polozkaAc.SlevaProc = slevaProc;
                polozkaAc.CenaMJSleva = CenaMJSlevaCalc(polozkaAc.CenaMJ, slevaProc);
                polozkaAc.MnozstviCenaUpdated(true);

                pohyb.MnozstviUpdateDiff(mnozstviDiff, true, true, ref jeDelete);
                pohyb.Poznamka = poznamka;
                pohyb.OnChanged(true);
            }
        }
        #endregion Operace pro separator polozky


        #region Sort Pohyby

        /// <summary>
        /// Collects every change of every item, in item order and then list order, into a new list.
        /// Items with no changes are skipped. The change objects themselves are shared, not copied.
        /// </summary>
        internal static List<StulPolozkaPohyb> StulPohyby_AktualniObjednavka_SeznamGet(List<StulPolozka> polozky)
        {
            if (polozky == null || polozky.Count == 0)
                return new List<StulPolozkaPohyb>(0);

            List<StulPolozkaPohyb> pohyby = new List<StulPolozkaPohyb>(32);

            foreach (var pol in polozky)
            {
                if (pol.PohybyCO == null || pol.PohybyCO.Count == 0)
                {
                    continue;
                }
                foreach (var pohyb in pol.PohybyCO)
                {
                    pohyby.Add(pohyb);
                }
            }

            return pohyby;
        }

        internal static List<StulPolozkaPohyb> StulPohyby_AktualniObjednavka_SeznamSortedGet(List<StulPolozka> polozky)
        { 
            List<StulPolozkaPohyb> pohyby = StulPohyby_AktualniObjednavka_SeznamGet(polozky);

            // Orders the changes by Seq, lowest first.
            pohyby.Sort((x, y) => (x.Seq >= y.Seq) ? 1 : -1);

            return pohyby;
        }

        /// <summary>
        /// Builds the Seq-ordered list once and then compares each neighbouring pair. A change of
        /// another item or with another note breaks a run, so only changes that are strictly
        /// adjacent merge.
        /// </summary>
        internal static void StulPohyby_AktualniObjednavka_KonsolidovatPohybyVznikleOdstranenim(List<StulPolozka> polozky)
        {
			List<StulPolozkaPohyb> pohybySetridene = StulPohyby_AktualniObjednavka_SeznamSortedGet(polozky);
			StulPolozkaPohyb pohybCurr;
			StulPolozkaPohyb pohybPrev;
			bool jeDelete = false;

            // Walking from the end folds a run of same-item changes with the same note down into its
            // earliest member. Example: Seq 4, 5 and 6 of one item become a single change with Seq 4.
            for (int i = pohybySetridene.Count - 1; i >= 1; i--)
            {
				pohybCurr = pohybySetridene[i];
				pohybPrev = pohybySetridene[i - 1];

                if (pohybCurr.Polozka.IdPolozka == pohybPrev.Polozka.IdPolozka && pohybCurr.Poznamka == pohybPrev.Poznamka)
                {
					pohybCurr.Delete();
					pohybPrev.MnozstviUpdateDiff(pohybCurr.Mnozstvi, true, false, ref jeDelete);
                }
            }
        }

        /// <summary>
        /// Returns the highest Seq among all changes on the table, skipping missing lists and null
        /// entries. Returns SeqInvalidDefault when there are none.
        /// </summary>
        internal static int StulPohyby_AktualniObjednavka_PosledniPouziteSeqNajit(List<StulPolozka> polozky)
        {
            int seq = SeqInvalidDefault;

            if (polozky == null || polozky.Count == 0)
                return seq;

            foreach (var pol in polozky)
            {
                if (pol.PohybyCO == null || pol.PohybyCO.Count == 0)
                {
                    continue;
                }

                foreach (var pohyb in pol.PohybyCO)
                {
                    if (pohyb != null && pohyb.Seq > seq)
                    {
                        seq = pohyb.Seq;
                    }
                }
            }

            return seq;
        }

        // vyhledat jaka polozka je predchozi a nasledujici 
        // Pokud pred ani po polozce nejsou zadne omezovace,
        // tak pohybPrevAll a pohybNextAll se nastavi na null.
        internal static void StulPohyby_PohybPrevAndNextFind(
					List<StulPolozka> polozky, StulPolozkaPohyb pohyb, string poznamka,
					out StulPolozkaPohyb pohybPrevAll, out StulPolozkaPohyb pohybNextAll)
		{ 
			pohybPrevAll = null;
			pohybNextAll = null;

			// Both results stay null when there are no items, when pohyb is null, when it has no
			// Seq yet, or when it has no item.
			if (polozky == null || polozky.Count == 0 || pohyb == null ||
				pohyb.Seq == SeqInvalidDefault || pohyb.Polozka == null)
			{
				return;
			}

			int currSeq = pohyb.Seq;

			foreach (StulPolozka pol in polozky)
			{
				if (pol == null || pol.PohybyCO == null || pol.PohybyCO.Count == 0)
				{
					continue;
				}

				foreach (var pohl in pol.PohybyCO)
				{
					// Every change on the table counts, whatever its item. Previous is the
					// greatest Seq below pohyb's, next is the smallest Seq above it, and changes
					// with an equal Seq, pohyb included, are ignored.
					if (pohl.Seq < currSeq)
					{
						if (pohybPrevAll == null || pohybPrevAll.Seq < pohl.Seq)
						{
							pohybPrevAll = pohl;
						}
					}
					if (pohl.Seq > currSeq)
					{
						if (pohybNextAll == null || pohybNextAll.Seq > pohl.Seq)
						{
							pohybNextAll = pohl;
						}
					}
				}
			}
		}

        #endregion Sort Pohyby

		
		/// <summary>
		/// Adds up MnozstviObj × CenaMJSleva per item, rounding each line to 2 places before
		/// adding. decimal.Round rounds halves to even: 3 × 1.235 = 3.705 gives 3.70. Items with
		/// zero quantity are skipped.
		/// </summary>
		internal static decimal Stul_AktualniObjednavka_CastkaSumaGet(List<StulPolozka> polozky)
		{
            decimal castka = 0;
			foreach (var pol in polozky)
			{
				if (pol.MnozstviObj == 0)
					continue;
				castka += decimal.Round((pol.MnozstviObj * pol.CenaMJSleva), 2);
			}
			return castka;
        }


        /// <summary>
        /// Price after a percentage discount, rounded to 2 places with halves to even. Example:
        /// 99.90 at 15 % is 99.90 × 0.85 = 84.915, which gives 84.92. A percent above 100 gives a
        /// negative price.
        /// </summary>
        internal static decimal CenaMJSlevaCalc(decimal cenaMJ, int slevaProc)
        {
            return decimal.Round((cenaMJ * ((100 - Convert.ToDecimal(slevaProc)) / 100)), 2);
        }

        #region Operace s objednavkou

        /// <summary>
        /// Writes the order as compact JSON. "s" is the table id and "o" the order number. "n" is
        /// the escaped note, only when non-empty. "l":1 appears only when paying. "p" is an array
        /// holding each item that has at least one change. Example start: {"s":4,"o":12,"p":[.
        /// </summary>
        internal static string ObjednavkaDokoncitGetJSON(int idStul, int objednavka, string objPoznamka, bool jePlatba, List<StulPolozka> polozky)
        {
            StringBuilder sb = SBObjednavka;
            sb.Clear();
            sb.Append("{\"s\":").Append(idStul);
            sb.Append(",\"o\":").Append(objednavka);
            if (objPoznamka != null && objPoznamka.Length > 0)
            {
                sb.Append(",\"n\":\"").Append(JsonStringGetReplaced(objPoznamka)).Append("\"");
            }

            if (jePlatba)
            {
                sb.Append(",\"l\":1");
            }
            sb.Append(",\"p\":[");
            foreach (var pol in polozky)
            {
                if (pol.PohybyCO == null || pol.PohybyCO.Count == 0)
                {
                    continue;
                }

                StulPolozkaAppendJsonGet(sb, pol);
            }
            sb.Append("]}");
            return sb.ToString();
        }

        private static void StulPolozkaAppendJsonGet(StringBuilder sb, StulPolozka pol)
        {
            // A comma is written only after a closed object. Right after "[" the last character is
            // not '}', so the first element of each array gets no leading comma.
            if (sb.Length > 0 && sb[sb.Length - 1] == '}')
            {
                sb.Append(',');
            }

            // Item keys: "a" code, "b" item id, "c" name, "d" ordered quantity, "p"
            // DerMnozstviPolozkaPlusObj, "k" unit price, "e" discounted unit price, "o"
            // CenaSlevaPolozka, "f" discount percent, "m" menu, "r" changes. Every key except "a",
            // "b" and "r" is left out when empty or zero. Decimals are formatted with
            // AppConstants.CI1033.
            sb.Append("{\"a\":").Append(pol.IdKod);
            sb.Append(",\"b\":").Append(pol.IdPolozka);
            if (pol.Nazev != null && pol.Nazev != "")
            {
                sb.Append(",\"c\":\"").Append(JsonStringGetReplaced(pol.Nazev)).Append("\"");
            }

            if (pol.MnozstviObj != 0)
            {
                sb.Append(",\"d\":").Append(pol.MnozstviObj.ToString(AppConstants.CI1033));
            }

            if (pol.DerMnozstviPolozkaPlusObj != 0)
            {
                sb.Append(",\"p\":").Append(pol.DerMnozstviPolozkaPlusObj.ToString(AppConstants.CI1033));
            }

            if (pol.CenaMJ != 0)
            {
                sb.Append(",\"k\":").Append(pol.CenaMJ.ToString(AppConstants.CI1033));
            }

            if (pol.CenaMJSleva != 0)
            {
                sb.Append(",\"e\":").Append(pol.CenaMJSleva.ToString(AppConstants.CI1033));
            }

            if (pol.CenaSlevaPolozka != 0)
            {
				sb.Append(",\"o\":").Append(pol.CenaSlevaPolozka.ToString(AppConstants.CI1033));
            }

			if (pol.SlevaProc != 0)
            {
                sb.Append(",\"f\":").Append(pol.SlevaProc);
            }

            if (pol.IdMenu != 0)
            {
                sb.Append(",\"m\":").Append(pol.IdMenu);
            }

            sb.Append(",\"r\":[");

            if (pol.PohybyCO != null && pol.PohybyCO.Count > 0)
            {
                foreach (StulPolozkaPohyb poh in pol.PohybyCO)
                {
                    StulPolozkaPohybAppendJsonGet(sb, poh);
                }
            }

            sb.Append("]}");
        }

        private static void StulPolozkaPohybAppendJsonGet(StringBuilder sb, StulPolozkaPohyb poh)
        {
            if (sb.Length > 0 && sb[sb.Length - 1] == '}')
            {
                sb.Append(',');
            }

            // "a", "b" and "c" are always written, even when zero. "n" appears only for a
            // non-empty note, and "h":1 only for a separator.
            sb.Append("{\"a\":").Append(poh.Seq);
            sb.Append(",\"b\":").Append(poh.Mnozstvi.ToString(AppConstants.CI1033));
            sb.Append(",\"c\":").Append(poh.CenaSlevaRadek.ToString(AppConstants.CI1033));
            if (poh.Poznamka != null && poh.Poznamka != "")
            {
                sb.Append(",\"n\":\"").Append(JsonStringGetReplaced(poh.Poznamka)).Append("\"");
            }
            
            if (poh.Separator)
            {
                sb.Append(",\"h\":1");
            }

            sb.Append('}');
        }

        /// <summary>
        /// Backslashes are doubled first, so the backslashes added for quotes, slashes, line breaks
        /// and tabs are not doubled again. Example: C:\x "y" becomes C:\\x \"y\". Only the
        /// Environment.NewLine sequence and tabs are converted among control characters.
        /// </summary>
        internal static string JsonStringGetReplaced(string str)
        {
			return str
				.Replace("\\", "\\\\")
				.Replace("\"", "\\\"")
				.Replace("/", "\\/")
				.Replace(Environment.NewLine, "\\r\\n")
				.Replace("\t", "\\t")
				;
        }

        #endregion Operace s objednavkou

    }
}
