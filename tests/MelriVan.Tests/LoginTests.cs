/*
 * Login tests run mostly through Waiter, which pairs an app on a simulated phone with a PosServer.
 * The tests tap controls, type into numbered entries and assert on the screen text or dialogs the
 * phone reports. They cover PIN and user-name login, a wrong PIN, an unreachable server and a
 * server whose WebSocket upgrade is refused. Two tests use the lower layers directly: a
 * ClientSession disposed while a request is pending, and the contract encoded into the connect
 * URI's idx parameter.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using Devices;
using MelriVan.Models.Network;
using MelriVan.Models.Network.Contracts;
using MelriVan.Server;
using MelriVan.Services;
using Xunit;

namespace MelriVan.Tests
{
    /// <summary>Logging in (J1, J2, J3, J5) against PosServer.</summary>
    public class LoginTests
    {
        [Fact]
        public void Pin_login_shows_the_open_tables()
        {
            using var waiter = new Waiter();

            var overview = waiter.LogInByPin();

            Assert.Contains("[Stůl 1]", overview);
        }

        [Fact]
        public void User_name_login_shows_the_open_tables_and_the_next_start_offers_that_profile_and_user()
        {
            // The same device is used for both app starts, so what the first login saves is what
            // the second start shows.
            var device = StartTests.NewDevice();
            using (var waiter = new Waiter(device))
            {
                waiter.Phone.Type(0, "petr");
                waiter.Phone.Type(1, "lipa2024");
                waiter.Phone.Tap("Přihlásit");

                Assert.Contains("[Zahrádka 1 | Rezervace Novák]", waiter.Phone.WaitFor("[TablesOverview]"));
            }

            // The second start shows entry 0 prefilled with the user name and the profile picker
            // set to Pokladna.
            using var phone = Phone.Start(device);
            var login = phone.Screen();
            Assert.Contains("entry 0: petr", login);
            Assert.Contains("picker 0: Vyberte profil: Pokladna ", login);
        }

        [Fact]
        public void Wrong_pin_shows_the_servers_message_and_stays_on_the_login_page()
        {
            using var waiter = new Waiter();
            waiter.Phone.Tap("Pin");
            waiter.Phone.Tap("9", 4);
            waiter.Phone.Tap("Přihlásit");

            Assert.Contains("Neplatný PIN.", waiter.Phone.WaitFor("-- dialog --"));
            waiter.Phone.Answer("ok");
            Assert.Contains("[LoginByPinTabPage]", waiter.Phone.Screen());
        }

        [Fact]
        public void Ukoncit_on_the_busy_overlay_ends_a_login_that_cannot_reach_the_server()
        {
            using var waiter = new Waiter();
            // The server is disposed before the login, so the connection fails and the busy
            // overlay with the outage text appears.
            waiter.Server.Dispose();
            waiter.Phone.Tap("Pin");
            waiter.Phone.Tap("1");
            waiter.Phone.Tap("Přihlásit");
            waiter.Phone.WaitFor("Výpadek spojení. Pokoušíme se připojit...");

            waiter.Phone.Tap("Ukončit");
            // The app gets a second to end the login before the screen is read. The next assertion
            // then checks that the "(busy)" mark is gone.
            Thread.Sleep(1000);

            var login = waiter.Phone.Screen();
            Assert.Contains("[LoginByPinTabPage]", login);
            Assert.DoesNotContain("(busy)", login);
        }

        [Fact]
        public void Login_whose_socket_is_refused_shows_the_outage_and_the_app_keeps_running()
        {
            using var waiter = new Waiter();
            // A front for PosServer that passes sessioninit through and refuses the socket's upgrade.
            var free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            var port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            using var http = new HttpClient();
            var front = new HttpListener();
            front.Prefixes.Add($"http://127.0.0.1:{port}/");
            front.Start();
            _ = Task.Run(async () =>
            {
                while (true)
                {
                    var ctx = await front.GetContextAsync();
                    // POST requests, such as the session init, are forwarded with the same RawUrl
                    // to the real server's port and its reply body is copied back. Every other
                    // request, including the GET that asks for the WebSocket upgrade, gets 404.
                    if (ctx.Request.HttpMethod == "POST")
                    {
                        var body = new StringContent(new StreamReader(ctx.Request.InputStream).ReadToEnd());
                        var resp = await http.PostAsync($"http://127.0.0.1:{waiter.Server.Port}{ctx.Request.RawUrl}", body);
                        await ctx.Response.OutputStream.WriteAsync(await resp.Content.ReadAsByteArrayAsync());
                    }
                    else
                        ctx.Response.StatusCode = 404;
                    ctx.Response.Close();
                }
            });
            waiter.Phone.Tap("Settings_Black_32");
            waiter.Phone.Tap("Pokladna");
            // Entry 2 of the Pokladna profile settings is the port, so the app now connects
            // through the front.
            waiter.Phone.Type(2, port.ToString());
            waiter.Phone.Tap("Uložit");
            waiter.Phone.Back();
            waiter.Phone.Pick(0, "Pokladna");

            waiter.Phone.Tap("Pin");
            foreach (var digit in "1234")
                waiter.Phone.Tap(digit.ToString());
            waiter.Phone.Tap("Přihlásit");

            // The test passes once the outage text is shown, meaning the refused upgrade did not
            // end the app.
            waiter.Phone.WaitFor("Výpadek spojení. Pokoušíme se připojit...");
            front.Stop();
        }

        [Fact]
        public async Task Closing_the_connection_ends_a_request_still_awaiting_its_answer_with_an_error()
        {
            using var server = PosServer.Start(0);
            var session = await ClientSession.LogIn(server);

            // The request is sent and left pending. Disposing the session before any answer must
            // still complete its task, with an AppException.
            var pending = session.Send(MessageRequestTypeEnum.App_Pokladna_StulDetailNahledUctenky, "idstul=1");
            session.Dispose();

            Assert.NotNull((await pending).AppException);
        }

        [Fact]
        public void Idx_address_carries_the_contract_unchanged()
        {
            // The value holds characters that are special in URLs.
            var contract = new DataB64_DC() { DataB64 = "ab>c?" };

            var uri = WSClient.WSConnectPrepareIdxURI("ws://127.0.0.1:6100/pokladna/", contract);

            // The contract is serialized to JSON and then base64-encoded into idx. Base64 output
            // can contain '+', '/' and '=', which must be escaped in the query for
            // ParseQueryString to return them; an unescaped '+' would come back as a space.
            var idx = HttpUtility.ParseQueryString(uri.Query)["idx"];
            var received = (DataB64_DC)JSONHelper.NetDeserialize(Convert.FromBase64String(idx), typeof(DataB64_DC));
            Assert.Equal("ab>c?", received.DataB64);
        }
    }
}
