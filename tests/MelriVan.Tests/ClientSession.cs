/*
 * Opens one test client's session against a running PosServer. LogIn posts a PIN sessioninit over
 * HTTP, takes the token and service path from the answer, and opens the POKLADNA WebSocket with
 * them. It then leaves the receive loop running and returns the session, so Send can only be used
 * after LogIn has finished. Dispose closes the connection.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Net.WebSockets;
using System.Threading;
using System.Threading.Tasks;
using MelriVan.Helpers;
using MelriVan.Models.Core;
using MelriVan.Models.Network;
using MelriVan.Models.Network.Messages;
using MelriVan.Models.Network.Wrappers;
using MelriVan.Server;
using MelriVan.Services;
using static MelriVan.Models.Network.Contracts.JXGSysConnection;

namespace MelriVan.Tests
{
    /// <summary>
    /// Another waiter's session on 001's own framing, without the app: sessioninit by PIN as ClientCoreBase sends it,
    /// then the POKLADNA socket with the token (protocol.md §1.2-§1.3), and requests through DCRequestResponse.
    /// </summary>
    sealed class ClientSession : NetworkSessionBase, IDisposable
    {
        // ClientCoreBase's key (ClientCoreBase.cs:91-98)
        static readonly ICryptoKey Key = CryptoKeyTDES.CreateKey(Enumerable.Range(1, 24).Select(i => (byte)i).ToArray(), Enumerable.Range(1, 8).Select(i => (byte)i).ToArray());

        ClientSession() : base(Guid.NewGuid(), false, 65535, new byte[] { 255 }, 5, 600) { }

        public static async Task<ClientSession> LogIn(PosServer server, string pin = "1234")
        {
            // The trailing slash is needed: without it the relative "sessioninit" would replace
            // the last path segment instead of being added to it, so the request would miss the
            // /pokladna/pokladna/sessioninit route that PosServer maps.
            var http = new HttpClient() { BaseAddress = new Uri($"http://127.0.0.1:{server.Port}/pokladna/pokladna/") };
            var req = new JXSessionInitRequest()
            {
                auth_type = (int)LoginTypeEnum.PIN,
                auth_pwd = Convert.ToBase64String(SecurityHelper.GetPwdBytes(Key, "PIN_SALT_PLACEHOLDER", pin)),
                app_ssn_uid = Guid.NewGuid().ToString(),
                device_uid = "tests",
                device_name_machine = "Testy"
            };
            var body = await (await http.PostAsync("sessioninit", new StringContent(JSONHelper.NetSerialize(req)))).Content.ReadAsStringAsync();
            var resp = (JXSessionInitResponse)JSONHelper.NetDeserialize(body, typeof(JXSessionInitResponse));
            var ws = new ClientWebSocket();
            ws.Options.AddSubProtocol("POKLADNA");
            // The token goes in the idx2 query value, which PosServer looks up in its sessions; an
            // unknown token gets the socket closed with status 4101.
            await ws.ConnectAsync(new Uri($"ws://127.0.0.1:{server.Port}/pokladna/{resp.uri_service}/?idx2={resp.auth_token}"), CancellationToken.None);
            var session = new ClientSession();
            // The receive task is discarded rather than awaited, so LogIn returns while the socket
            // keeps being read in the background.
            _ = session.ReceiveAwaitable(new WSWrapper(ws), null, true);
            return session;
        }

        /// <summary>A request with a query string, as ApiService sends most; the answer within 10 s.</summary>
        public Task<MessageReceived> Send(MessageRequestTypeEnum type, string query, Type response = null) =>
            DCRequestResponse(type, MessageRequestOpTypeEnum.Select, MessageContentTypeEnum.QueryString, query, response).WaitAsync(TimeSpan.FromSeconds(10));

        public void Dispose() => CloseConnection(false);
    }
}
