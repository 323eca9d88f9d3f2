/*
 * Drives the waiter's phone through the payment screen and checks both what the screen shows and
 * what the in-process server stores afterwards. Each test starts a fresh Waiter and reads server
 * state through Stul1. OpenPayment and PayFromDetail reach the payment page by different routes;
 * PayFromDetail first orders extra items, so the total can be steered to a chosen amount. Typed
 * values go to entries by index, and totals are read back from the "entry N:" lines of the screen
 * dump.
 */
using System.IO;
using System.Linq;
using MelriVan.Server;
using Xunit;

namespace MelriVan.Tests
{
    /// <summary>Payments (J20–J22) on the seeded Stůl 1 (3× Pivo 0,5 l, Smažený sýr, 2× Espresso: 419 Kč) against PosServer.</summary>
    public class PaymentTests
    {
        /// <summary>
        /// Looked up again on every call, so a test sees the table's current Zamek and Platba;
        /// SingleOrDefault yields null once a full payment has removed the table.
        /// </summary>
        static Stul Stul1(Waiter waiter) => waiter.Server.Pokladna.Stav.Stoly.SingleOrDefault(s => s.IdStul == 1);

        /// <summary>
        /// Logs in, opens Stůl 1 from the overview and taps the given action, either "Platba" or
        /// "Částečná platba", then returns the screen dump taken right after that tap.
        /// </summary>
        static string OpenPayment(Waiter waiter, string action = "Platba")
        {
            waiter.LogInByPin();
            waiter.Phone.Tap("Stůl 1");
            waiter.Phone.Tap(action);
            return waiter.Phone.Screen();
        }

        /// <summary>
        /// Each (Code, Times) pair taps that item button Times times, in the given order, before
        /// "Platba". The method then waits until the payment page appears instead of reading the
        /// screen at once.
        /// </summary>
        static string PayFromDetail(Waiter waiter, params (string Code, int Times)[] order)
        {
            waiter.LogInByPin();
            waiter.Phone.Tap("Stůl 1");
            waiter.Phone.Tap("Detail stolu");
            foreach (var (code, times) in order)
                waiter.Phone.Tap(code, times);
            waiter.Phone.Tap("Platba");
            return waiter.Phone.WaitFor("[PaymentPage]");
        }

        [Fact]
        public void Payment_starts_from_the_overview_the_item_picker_or_the_detail_and_leaving_it_releases_the_table()
        {
            using var waiter = new Waiter();

            // First route: the overview's "Platba" creates the server's Platba record, and Back
            // must drop it together with the Zamek.
            var payment = OpenPayment(waiter);
            Assert.Contains("[PaymentPage]", payment);
            Assert.Contains("entry 2: 419.00", payment);
            Assert.NotNull(Stul1(waiter).Platba);
            waiter.Phone.Back();
            Assert.Null(Stul1(waiter).Zamek);
            Assert.Null(Stul1(waiter).Platba);

            // Second route: opening the partial payment takes the lock at once, and "Zrušit" gives
            // it back.
            waiter.Phone.Tap("Stůl 1");
            waiter.Phone.Tap("Částečná platba");
            Assert.NotNull(Stul1(waiter).Zamek);
            waiter.Phone.Tap("Zrušit");
            Assert.Null(Stul1(waiter).Zamek);

            // Third route, from the table detail: Back returns to the overview rather than to the
            // detail, and it still releases the lock.
            waiter.Phone.Tap("Stůl 1");
            waiter.Phone.Tap("Detail stolu");
            waiter.Phone.Tap("Platba");
            Assert.NotNull(Stul1(waiter).Platba);
            waiter.Phone.Back();
            Assert.Contains("[TablesOverview]", waiter.Phone.Screen());
            Assert.Null(Stul1(waiter).Zamek);
        }

