/*
 * Feeds codes to the phone as if they were read by the scanner or the camera, and checks where
 * they land. On the overview a code opens a card detail; on the payment page it adds the card to
 * the bill. The card's state is then checked on the seeded server.
 */
using System.Linq;
using Xunit;

namespace MelriVan.Tests
{
    /// <summary>Cards read by the hardware scanner and the camera (J24, J25) against PosServer's seeded cards.</summary>
    public class ScannerTests
    {
        [Fact]
        public void Scanned_card_opens_its_detail_and_a_card_not_yet_activated_is_activated_with_an_email()
        {
            using var waiter = new Waiter();
            var phone = waiter.Phone;
            waiter.LogInByPin();

            // A code this short is ignored, and the overview stays on screen.
            phone.Scan("12345");
            Assert.Contains("[TablesOverview]", phone.Screen());
            phone.Scan("8590000000099");
            Assert.Contains("Karta není v systému evidovaná", phone.WaitFor("[CouponDetail]"));
            phone.Tap("Zpět");

            // A registered but inactive card offers activation. Entering an email and tapping
            // "Aktivovat" makes the server store Stav "A" together with that email.
            phone.Scan("8590000000022");
            Assert.Contains("Neaktivovaná karta", phone.WaitFor("[CouponDetail]"));
            phone.Type(0, "jan.novak@example.cz");
            phone.Tap("Aktivovat");

            Assert.Contains("Aktivní", phone.Screen());
            var karta = waiter.Server.Pokladna.Stav.Kupony.Single(k => k.Ean == "8590000000022");
            Assert.Equal(("A", "jan.novak@example.cz"), (karta.Stav, karta.Email));
        }

        [Fact]
        public void Cards_are_read_on_the_payment_screen_by_the_camera_and_by_the_scanner()
        {
            using var waiter = new Waiter();
            var phone = waiter.Phone;
            waiter.LogInByPin();
            phone.Tap("Stůl 1");
            phone.Tap("Platba");

            phone.Tap("Přidat");
            // The first code comes through the camera after "Scan"; the second comes straight from
            // the scanner while the payment page is open.
            phone.Tap("Scan");
            phone.Scan("8590000000039");
            Assert.Contains("entry 2: 377.00", phone.WaitFor("Slevová karta 10%"));
            phone.Scan("8590000000046");

            Assert.Contains("[PaymentPage]", phone.WaitFor("Voucher v ceně 200.00 Kč"));
        }
    }
}
