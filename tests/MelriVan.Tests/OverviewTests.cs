/*
 * Tests the tables overview and reconnecting against PosServer through Waiter's simulated phone. A
 * second ClientSession changes tables on the server: it opens a table, edits a note, creates a
 * table and cancels orders, while the phone must show each change. Other tests dispose the server
 * and start a new one on the same port, sometimes from edited data. The app must show the outage
 * text and then reload the tables by itself. One test checks that a refused partial payment frees
 * the table's lock on the server.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using MelriVan.Models.Core;
using MelriVan.Models.Network;
using MelriVan.Server;
using Xunit;

namespace MelriVan.Tests
{
    /// <summary>The tables overview (J8) and the reconnect (J29) against PosServer.</summary>
    public class OverviewTests
    {
        [Fact]
        public async Task Overview_lists_the_open_tables_filters_by_section_and_follows_another_sessions_changes()
        {
            using var waiter = new Waiter();
            var overview = waiter.LogInByPin();
            // name | note, then opening time | amount
            Assert.Matches(@"\[Zahrádka 1 \| Rezervace Novák\]\n\[\d\d:\d\d:\d\d \| \D*379", overview);
            waiter.Phone.Tap("NEZAŘAZENO");
            waiter.Phone.Tap("Zahrádka");
            Assert.DoesNotContain("Stůl 1", waiter.Phone.Screen());

            using var druhy = await ClientSession.LogIn(waiter.Server);
            // Opening an order on table 2 from another session puts the red mark on its row on the
            // phone.
            await druhy.Send(MessageRequestTypeEnum.App_Pokladna_StulObjednavkaZahajit, "idstul=2");
            waiter.Phone.WaitFor("(red) [Zahrádka 1 | Rezervace Novák]");
            await druhy.Send(MessageRequestTypeEnum.App_Pokladna_StulDetailPoznamkaZmenit, "idstul=2&pozn=Oslava");
            waiter.Phone.WaitFor("(red) [Zahrádka 1 | Oslava]");
            // The new table is created from venue table 12 and shows as Zahrádka 2. Its id, taken
            // from the reply, is used below to cancel it.
            var novy = await druhy.Send(MessageRequestTypeEnum.App_Pokladna_StulCreate, "idprovstul=12", typeof(ResultStolyExtList));
            waiter.Phone.WaitFor("(red) [Zahrádka 2]");
            await druhy.Send(MessageRequestTypeEnum.App_Pokladna_StulObjednavkaZrusit, "idstul=" + ((ResultStolyExtList)novy.JSONObject).Stoly[0].IdStul);
            await druhy.Send(MessageRequestTypeEnum.App_Pokladna_StulObjednavkaZrusit, "idstul=2");

            // released: no red mark before the row; the new table, closed before that, is gone
            var released = waiter.Phone.WaitFor("\n[Zahrádka 1 | Oslava]");
            Assert.DoesNotContain("Zahrádka 2", released);
        }

        [Fact]
        public void Venue_table_renamed_on_the_server_is_offered_by_its_new_name_after_a_reconnect()
        {
            using var waiter = new Waiter();
            waiter.LogInByPin();
            waiter.Phone.Tap("NEZAŘAZENO");
            waiter.Phone.Tap("Zahrádka");
            // A temporary copy of data.json renames Stůl 4 and raises ProvStolyBatchId from 1 to
            // 2. The restarted server below is given this copy.
            var data = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json");
            File.WriteAllText(data, File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data.json"))
                .Replace("\"Stůl 4\"", "\"Stůl 4 u okna\"").Replace("\"ProvStolyBatchId\": 1", "\"ProvStolyBatchId\": 2"));

            waiter.Server.Dispose();
            waiter.Phone.WaitFor("Výpadek spojení. Pokoušíme se připojit...");
            // The server restarts on the same port so the app's own reconnect reaches it.
            using var again = PosServer.Start(waiter.Server.Port, data);
            waiter.Phone.WaitFor("[Stůl 1]");
            waiter.Phone.Tap("Nový stůl");

            Assert.Contains("[Stůl 4 u okna]", waiter.Phone.WaitFor("Vybrat stůl"));
        }

        [Fact]
        public void Partial_payment_refused_by_the_server_releases_the_table()
        {
            using var waiter = new Waiter();
            waiter.LogInByPin();
            waiter.Phone.Tap("Bar");
            waiter.Phone.Tap("Částečná platba");
            waiter.Phone.WaitFor("[OrderHistoryPickItem]");
            waiter.Phone.Tap("Dokončit");

            // Finishing a partial payment with nothing picked is refused by the server.
            Assert.Contains("Nejsou vybrány žádné položky k platbě.", waiter.Phone.WaitFor("-- dialog --"));
            waiter.Phone.Answer("ok");
            waiter.Phone.WaitFor("\n[Bar]");
            // After the refusal the server must hold no lock on Bar.
            lock (waiter.Server.Pokladna)
                Assert.Null(waiter.Server.Pokladna.Stav.Stoly.Find(s => s.Nazev == "Bar").Zamek);
        }

        [Fact]
        public void Server_restart_shows_the_outage_and_the_app_reconnects_by_itself_and_reloads_all_tables()
        {
            using var waiter = new Waiter();
            waiter.LogInByPin();
            waiter.Phone.Tap("NEZAŘAZENO");
            waiter.Phone.Tap("Zahrádka");

            waiter.Server.Dispose();
            waiter.Phone.WaitFor("Výpadek spojení. Pokoušíme se připojit...");
            // No data file is passed here, unlike the rename test, so the restarted server starts
            // from its default data.
            using var again = PosServer.Start(waiter.Server.Port);

            var overview = waiter.Phone.WaitFor("[Stůl 1]");
            Assert.Contains("[NEZAŘAZENO]", overview);
            Assert.DoesNotContain("Výpadek spojení", overview);
        }
    }
}