        [Fact]
        public void Payment_screen_applies_free_discounts_and_cards_and_prints_the_receipt()
        {
            using var waiter = new Waiter();
            var phone = waiter.Phone;
            OpenPayment(waiter);

            // Entry 7 takes a percentage: 10 % off 419 leaves 377.10, shown as 377.00. The 50 %
            // button gives 209.50, shown as 210.00.
            phone.Type(7, "10");
            Assert.Contains("entry 2: 377.00", phone.Screen());
            phone.Tap("Sleva 50%");
            Assert.Contains("entry 2: 210.00", phone.Screen());
            // An amount of 500 in entry 6 exceeds what is left to pay, so the app warns first.
            // After the dialog is closed, the total stops at 0.00 instead of going negative.
            phone.Type(6, "500");
            Assert.Contains("Slevy na účtu jsou větší než hrazená částka.", phone.Screen());
            phone.Answer("ok");
            Assert.Contains("entry 2: 0.00", phone.Screen());
            phone.Tap("Zrušit slevu");
            Assert.Contains("entry 2: 419.00", phone.Screen());

            // A malformed code is refused with a dialog before any card is added. The two valid
            // codes that follow add a 10 % card and a 200.00 voucher: 419 × 0.9 = 377.10, less 200
            // gives 177.00.
            phone.Tap("Přidat");
            phone.Type(0, "85900000ABC");
            phone.Tap("Přidat");
            Assert.Contains("Načtený ean není platný.", phone.Screen());
            phone.Answer("ok");
            foreach (var ean in new[] { "8590000000039", "8590000000046" })
            {
                phone.Tap("Přidat");
                phone.Type(0, ean);
                phone.Tap("Přidat");
            }
            Assert.Contains("entry 2: 177.00", phone.WaitFor("Voucher v ceně 200.00 Kč"));
            // Removing the 10 % card leaves only the voucher: 419 − 200 = 219.00.
            phone.Tap("Slevová karta 10%");
            phone.Tap("Odebrat");
            var screen = phone.Screen();
            Assert.DoesNotContain("Slevová karta 10%", screen);
            Assert.Contains("entry 2: 219.00", screen);

            // Paying on the spot ends the payment: the stored document holds 219 in cash, the
            // table is gone, the voucher's Stav becomes "U", and the receipt is the first PNG in
            // the printer folder.
            phone.Tap("Platba na místě");
            Assert.Contains("Platba provedena", phone.WaitFor("[TablesOverview]"));
            var doklad = waiter.Server.Pokladna.Stav.Platby.Last();
            Assert.Equal(219m, doklad.Castka);
            Assert.Equal(219m, doklad.Hotovost);
            Assert.Null(Stul1(waiter));
            Assert.Equal("U", waiter.Server.Pokladna.Stav.Kupony.Single(k => k.Ean == "8590000000046").Stav);
            Assert.True(File.Exists(Path.Combine(phone.PrinterFolder, "0001.png")));
        }

        [Fact]
        public void Declined_card_shows_the_terminals_message_and_keeps_the_payment_page()
        {
            using var waiter = new Waiter();
            // 419 + 3 × 165 + 4 × 52 = 1122 Kč, the terminal's test amount for a declined card
            Assert.Contains("entry 2: 1122.00", PayFromDetail(waiter, ("Smažený sýr", 3), ("Pivo 0,5 l", 4)));

            // Choosing the card sends the whole 1122.00 to the terminal, which declines it; the
            // payment page must stay open afterwards.
            waiter.Phone.Tap("Kartou:");
            waiter.Phone.Tap("Platba na místě");

            var screen = waiter.Phone.WaitFor("Karta zamítnuta");
            Assert.Contains("[PaymentPage]", screen);
        }

        /// <summary>
        /// Each row splits a tender of 500: cash 300 leaves 200 for the card, and cash 450 leaves
        /// 50.
        /// </summary>
        [Theory]
        [InlineData(300, 200)]
        // mostly cash: the card part is smaller than the tip of 81
        [InlineData(450, 50)]
        public void Card_part_of_a_tendered_amount_with_tip_is_approved_by_the_terminal(int cash, int card)
        {
            using var waiter = new Waiter();
            var phone = waiter.Phone;
            OpenPayment(waiter);

            // The tendered amount is never below the bill; its excess is the tip, the card takes what cash leaves.
            phone.Type(3, "300");
            // 300 is below the 419 bill, so entry 3 shows 419.00 instead. Typing 500 then puts
            // 500.00 in entry 4, which makes a tip of 500 − 419 = 81.
            Assert.Contains("entry 3: 419.00", phone.Screen());
            phone.Type(3, "500");
            Assert.Contains("entry 4: 500.00", phone.Screen());
            // The card part is the tender minus the cash: 500 − 300 = 200, or 500 − 450 = 50,
            // shown in entry 5.
            phone.Type(4, cash.ToString());
            Assert.Contains($"entry 5: {card}.00", phone.Screen());
            // Turning "S účtenkou" off switches the pay button to its no-receipt form, so nothing
            // may reach the printer folder.
            phone.Tap("S účtenkou");
            phone.Tap("Platba na místě bez účtenky");
            Assert.Contains("Platba kartou úspěšně provedena", phone.WaitFor("Platba provedena"));

            var doklad = waiter.Server.Pokladna.Stav.Platby.Last();
            // The stored document keeps the bill, both tenders and the tip apart, even when the
            // card part (50) is smaller than the tip.
            Assert.Equal((419m, (decimal)cash, (decimal)card, 81m), (doklad.Castka, doklad.Hotovost, doklad.Karta, doklad.Spropitne));
            Assert.False(Directory.Exists(phone.PrinterFolder) && Directory.EnumerateFiles(phone.PrinterFolder).Any());
        }

