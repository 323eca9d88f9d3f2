/*
 * Checks the ordering rules of StulObjednavkyWorker directly on lists of StulPolozka, with no
 * server involved. It covers when an added code joins an existing line, how discounted prices
 * round, and how a negative change takes back movements before cancelling stored quantity. It also
 * checks what the finishing JSON contains. The last test goes through Waiter and PosServer to show
 * the server refusing an order when another session holds the table or when the order counter is
 * stale.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MelriVan.Models.Core;
using MelriVan.Models.Pokladna;
using MelriVan.Server;
using Xunit;

namespace MelriVan.Tests
{
    /// <summary>The rules the ordering rests on: lines, quantities and amounts (StulObjednavkyWorker), and the server's refusals.</summary>
    public class OrderRuleTests
    {
        static readonly KodyKod Pivo = new KodyKod() { IdKod = 101, Nazev = "Pivo 0,5 l", CenaMJ = 52m };
        static readonly KodyKod Kofola = new KodyKod() { IdKod = 111, Nazev = "Kofola 0,5 l", CenaMJ = 45m };

        /// <summary>
        /// Adds a code as a new order with no note, asserts that no AppException was reported, and
        /// returns the movement so tests can reach its line through Polozka.
        /// </summary>
        static StulPolozkaPohyb Add(List<StulPolozka> polozky, KodyKod kod, decimal mnozstvi, int slevaProc = 0)
        {
            AppException aEx = null;
            var pohyb = StulObjednavkyWorker.Akce_PolozkaPridat(polozky, -1, kod, mnozstvi, slevaProc, null, ref aEx);
            Assert.Null(aEx);
            return pohyb;
        }

        [Fact]
        public void Ordered_code_joins_a_line_only_with_the_same_code_menu_price_and_discount()
        {
            // All codes share IdKod 101, so only the menu, the price or the discount can split
            // them into separate lines.
            var polozky = new List<StulPolozka>();
            var menu = new KodyKod() { IdKod = 101, Nazev = "Pivo z menu", CenaMJ = 52m, IdMenu = 7 };
            var zdrazene = new KodyKod() { IdKod = 101, Nazev = "Pivo 0,5 l", CenaMJ = 55m };

            Add(polozky, Pivo, 1);
            Add(polozky, Pivo, 2);
            Add(polozky, Pivo, 1, 10);
            Add(polozky, menu, 1);
            Add(polozky, zdrazene, 1);
            Add(polozky, Pivo, 1, 10);

            Assert.Equal(new[] { (0, 3m, 0, 0, 52m), (1, 2m, 10, 0, 52m), (2, 1m, 0, 7, 52m), (3, 1m, 0, 0, 55m) },
                polozky.Select(p => (p.IdPolozka, p.MnozstviObj, p.SlevaProc, p.IdMenu, p.CenaMJ)));
        }

        [Fact]
        public void Discounted_unit_price_and_line_totals_round_to_hundredths_half_to_even()
        {
            // 99.99 × 0.9 = 89.991 rounds to 89.99. 0.25 × 0.9 = 0.225 and 0.35 × 0.9 = 0.315 both
            // sit exactly halfway and go to the even hundredth, 0.22 and 0.32. 45 × 0.67 = 30.15
            // needs no rounding.
            Assert.Equal(89.99m, StulObjednavkyWorker.CenaMJSlevaCalc(99.99m, 10));
            Assert.Equal(0.22m, StulObjednavkyWorker.CenaMJSlevaCalc(0.25m, 10));
            Assert.Equal(0.32m, StulObjednavkyWorker.CenaMJSlevaCalc(0.35m, 10));
            Assert.Equal(30.15m, StulObjednavkyWorker.CenaMJSlevaCalc(45m, 33));

            var polozky = new List<StulPolozka>();
            var pohyb = Add(polozky, new KodyKod() { IdKod = 5, CenaMJ = 0.25m }, 3, 10);
            Add(polozky, Kofola, 3, 33);
            // 3 × 0.22 and 3 × 30.15, the line and its movement alike
            Assert.Equal(new[] { 0.66m, 90.45m }, polozky.Select(p => p.CenaSlevaPolozka));
            Assert.Equal(0.66m, pohyb.CenaSlevaRadek);
            // The undiscounted row is 3 × 0.25 = 0.75.
            Assert.Equal(0.75m, pohyb.CenaBezSlevyRadek);
        }

        [Fact]
        public void Negative_delta_takes_the_newest_movements_back_first_then_cancels_the_stored_quantity()
        {
            // Pivo 3 stored on the table, then ordered 2, Kofola 1, Pivo 3 more
            var polozky = new List<StulPolozka>() { new StulPolozka() { IdPolozka = 0, IdKod = 101, Kod = Pivo, Nazev = "Pivo 0,5 l", MnozstviPolozka = 3, CenaMJ = 52.00m, CenaMJSleva = 52.00m } };
            var pivo = polozky[0];
            Add(polozky, Pivo, 2);
            Add(polozky, Kofola, 1);
            Add(polozky, Pivo, 3);

            // The minus 4 removes seq 2's 3 first, then takes 1 from seq 0, leaving (0, 1).
            StulObjednavkyWorker.Akce_PolozkaMnozstviZmena(pivo, polozky, -4);
            Assert.Equal(new[] { (0, 1m) }, pivo.PohybyCO.Select(p => (p.Seq, p.Mnozstvi)));

            // The minus 3 uses up seq 0's remaining 1. The other 2 cancel stored pieces as a
            // storno movement of −2, so the line counts 3 − 2 = 1 at 52.
            StulObjednavkyWorker.Akce_PolozkaMnozstviZmena(pivo, polozky, -3);
            Assert.Equal(new[] { (2, -2m) }, pivo.PohybyCO.Select(p => (p.Seq, p.Mnozstvi)));
            Assert.Equal((-2m, 1m, 52m), (pivo.MnozstviObj, pivo.DerMnozstviPolozkaPlusObj, pivo.CenaSlevaPolozka));

            // a plus takes back the storno before it orders anything
            StulObjednavkyWorker.Akce_PolozkaMnozstviZmena(pivo, polozky, 1);
            // The +1 shrinks the storno from −2 to −1 instead of ordering a new piece. The JSON
            // then shows 2 pieces, 104.00, and one movement of −52.00.
            Assert.Equal(new[] { (2, -1m) }, pivo.PohybyCO.Select(p => (p.Seq, p.Mnozstvi)));
            Assert.Contains("{\"a\":101,\"b\":0,\"c\":\"Pivo 0,5 l\",\"d\":-1,\"p\":2,\"k\":52.00,\"e\":52.00,\"o\":104.00,\"r\":[{\"a\":2,\"b\":-1,\"c\":-52.00}]}",
                StulObjednavkyWorker.ObjednavkaDokoncitGetJSON(1, 2, null, false, polozky));
        }

        [Fact]
        public void Taking_back_keeps_a_noted_change_apart_and_an_edit_to_zero_leaves_no_empty_change()
        {
            var polozky = new List<StulPolozka>();
            // The first Pivo is an unnoted movement, seq 0. The second joins the same line but
            // stays a separate movement, seq 1, because of its note.
            var pivo = Add(polozky, Pivo, 1).Polozka;
            AppException aEx = null;
            StulObjednavkyWorker.Akce_PolozkaPridat(polozky, -1, Pivo, 2, 0, "bez pěny", ref aEx);
            StulObjednavkyWorker.Akce_PolozkaMnozstviZmena(pivo, polozky, -1);
            // The −1 came off the newer, noted movement (2 → 1) without merging it into the other.
            // The unnoted movement's note reads as an empty string.
            Assert.Equal(new[] { (0, 1m, ""), (1, 1m, "bez pěny") }, pivo.PohybyCO.Select(p => (p.Seq, p.Mnozstvi, p.Poznamka)));

            // TableDetail.EditOrder: the ordered piece of a stored line set to 0 at 10 %
            var stored = new List<StulPolozka>() { new StulPolozka() { IdPolozka = 0, IdKod = 101, Kod = Pivo, Nazev = "Pivo 0,5 l", MnozstviPolozka = 3, CenaMJ = 52.00m, CenaMJSleva = 52.00m } };
            // Per the call, the ordered piece of the stored line is changed to 0 at 10 %. This
            // must remove the movement entirely instead of leaving one of quantity 0.
            StulObjednavkyWorker.AkceZmena_PolozkaNaKterouMenimeNeexistuje(Add(stored, Pivo, 1), stored, -1, Pivo, 10, "");
            Assert.Empty(stored.SelectMany(p => p.PohybyCO));
            // With a null note and jePlatba false, neither "n" nor "l" is written, and the empty
            // change leaves "p" empty.
            Assert.Equal("{\"s\":1,\"o\":2,\"p\":[]}", StulObjednavkyWorker.ObjednavkaDokoncitGetJSON(1, 2, null, false, stored));
        }

        [Fact]
        public void Stored_quantity_change_reprices_the_line_and_shows_the_new_quantity()
        {
            // CenaMJSleva is 45 at 10 %, which is 40.50.
            var kofola = new StulPolozka() { IdKod = 111, CenaMJ = 45m, CenaMJSleva = 40.50m, MnozstviPolozka = 2 };
            var changed = new List<string>();
            kofola.PropertyChanged += (s, e) => changed.Add(e.PropertyName);

            // The new line total is 3 × 40.50 = 121.50, and the derived quantity raises its own
            // PropertyChanged.
            kofola.MnozstviPolozka = 3;

            Assert.Equal(121.50m, kofola.CenaSlevaPolozka);
            Assert.Contains("DerMnozstviPolozkaPlusObj", changed);
        }

        [Fact]
        public void Server_refuses_a_move_onto_a_table_another_session_holds_and_an_order_with_a_stale_counter()
        {
            using var waiter = new Waiter();
            waiter.LogInByPin();
            var phone = waiter.Phone;
            Stul Stul(string name) => waiter.Server.Pokladna.Stav.Stoly.Single(s => s.Nazev == name);

            phone.Tap("Bar");
            phone.Tap("Přesadit");
            // Another session's hold is simulated by setting the table's Zamek directly, under a
            // lock on the server's Pokladna.
            lock (waiter.Server.Pokladna)
                Stul("Stůl 1").Zamek = new Relace() { Zarizeni = new Zarizeni() { Nazev = "Pokladna 2" } };
            phone.Tap("Stůl 1");
            phone.Tap("Detail stolu");
            Assert.Contains("Stůl „Stůl 1“ je otevřen na jiném zařízení (Pokladna 2).", phone.WaitFor("-- dialog --"));
            phone.Answer("ok");
            Assert.Contains("[Zrušit přesazení stolu Bar]", phone.Screen());
            // The refused move leaves Bar's amount on the server as it was.
            Assert.Equal(72m, Stul("Bar").Castka);
            phone.Tap("Zrušit přesazení stolu Bar");

            waiter.OpenTable("Bar");
            phone.Tap("Položky");
            phone.Tap("Kofola 0,5 l");
            // Raising the server's order counter makes the phone's copy stale, so finishing the
            // order must be refused and Kofola (111) must not reach the table.
            lock (waiter.Server.Pokladna)
                Stul("Bar").Objednavka++;
            phone.Tap("Dokončit obj.");
            Assert.Contains("Stůl „Bar“ byl mezitím změněn na jiném zařízení.", phone.WaitFor("-- dialog --"));
            Assert.DoesNotContain(Stul("Bar").Polozky, p => p.IdKod == 111);
            phone.Answer("ok");
            Assert.Contains("[TableDetailOrdering]", phone.Screen());
        }
    }
}
