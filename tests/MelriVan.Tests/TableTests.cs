/*
 * Runs the tables overview and the table detail against the seeded in-process server. The tests
 * cover opening and creating tables, ordering, editing lines in the current order and in the
 * stored summary, notes, completing and cancelling orders, the receipt preview, and moving and
 * splitting tables. Screens are checked as text dumps, in which Row matches a table's two overview
 * lines. Server state is read through Stul, which locks Pokladna; code that changes seed data
 * directly, as Preview does, takes the same lock. Amounts follow from the seeded prices: Pivo 0,5
 * l 52, Pivo 0,3 l 36, Kofola 0,5 l 45, Espresso 49, Smažený sýr 165 and Kuřecí řízek 149.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using MelriVan.Reports;
using MelriVan.Server;
using Xunit;

namespace MelriVan.Tests
{
    /// <summary>The tables and orders (J9-J19) through the overview and the table detail, against PosServer.</summary>
    public class TableTests
    {
        /// <summary>The overview row of a table: its name line, then its time and amount.</summary>
        static bool Row(string screen, string table, decimal amount) =>
            Regex.IsMatch(screen, $@"\[{Regex.Escape(table)}( \| [^\]]*)?\]\n\[[^|\]]* \| \D*{amount.ToString("0.00", CultureInfo.InvariantCulture).Replace(".", "[.,]")}\]");

        /// <summary>
        /// Returns null when no table has that name; tests rely on this to check that a table was
        /// removed or never created.
        /// </summary>
        static Stul Stul(Waiter waiter, string name)
        {
            lock (waiter.Server.Pokladna)
                return waiter.Server.Pokladna.Stav.Stoly.SingleOrDefault(s => s.Nazev == name);
        }

        [Fact]
        public void New_table_from_the_section_or_by_a_blank_name_opens_locked()
        {
            using var waiter = new Waiter();
            waiter.LogInByPin();
            var phone = waiter.Phone;

            // Within the Zahrádka section, "Nový stůl" offers only that section's free tables, so
            // Zahrádka 2 appears and Stůl 2 does not.
            phone.Tap("NEZAŘAZENO");
            phone.Tap("Zahrádka");
            phone.Tap("Nový stůl");
            var venue = phone.WaitFor("Vybrat stůl");
            Assert.Contains("[Zahrádka 2]", venue);
            Assert.DoesNotContain("[Stůl 2]", venue);
            phone.Tap("Zahrádka 2");
            Assert.Contains("Zahrádka 2", phone.WaitFor("[TableDetailOrdering]"));
            Assert.NotNull(Stul(waiter, "Zahrádka 2").Zamek);
            phone.Tap("Zrušit obj.");

            // The first add-table dialog is cancelled. In the second, a blank name makes the
            // server create "[Nezadáno]" with the note from entry 1, and that table opens locked.
            phone.Tap("Nový stůl");
            phone.Tap("Přidat stůl");
            phone.Tap("Zrušit");
            phone.Tap("Nový stůl");
            phone.Tap("Přidat stůl");
            phone.Type(0, " ");
            phone.Type(1, "Oslava");
            phone.Tap("Otevřít");
            var detail = phone.WaitFor("[TableDetailOrdering]");
            Assert.Contains("[Nezadáno]", detail);
            Assert.Contains("[Oslava]", detail);
            Assert.Equal("Oslava", Stul(waiter, "[Nezadáno]").Poznamka);
            Assert.NotNull(Stul(waiter, "[Nezadáno]").Zamek);
        }

        [Fact]
        public void Table_detail_shows_the_tables_lines_and_note()
        {
            using var waiter = new Waiter();
            waiter.LogInByPin();

            var detail = waiter.OpenTable("Zahrádka 1");

            // The detail opens on the Položky tab. Just opening it locks the table, as the last
            // assertion checks.
            Assert.Contains("tabs: *Položky* [Nová objednávka] [Souhrn]", detail);
            Assert.Contains("[Rezervace Novák]", detail);
            waiter.Phone.Tap("Souhrn");
            var souhrn = waiter.Phone.Screen();
            // Kofola has a 10 % line discount: 2 × 45 × 0.9 = 81.00, and 298 + 81 = 379.00.
            Assert.Contains("Kuřecí řízek, bramborová kaše | 2x | 298.00", souhrn);
            Assert.Contains("Kofola 0,5 l | 2x | 81.00 | Sleva 10%", souhrn);
            Assert.Contains("Celkem: 379.00", souhrn);
            Assert.NotNull(Stul(waiter, "Zahrádka 1").Zamek);
        }

        [Fact]
        public void Ordering_offers_favourites_first_takes_the_day_menu_and_refuses_an_inactive_code()
        {
            using var waiter = new Waiter();
            waiter.LogInByPin();
            var phone = waiter.Phone;

            var detail = waiter.OpenTable("Bar");
            Assert.Matches(@"\[Oblíbené\][\s\S]*\[Nápoje\][\s\S]*\[Jídla\]", detail);
            Assert.Contains("[Smažený sýr | 165.00]", detail);
            phone.Tap("Jídla");
            phone.Tap("Denní menu");
            var menu = phone.Screen();
            Assert.Contains("[Kuřecí řízek, bramborová kaše | 149.00]", menu);
            Assert.Contains("[Hovězí guláš, houskový knedlík | 139.00]", menu);
            // Menu 3 is inactive, so tapping it only shows a toast and adds nothing.
            phone.Tap("Menu 3");
            Assert.Contains("(toast) Kód není aktivní", phone.Screen());

            // Two taps give 2x in the last-order banner, and editing that to 3 gives 3 × 149 =
            // 447.00. Together with the Bar's stored 72.00, the total is 519.00.
            phone.Tap("Kuřecí řízek", 2);
            Assert.Contains("Posl. obj.: \nKuřecí řízek, bramborová kaše,\n2x,", phone.Screen());
            phone.Tap("Upravit");
            phone.Type(0, "3");
            phone.Tap("Změnit");
            Assert.Contains("3x,", phone.WaitFor("Posl. obj."));
            phone.Tap("Souhrn");
            var souhrn = phone.Screen();
            Assert.Contains("Kuřecí řízek, bramborová kaše | 3x | 447.00", souhrn);
            Assert.Contains("Celkem: 519.00", souhrn);
        }

        [Fact]
        public void Current_order_lines_change_by_plus_minus_edit_separator_and_removal()
        {
            using var waiter = new Waiter();
            waiter.LogInByPin();
            var phone = waiter.Phone;
            waiter.OpenTable("Bar");
            phone.Tap("Pivo 0,5 l");
            phone.Tap("Kofola 0,5 l");
            phone.Tap("Espresso");
            phone.Tap("Nová objednávka");

            // Tapping a line selects it, and the icons then act on that line: two pluses and one
            // minus take 1x to 2x, at 2 × 52 = 104.00.
            phone.Tap("Pivo 0,5 l | 1x");
            phone.Tap("Add_New_35", 2);
            phone.Tap("Minus_36");
            Assert.Contains("Pivo 0,5 l | 2x | 104.00", phone.Screen());
            // Separator_36 marks the line, which is later stored as Pohyby.Separator. The edit
            // page refuses a 150 % discount, then accepts 3x with 10 % and a note: 3 × 52 × 0.9 =
            // 140.40.
            phone.Tap("Separator_36");
            phone.Tap("Settings_35");
            phone.Type(1, "150");
            phone.Tap("Změnit");
            Assert.Contains("(toast) Sleva musí být v rozmezí 0-100%", phone.Screen());
            phone.Type(0, "3");
            phone.Type(1, "10");
            phone.Type(2, "bez pěny");
            phone.Tap("Změnit");
            Assert.Contains("Pivo 0,5 l | 3x | 140.40 | Sleva 10% | bez pěny", phone.WaitFor("[TableDetailOrderList]"));
            // Kofola gets quantity 2 and a note but no discount: 2 × 45 = 90.00.
            phone.Tap("Kofola 0,5 l | 1x");
            phone.Tap("Settings_35");
            phone.Type(0, "2");
            phone.Type(2, "s ledem");
            phone.Tap("Změnit");
            Assert.Contains("Kofola 0,5 l | 2x | 90.00 | s ledem", phone.WaitFor("[TableDetailOrderList]"));
            phone.Tap("Espresso | 1x");
            // Arrow2_Right_36 takes the selected Espresso out of the order, so the server never
            // stores code 121.
            phone.Tap("Arrow2_Right_36");
            Assert.DoesNotContain("Espresso", phone.Screen());

            phone.Tap("Dokončit obj.");
            phone.WaitFor("[TablesOverview]");
            var polozky = Stul(waiter, "Bar").Polozky;
            var pivo = polozky.Single(p => p.IdKod == 101);
            Assert.Equal((3m, 10, 140.40m), (pivo.Mnozstvi, pivo.SlevaProc, pivo.Cena));
            Assert.Equal(("bez pěny", true), (pivo.Pohyby.Single().Poznamka, pivo.Pohyby.Single().Separator));
            Assert.Equal((2m, "s ledem"), (polozky.Single(p => p.IdKod == 111).Mnozstvi, polozky.Single(p => p.IdKod == 111).Pohyby.Single().Poznamka));
            Assert.DoesNotContain(polozky, p => p.IdKod == 121);
        }

        [Fact]
        public void Note_and_edit_pages_confirm_once_on_a_double_tap_and_the_edit_keeps_a_fractional_quantity()
        {
            using var waiter = new Waiter();
            // Makes the stored Pivo 0,3 l line fractional under the server lock, so the edit page
            // has 1.5 to show.
            lock (waiter.Server.Pokladna)
                Stul(waiter, "Bar").Polozky[0].Mnozstvi = 1.5m;
            waiter.LogInByPin();
            var phone = waiter.Phone;
            waiter.OpenTable("Bar");

            phone.Tap("Klepnutím přidáte poznámku ke stolu");
            phone.Type(0, "U okna");
            // Each double tap on Uložit, and later on Změnit, must confirm only once and return to
            // the previous page.
            phone.Tap("Uložit", 2);
            Assert.Contains("[U okna]", phone.WaitFor("[TableDetailOrdering]"));
            phone.Tap("Souhrn");
            phone.Tap("Pivo 0,3 l");
            phone.Tap("Settings_35");
            // Either decimal separator is accepted; \b stops the pattern from matching 1.50 or
            // 1.55.
            Assert.Matches(@"entry 0: 1[.,]5\b", phone.Screen());
            phone.Type(0, "2");
            phone.Tap("Změnit", 2);
            // Setting the quantity to 2 gives 2 × 36 = 72.00 for the only line.
            Assert.Contains("Celkem: 72.00", phone.WaitFor("[TableDetailHistoryOrderList]"));

            phone.Tap("Dokončit obj.");
            phone.WaitFor("[TablesOverview]");
            Assert.Equal((2m, "U okna"), (Stul(waiter, "Bar").Polozky.Single().Mnozstvi, Stul(waiter, "Bar").Poznamka));
        }

        [Fact]
        public void Summary_adds_and_takes_back_stored_lines_and_rounds_each_line_in_its_total()
        {
            using var waiter = new Waiter();
            waiter.LogInByPin();
            var phone = waiter.Phone;
            waiter.OpenTable("Zahrádka 1");
            phone.Tap("Souhrn");

            // A minus on a stored line records −1x against it, so Kofola shows 1x at 45 × 0.9 =
            // 40.50. A plus on Kuřecí řízek records 1x more, giving 3x at 447.00.
            phone.Tap("Kofola 0,5 l");
            phone.Tap("Minus_36");
            phone.Tap("Kuřecí řízek");
            phone.Tap("Add_New_35");
            var souhrn = phone.Screen();
            Assert.Contains("Kofola 0,5 l | 1x | 40.50 | Sleva 10% | -1x", souhrn);
            Assert.Contains("Kuřecí řízek, bramborová kaše | 3x | 447.00 | 1x", souhrn);
            phone.Tap("Settings_35");
            // The discount entry is disabled for a stored line, so only the quantity can change.
            // Typing 4 gives 4 × 149 = 596.00, with 2x pending.
            Assert.Contains("entry 1: 0 (disabled)", phone.Screen());
            phone.Type(0, "4");
            phone.Tap("Změnit");
            // 596.00 + 40.50, each line rounded to whole crowns, half to even
            Assert.Contains("Celkem: 636.00", phone.WaitFor("Kuřecí řízek, bramborová kaše | 4x | 596.00 | 2x"));

            phone.Tap("Dokončit obj.");
            // The overview row holds the unrounded sum 596 + 40.50 = 636.50, and the server stores
            // quantities 4 and 1.
            Assert.True(Row(phone.WaitFor("[TablesOverview]"), "Zahrádka 1", 636.50m));
            Assert.Equal(new[] { 4m, 1m }, Stul(waiter, "Zahrádka 1").Polozky.Select(p => p.Mnozstvi));
        }

        [Fact]
        public void Table_note_goes_to_the_server_and_the_order_note_stays_with_its_order()
        {
            using var waiter = new Waiter();
            waiter.LogInByPin();
            var phone = waiter.Phone;
            waiter.OpenTable("Zahrádka 1");

            phone.Tap("Rezervace Novák");
            phone.Type(0, "Novák / 4 osoby");
            phone.Tap("Uložit");
            // The "/" is refused with a dialog; the version with a comma is saved to the server's
            // Poznamka.
            Assert.Contains("Poznámka obsahuje nepovolený znak.", phone.Screen());
            phone.Answer("ok");
            phone.Type(0, "Novák, 4 osoby");
            phone.Tap("Uložit");
            Assert.Contains("[Novák, 4 osoby]", phone.WaitFor("[TableDetailOrdering]"));
            Assert.Equal("Novák, 4 osoby", Stul(waiter, "Zahrádka 1").Poznamka);

            phone.Tap("Nová objednávka");
            // Leaving the order-note page by Back, or by saving it empty, keeps the placeholder;
            // "Rychle" then shows on the order list.
            phone.Tap("Klepnutím přidáte poznámku k objednávce");
            phone.Back();
            phone.Tap("Klepnutím přidáte poznámku k objednávce");
            phone.Tap("Uložit");
            phone.Tap("Klepnutím přidáte poznámku k objednávce");
            phone.Type(0, "Rychle");
            phone.Tap("Uložit");
            Assert.Contains("[Rychle]", phone.WaitFor("[TableDetailOrderList]"));
            // Cancelling the order drops its note as well, so a new order starts with the
            // placeholder again.
            phone.Tap("Zrušit obj.");
            waiter.OpenTable("Zahrádka 1");
            phone.Tap("Nová objednávka");
            Assert.Contains("[Klepnutím přidáte poznámku k objednávce]", phone.Screen());
        }

        [Fact]
        public void Completed_order_is_stored_by_the_server_and_its_kitchen_ticket_printed()
        {
            using var waiter = new Waiter();
            waiter.LogInByPin();
            var phone = waiter.Phone;
            waiter.OpenTable("Bar");
            phone.Tap("Smažený sýr", 2);
            phone.Tap("Kofola 0,5 l");

            phone.Tap("Dokončit obj.");

            Assert.True(Row(phone.WaitFor("[TablesOverview]"), "Bar", 447m));
            var bar = Stul(waiter, "Bar");
            Assert.Null(bar.Zamek);
            Assert.Equal(2, bar.Objednavka);
            Assert.Equal(new[] { (102, 2m), (202, 2m), (111, 1m) }, bar.Polozky.Select(p => (p.IdKod, p.Mnozstvi)));
            Assert.Equal(447m, bar.Castka);
            // the kitchen ticket prints on the phone's printer; the bar ticket on the server's
            var ticket = Path.Combine(phone.PrinterFolder, "0001.png");
            // The ticket file appears some time after the overview does, so the test waits up to
            // 10 s for it; no second file may follow.
            Assert.True(SpinWait.SpinUntil(() => File.Exists(ticket), 10000));
            Assert.False(File.Exists(Path.Combine(phone.PrinterFolder, "0002.png")));
        }

        [Fact]
        public void Cancelled_order_drops_its_lines_and_releases_the_table_and_back_asks_first()
        {
            using var waiter = new Waiter();
            waiter.LogInByPin();
            var phone = waiter.Phone;
            waiter.OpenTable("Stůl 1");
            // The Espresso added here is dropped, so Stůl 1 keeps its 419.00 and is unlocked.
            phone.Tap("Espresso");
            phone.Tap("Zrušit obj.");
            Assert.True(Row(phone.WaitFor("[TablesOverview]"), "Stůl 1", 419m));
            Assert.Null(Stul(waiter, "Stůl 1").Zamek);
            Assert.Equal(419m, Stul(waiter, "Stůl 1").Castka);

            phone.Tap("Nový stůl");
            phone.Tap("Zahrádka 2");
            // Back on a new table asks first. "no" stays in the detail; "yes" cancels, and the
            // table, never ordered on, disappears from both overview and server.
            phone.Back();
            Assert.Contains("Zrušit objednávku?", phone.Screen());
            phone.Answer("no");
            Assert.Contains("[TableDetailOrdering]", phone.Screen());
            phone.Back();
            phone.Answer("yes");
            var overview = phone.WaitFor("[TablesOverview]");
            Assert.DoesNotContain("Zahrádka 2", overview);
            Assert.Null(Stul(waiter, "Zahrádka 2"));
        }

        [Fact]
        public void Receipt_preview_shows_what_the_servers_report_setting_means()
        {
            using var waiter = new Waiter();
            waiter.LogInByPin();
            var phone = waiter.Phone;
            waiter.OpenTable("Stůl 1");
            phone.Tap("Položky");

            // With the seeded setting the preview opens without a dialog. Preview then changes the
            // server's UctenkaNahled report, so later taps show one dialog for "Netisknout" and
            // another for "Klient".
            phone.Tap("Náhled účtu");
            Assert.DoesNotContain("-- dialog --", phone.Screen());
            Preview(waiter, ReportPrintWhereEnum.Netisknout);
            phone.Tap("Náhled účtu");
            Assert.Contains("-- dialog --\nNáhled účtu není nastavený", phone.Screen());
            phone.Answer("ok");
            Preview(waiter, ReportPrintWhereEnum.Klient);
            phone.Tap("Náhled účtu");
            Assert.Contains("-- dialog --\nFunkce zatím není podporována", phone.Screen());
        }

        static void Preview(Waiter waiter, ReportPrintWhereEnum printWhere)
        {
            // Takes the same lock as Stul before changing the seeded report list.
            lock (waiter.Server.Pokladna)
                waiter.Server.Pokladna.Stav.Reporty.Single(r => r.ReportType == ReportTypeEnum.UctenkaNahled).PrintWhere = printWhere;
        }

        [Fact]
        public void Moving_a_table_puts_its_lines_on_an_open_or_a_new_table_and_the_banner_cancels()
        {
            using var waiter = new Waiter();
            waiter.LogInByPin();
            var phone = waiter.Phone;
            // A move that is started and then cancelled from its banner leaves Bar unlocked. A
            // second move locks Bar until a target is picked.
            phone.Tap("Bar");
            phone.Tap("Přesadit");
            phone.Tap("Zrušit přesazení stolu Bar");
            Assert.Null(Stul(waiter, "Bar").Zamek);

            phone.Tap("Bar");
            phone.Tap("Přesadit");
            Assert.NotNull(Stul(waiter, "Bar").Zamek);
            // Moving onto the open Stůl 1 merges Bar into it: 419 + 72 = 491.00, and Bar leaves
            // the overview.
            phone.Tap("Stůl 1");
            phone.Tap("Detail stolu");
            var overview = phone.WaitFor("[TablesOverview]");
            Assert.DoesNotContain("[Bar]", overview);
            Assert.True(Row(overview, "Stůl 1", 491m));

            phone.Tap("Zahrádka 1");
            phone.Tap("Přesadit");
            // Moving onto a new table opens Stůl 4 with the 379.00 of Zahrádka 1 and IdProvStul 4.
            phone.Tap("Nový stůl");
            phone.Tap("Stůl 4");
            overview = phone.WaitFor("[Stůl 4]");
            Assert.DoesNotContain("Zahrádka 1", overview);
            Assert.True(Row(overview, "Stůl 4", 379m));
            Assert.Equal(4, Stul(waiter, "Stůl 4").IdProvStul);
        }

        [Fact]
        public void Splitting_moves_the_picked_quantities_and_a_cancel_releases_the_table()
        {
            using var waiter = new Waiter();
            waiter.LogInByPin();
            var phone = waiter.Phone;
            phone.Tap("Stůl 1");
            phone.Tap("Rozdělit stůl");
            phone.Tap("Zahrádka 1");
            phone.Tap("Detail stolu");
            phone.WaitFor("[OrderHistoryPickItem]");

            // ">>" moves the whole Pivo line (3 × 52 = 156.00) and "<<" takes it back. With 2
            // typed, ">" then moves two beers, 104.00.
            phone.Tap(">>");
            Assert.Contains("Zahrádka 1\n156.00\n  - Pivo 0,5 l | 3x | 156.00", phone.Screen());
            phone.Tap("<<");
            phone.Type(0, "2");
            phone.Tap(">");
            // The first quantity dialog is confirmed at 0 and moves nothing. The second gets 1, so
            // Zahrádka 1 gains 104 + 49 = 153.00.
            phone.Tap("Espresso");
            phone.Tap("OK");
            phone.Tap("Espresso");
            Assert.Contains("Převést množství\nEspresso\n0", phone.Screen());
            phone.Tap("1");
            phone.Tap("OK");
            Assert.Contains("Zahrádka 1\n153.00", phone.Screen());
            phone.Tap("Dokončit");

            // Stůl 1 keeps 419 − 153 = 266.00, and Zahrádka 1 grows to 379 + 153 = 532.00; one of
            // each item stays on Stůl 1.
            var overview = phone.WaitFor("532");
            Assert.True(Row(overview, "Stůl 1", 266m));
            Assert.True(Row(overview, "Zahrádka 1", 532m));
            Assert.Equal(new[] { 1m, 1m, 1m }, Stul(waiter, "Stůl 1").Polozky.Select(p => p.Mnozstvi));

            phone.Tap("Stůl 1");
            phone.Tap("Rozdělit stůl");
            phone.Tap("Nový stůl");
            phone.Tap("Přidat stůl");
            phone.Type(0, "Bar 2");
            phone.Tap("Otevřít");
            phone.WaitFor("[OrderHistoryPickItem]");
            // Cancelling a split to a newly named table removes the banner, unlocks Stůl 1 and
            // creates no Bar 2.
            phone.Tap("Zrušit");
            Assert.DoesNotContain("Zrušit rozdlení", phone.WaitFor("[TablesOverview]"));
            Assert.Null(Stul(waiter, "Stůl 1").Zamek);
            Assert.Null(Stul(waiter, "Bar 2"));
        }
    }
}