        [Fact]
        public void Card_page_closes_once_when_its_button_is_tapped_twice()
        {
            using var waiter = new Waiter();
            var phone = waiter.Phone;
            OpenPayment(waiter);

            // Two quick taps on "Zpět" must close the card page only once, leaving the payment
            // page with an unchanged 419.00.
            phone.Tap("Přidat");
            phone.Tap("Zpět", 2);
            Assert.Contains("entry 2: 419.00", phone.Screen());
            phone.Tap("Přidat");
            phone.Type(0, "8590000000039");
            // A double tap on "Přidat" must add the card only once: 377.00 is a single 10 %
            // discount.
            phone.Tap("Přidat", 2);
            var screen = phone.WaitFor("Slevová karta 10%");
            Assert.Contains("[PaymentPage]", screen);
            Assert.Contains("entry 2: 377.00", screen);
        }

        [Fact]
        public void Points_redeem_no_more_items_than_the_card_has_points_for_and_no_fewer_than_none()
        {
            using var waiter = new Waiter();
            var phone = waiter.Phone;
            // 5 espressos on the table, 30 points each; the loyalty card has 120 points
            PayFromDetail(waiter, ("Espresso", 3));
            // Scanning this card on the payment page offers "Espresso za body"; Add_New_35 and
            // Minus_36 then step the redeemed count up or down.
            phone.Tap("Přidat");
            phone.Type(0, "8590000000015");
            phone.Tap("Přidat");
            phone.WaitFor("Espresso za body");

            // Five taps stop at 4, the most that the card's 120 points cover at 30 points each.
            for (int i = 0; i < 5; i++)
                phone.Tap("Add_New_35");
            var screen = phone.Screen();
            Assert.Matches(@"Espresso za body \| [^\n]* \| 4\n", screen);
            // 566 − 4 × 49 − 5 % of 566 = 341.70
            Assert.Contains("entry 2: 342.00", screen);
            // Five taps back stop at 0, and the server's Platba.Uplatneno must hold no non-zero
            // count.
            for (int i = 0; i < 5; i++)
                phone.Tap("Minus_36");
            Assert.Matches(@"Espresso za body \| [^\n]* \| 0\n", phone.Screen());
            Assert.DoesNotContain(Stul1(waiter).Platba.Uplatneno, u => u.Value != 0);
        }

        [Fact]
        public void Partial_payment_pays_the_picked_items_and_leaves_the_rest_on_the_table()
        {
            using var waiter = new Waiter();
            var phone = waiter.Phone;
            OpenPayment(waiter, "Částečná platba");

            // Each ">" moves one Pivo 0,5 l into the paid part: 2 × 52 = 104.00. That leaves 419 −
            // 104 = 315.00 on the table, with one beer under IdKod 101.
            phone.Tap(">", 2);
            phone.Tap("Dokončit");
            Assert.Contains("entry 2: 104.00", phone.WaitFor("[PaymentPage]"));
            phone.Tap("Platba na místě");

            // After the payment the table keeps its remainder and is unlocked again.
            Assert.Contains("315.00", phone.WaitFor("Platba provedena"));
            Assert.Equal(315m, Stul1(waiter).Castka);
            Assert.Null(Stul1(waiter).Zamek);
            Assert.Equal(1m, Stul1(waiter).Polozky.Single(p => p.IdKod == 101).Mnozstvi);
        }
    }
}
