/*
 * Walks through the settings menu of the tables overview and checks that each choice reaches the
 * seeded server: payment history with reprint and voiding, a terminal test, logout, and client and
 * printer settings. Most tests enter through LogInToSettings. The last test runs the report engine
 * directly. Print swaps a capturing IPrintService into the DependencyResolver, prints a JSON
 * report model, restores the resolver and returns the raster the engine produced. The test then
 * compares two rasters byte for byte or scans one for ink.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MelriVan.Reports;
using MelriVan.Services;
using MelriVan.Services.Interface;
using Xamarin.Forms.Internals;
using Xunit;

namespace MelriVan.Tests
{
    /// <summary>The settings menu of the tables overview and what it opens (J23, J26–J28, J30).</summary>
    public class SettingsTests
    {
        /// <summary>
        /// Creates a Waiter, logs in by PIN and opens the settings menu with the Settings_35 icon.
        /// The caller owns the returned Waiter and must dispose it.
        /// </summary>
        static Waiter LogInToSettings()
        {
            var waiter = new Waiter();
            waiter.LogInByPin();
            waiter.Phone.Tap("Settings_35");
            return waiter;
        }

        [Fact]
        public void Payment_history_lists_the_stored_payments_shows_a_receipt_reprints_and_voids_it()
        {
            using var waiter = LogInToSettings();
            var phone = waiter.Phone;

            phone.Tap("Historie plateb");
            // This is the seeded payment of Stůl 2 for 394.00; its detail lists the document's
            // lines, such as three Pivo 0,5 l at 52 = 156.00.
            phone.Tap("Stůl 2 | 394.00");
            phone.Tap("Detail platby");
            var detail = phone.WaitFor("Svíčková na smetaně | 1.00 | 189.00");
            Assert.Contains("2025000001", detail);
            Assert.Contains("Pivo 0,5 l | 3.00 | 156.00", detail);

            // A reprint goes to the phone's printer and becomes the first file in PrinterFolder.
            phone.Tap("Opakovaný tisk");
            phone.WaitFor("Účtenka byla odeslána na tiskárnu");
            Assert.True(File.Exists(Path.Combine(phone.PrinterFolder, "0001.png")));

            // Voiding after the "yes" confirmation adds a negative document, so the history then
            // also lists the same table at −394.00.
            phone.Tap("Stornovat platbu");
            phone.Answer("yes");
            var history = phone.WaitFor("Účtenka se podařilo úspěšně stornovat");
            Assert.Contains("[PaymentHistory]", history);
            Assert.Contains("Stůl 2 | -394.00", history);
        }

        [Fact]
        public void Voided_receipt_and_its_voiding_document_cannot_be_voided()
        {
            using var waiter = LogInToSettings();
            var phone = waiter.Phone;
            phone.Tap("Historie plateb");
            // Once the 98.00 payment of Stůl 1 is voided, neither that payment nor its −98.00
            // voiding document may be voided again; both detail pages show the button disabled.
            phone.Tap("Stůl 1 | 98.00");
            phone.Tap("Detail platby");
            phone.WaitFor("Účtenka");
            phone.Tap("Stornovat platbu");
            phone.Answer("yes");
            phone.WaitFor("Stůl 1 | -98.00");

            phone.Tap("Stůl 1 | 98.00");
            phone.Tap("Detail platby");
            Assert.Contains("[Stornovat platbu] (disabled)", phone.WaitFor("Stornovaný doklad"));
            phone.Tap("Zpět");
            phone.Tap("Stůl 1 | -98.00");
            phone.Tap("Detail platby");
            Assert.Contains("[Stornovat platbu] (disabled)", phone.WaitFor("Stornující doklad"));
        }

        [Fact]
        public void Test_payment_sends_each_amount_to_the_terminal_and_logs_its_progress()
        {
            using var waiter = LogInToSettings();
            var phone = waiter.Phone;
            phone.Tap("Test platby");

            // Each preset button sends its own amount. The log lists the start, the registration
            // with the shown prefix and the request before the result.
            phone.Tap("Úspěšná platba (1111)");
            var log = phone.WaitFor("Platba úspěšně provedena. Transakce schválena, 1111.00 Kč");
            Assert.Contains("Platba zahájena.", log);
            Assert.Contains("Registrace transakce. cz.vellanor.melrivan-", log);
            Assert.Contains("Požadavek na platbu. 1111.00 Kč", log);

            // The amount 1122 is declined, and the result comes as a dialog that must be closed
            // before the next test payment.
            phone.Tap("Karta zamítnuta (1122)");
            phone.WaitFor("Platba nebyla provedena. Karta zamítnuta");
            phone.Answer("ok");

            // The two entries are added up: 20 + 250 sends 270.00 to the terminal.
            phone.Type(0, "20");
            phone.Type(1, "250");
            phone.Tap("Test platby");
            phone.WaitFor("Platba úspěšně provedena. Transakce schválena, 270.00 Kč");
        }

        [Fact]
        public void Logout_returns_to_the_login_page_and_the_server_releases_the_locks_of_the_session()
        {
            using var waiter = new Waiter();
            var phone = waiter.Phone;
            waiter.LogInByPin();
            phone.Tap("Stůl 1");
            // Starting a move takes the table's Zamek, which gives the logout a lock to release.
            phone.Tap("Přesadit");
            phone.WaitFor("Zrušit přesazení stolu Stůl 1");
            var stul = waiter.Server.Pokladna.Stav.Stoly.Single(s => s.Nazev == "Stůl 1");
            Assert.NotNull(stul.Zamek);

            phone.Tap("Settings_35");
            phone.Tap("Odhlásit");

            Assert.Contains("[LoginByPinTabPage]", phone.WaitFor("[Přihlásit]"));
            // The lock is not yet released when the login page appears, so the test polls up to 50
            // × 100 ms = 5 s before asserting.
            for (int i = 0; i < 50 && stul.Zamek != null; i++)
                Thread.Sleep(100);
            Assert.Null(stul.Zamek);
        }

        [Fact]
        public void Client_settings_are_saved_on_the_server_and_come_back_with_the_next_login()
        {
            using var waiter = LogInToSettings();
            var phone = waiter.Phone;
            phone.Tap("Nastavení klienta");
            // The picker and both entries are changed and saved. After a new login they must
            // reappear, with the second value now shown as entry 1.
            phone.Pick(1, "Výchozí netisknout");
            phone.Type(0, "#FF008000");
            phone.Tap("Barva uzamčeného stolu");
            phone.Type(2, "#FF0000FF");
            phone.Tap("Uložit");
            phone.Tap("Uložit");
            phone.WaitFor("[SettingsMenu]");

            // The values shown after this fresh login prove that the settings outlived the
            // session.
            phone.Tap("Odhlásit");
            waiter.LogInByPin();
            phone.Tap("Settings_35");
            phone.Tap("Nastavení klienta");
            var settings = phone.Screen();
            Assert.Contains("Tisk účtenky při platbě: Výchozí netisknout", settings);
            Assert.Contains("entry 0: #FF008000", settings);
            Assert.Contains("entry 1: #FF0000FF", settings);
        }

        [Fact]
        public void Printer_settings_are_saved_on_the_server_and_the_next_login_prints_by_them()
        {
            using var waiter = LogInToSettings();
            var phone = waiter.Phone;
            phone.Tap("Nastavení tisku");
            phone.WaitFor("Bon bar");
            // Chooses printing "Na serveru" through the printer "Kuchyně", and sets entry 0 to 40.
            phone.Pick(0, "Na serveru");
            phone.Pick(1, "Kuchyně");
            phone.Type(0, "40");
            phone.Tap("Uložit");
            phone.WaitFor("[SettingsMenu]");

            phone.Tap("Odhlásit");
            waiter.LogInByPin();
            phone.Tap("Settings_35");
            phone.Tap("Nastavení tisku");
            var settings = phone.WaitFor("Bon bar");
            Assert.Contains("picker 0: Tisk: Na serveru", settings);
            Assert.Contains("picker 1: Tiskárna serveru: Kuchyně", settings);
            Assert.Contains("entry 0: 40", settings);
            // With server printing chosen, printing a receipt from the history confirms on screen
            // but leaves PrinterFolder empty.
            phone.Back();
            phone.Tap("Historie plateb");
            phone.Tap("Stůl 2 | 394.00");
            phone.Tap("Vytisknout účtenku");
            phone.WaitFor("Účtenka byla odeslána na tiskárnu");
            Assert.False(Directory.Exists(phone.PrinterFolder) && Directory.GetFiles(phone.PrinterFolder).Length > 0);
        }

        /// <summary>The phone's printer for PrintDocumentDroidEx run here: keeps the ESC/POS raster it receives.</summary>
        sealed class Printer : IPrintService
        {
            /// <summary>
            /// Set only by the byte overload; it stays null if the engine never printed.
            /// </summary>
            public byte[] Raster;
            /// <summary>
            /// This single device name matches the PrinterName that Print puts in its ReportItem.
            /// </summary>
            public IList<string> GetDevices() => new[] { "BT Printer" };
            /// <summary>
            /// The text overload throws, so the test passes only when the engine sends raster
            /// bytes.
            /// </summary>
            public Task Print(string deviceName, string text) => throw new NotSupportedException();
            public Task Print(string deviceName, byte[] buffer) { Raster = buffer; return Task.CompletedTask; }
            /// <summary>
            /// Storing is ignored; only the printed buffer matters.
            /// </summary>
            public void Store(byte[] data) { }
        }

        /// <summary>Prints a report of these regions (576 px, the data offset 1 of the app's callers); returns the raster.</summary>
        static byte[] Print(string regions, List<object[]> data = null, int left = 0)
        {
            // The fixed part makes a report 576 px wide with font size 24 and DsRTColumn 0; only
            // the Regions array changes between calls.
            var model = (ReportJsonModel)JSONHelper.NetDeserialize(
                "{\"ReportType\":1,\"ReportWidthPx\":576,\"DsRTColumn\":0,\"DefaultFont\":{\"Size\":24},\"Regions\":" + regions + "}", typeof(ReportJsonModel));
            // PreInitialize prepares the deserialized model before it is printed.
            model.PreInitialize();
            var report = new ReportItem { PrinterName = "BT Printer", Margins = new ReportMargins { LeftUM = left }, ReportModel = model };
            var printer = new Printer();
            // Only IPrintService resolves to the capturing printer; every other type gets null.
            DependencyResolver.ResolveUsing(type => type == typeof(IPrintService) ? printer : null);
            try
            {
                // The 1 is the data offset, from which model columns are counted in each data row.
                // A null result means the engine reported no error.
                Assert.Null(ReportEngine.Print(report, data, 1, null).Result);
            }
            finally
            {
                // Resetting in finally keeps the fake from leaking into later tests, even when the
                // assertion fails.
                DependencyResolver.ResolveUsing((Func<Type, object[], object>)null);
            }
            return printer.Raster;
        }

        [Fact]
        public void Printout_rows_without_data_take_their_height_enable_columns_follow_the_data_offset_and_centred_text_the_margins()
        {
            // A row enabled by a value is left out with no data row; a row cut short by a bound cell keeps the
            // height of what it drew; the enable column is counted from the data offset like cell columns.
            var printed = Print(@"[{""Rows"":[{""DsEnableColumn"":1,""DsEnableValue"":5,""Cells"":[{""Value"":""Skryto""}]},
                                               {""Cells"":[{""Value"":""Stůl 1""},{""DsColumn"":1}]},{""Cells"":[{""Value"":""Obsluha""}]}]},
                                   {""DsRTValue"":1,""Rows"":[{""DsEnableColumn"":1,""DsEnableValue"":5,""Cells"":[{""Value"":""Pivo""}]}]}]",
                new List<object[]> { new object[] { 9, 1, 5 } });
            // The data row { 9, 1, 5 } read from offset 1 gives column 0 = 1 and column 1 = 5. So
            // the second region matches both DsRTValue 1 and DsEnableValue 5, and Pivo prints. The
            // expected report prints the same content without those conditions.
            var expected = Print(@"[{""Rows"":[{""Cells"":[{""Value"":""Stůl 1""}]},{""Cells"":[{""Value"":""Obsluha""}]}]},
                                    {""DsRTValue"":1,""Rows"":[{""Cells"":[{""Value"":""Pivo""}]}]}]",
                new List<object[]> { new object[] { 9, 1, 5 } });
            Assert.Equal(expected, printed);

            // Centred in the band from the left margin 100 to 576: around 338.
            var raster = Print(@"[{""Rows"":[{""Cells"":[{""Value"":""Děkujeme za návštěvu"",""CellAlign"":1,""ContentAlign"":1}]}]}]", left: 100);
            // The raster header holds the width in bytes at 6–7 and the height at 8–9, low byte
            // first. Pixel rows follow from byte 10, one bit per dot, with the most significant
            // bit leftmost.
            int widthBytes = raster[6] + raster[7] * 256, height = raster[8] + raster[9] * 256;
            // Collects every x column that holds at least one set dot. The midpoint of the first
            // and last inked columns is the centre of the text.
            var ink = Enumerable.Range(0, widthBytes * 8)
                .Where(x => Enumerable.Range(0, height).Any(y => (raster[10 + y * widthBytes + x / 8] & (0x80 >> (x % 8))) != 0)).ToList();
            // (100 + 576) / 2 = 338, and the range allows 4 px either way.
            Assert.InRange((ink.First() + ink.Last()) / 2, 334, 342);
        }
    }
}
