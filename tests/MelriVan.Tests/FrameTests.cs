using System;
using System.Buffers.Binary;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using MelriVan.Models.Api;
using MelriVan.Models.Core;
using MelriVan.Models.Network;
using MelriVan.Models.Network.Contracts;
using MelriVan.Models.Network.Messages;
using MelriVan.Models.Network.Wrappers;
using MelriVan.Services;
using Xunit;
using static MelriVan.Models.Network.Contracts.JXGPokladna;

namespace MelriVan.Tests
{
    /// <summary>
    /// The client's request/response path (NetworkSessionBase.DCRequestResponse over a WSWrapper), as ApiService
    /// uses it, against the far end of a loopback WebSocket that the test reads and answers frame by frame.
    /// </summary>
    public class FrameTests
    {
        /// <summary>The NetworkSessionBase that WSClient is, with ClientCoreBase's settings, minus the connecting.</summary>
        class Session : NetworkSessionBase
        {
            public Session() : base(Guid.NewGuid(), false, 65535, new byte[] { 255 }, 5, 600) { }
        }

        static async Task<(Session client, WebSocket server)> Connect()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var tcp = new TcpClient();
            await tcp.ConnectAsync(IPAddress.Loopback, ((IPEndPoint)listener.LocalEndpoint).Port);
            var server = WebSocket.CreateFromStream((await listener.AcceptTcpClientAsync()).GetStream(), true, "POKLADNA", Timeout.InfiniteTimeSpan);
            listener.Stop();
            var client = new Session();
            _ = client.ReceiveAwaitable(new WSWrapper(WebSocket.CreateFromStream(tcp.GetStream(), false, "POKLADNA", Timeout.InfiniteTimeSpan)), null, true);
            return (client, server);
        }

        static async Task<byte[]> ReceiveFrame(WebSocket ws)
        {
            var ms = new MemoryStream();
            var buf = new byte[4096];
            WebSocketReceiveResult r;
            do { r = await ws.ReceiveAsync(buf, CancellationToken.None); ms.Write(buf, 0, r.Count); } while (!r.EndOfMessage);
            return ms.ToArray();
        }

        /// <summary>A response frame as protocol.md §2.2 gives it: type and op byte echoed, the request's 16 id bytes copied.</summary>
        static Task Reply(WebSocket ws, byte[] request, MessageContentTypeEnum contentType, string json)
        {
            var payload = Encoding.UTF8.GetBytes(json);
            var f = new byte[60 + payload.Length];
            f[0] = 1; f[1] = (byte)MessageDCTypeEnum.Response; f[2] = (byte)contentType;
            BinaryPrimitives.WriteUInt32LittleEndian(f.AsSpan(3), (uint)payload.Length);
            Array.Copy(request, 8, f, 8, 3);
            Array.Copy(request, 44, f, 44, 16);
            payload.CopyTo(f, 60);
            return ws.SendAsync(f, WebSocketMessageType.Binary, true, CancellationToken.None);
        }

        [Fact]
        public async Task Request_frame_has_the_header_and_a_deflated_payload_and_its_response_finds_it()
        {
            var (client, server) = await Connect();
            // TablesOverview.ProcessPresaditZ -> ApiService.PresaditRozdelit: enough lines to pass CompressFrom (600)
            var request = new PresaditRozdelitRequest
            {
                IdZeStolu = 12, IdNaStul = 15, KodStolu = "Stůl 15", OpType = StulAktualniOpTypeEnum.PresaditZ,
                Polozky = Enumerable.Range(0, 20).Select(i => new JXIdPolozkaRequest { idkod = 100 + i, idpolozka = i, mnozstvi = 1.5m }).ToList()
            };
            var response = client.DCRequestResponse(MessageRequestTypeEnum.App_Pokladna_StulPresaditRozdelitDokoncit,
                MessageRequestOpTypeEnum.Select, MessageContentTypeEnum.Json, request, typeof(ResultStolyExtList));

            byte[] f = await ReceiveFrame(server);
            Assert.Equal(new byte[] { 0x01, (byte)MessageDCTypeEnum.Request, (byte)MessageContentTypeEnum.Json }, f[..3]);
            Assert.Equal((uint)(f.Length - 60), BinaryPrimitives.ReadUInt32LittleEndian(f.AsSpan(3)));
            Assert.Equal((byte)MessageOptionsEnum.Compressed, f[7]);
            Assert.Equal((ushort)MessageRequestTypeEnum.App_Pokladna_StulPresaditRozdelitDokoncit, BinaryPrimitives.ReadUInt16LittleEndian(f.AsSpan(8)));
            Assert.Equal(new byte[] { (byte)MessageRequestOpTypeEnum.Select, 0 }, f[10..12]);
            // raw deflate (DECISIONS.md), readable without 001's CompressHelper
            using (var inflated = new StreamReader(new DeflateStream(new MemoryStream(f, 60, f.Length - 60), CompressionMode.Decompress)))
                Assert.Equal(JSONHelper.NetSerialize(request), inflated.ReadToEnd());

            var received = new MessageReceived(f, f.Length, false);
            Assert.Equal(new Guid(f.AsSpan(44, 16)), received.UIdRequest);
            var sent = (JXPresaditRozdelitPlatbaRequest)received.DeserializeToJSONObject(typeof(JXPresaditRozdelitPlatbaRequest), out var aEx);
            Assert.Null(aEx);
            Assert.Equal(("Stůl 15", 15, 20, 119, 1.5m), (sent.KodStolu, sent.IdNaStul, sent.Polozky.Count, sent.Polozky[19].idkod, sent.Polozky[19].mnozstvi));

            await Reply(server, f, MessageContentTypeEnum.Json, "{\"s\":[{\"a\":15,\"b\":\"Stůl 15\",\"d\":120.00,\"e\":1,\"g\":\"2024-05-01 18:30:00.000\"}],\"l\":[]}");
            var msg = await response.WaitAsync(TimeSpan.FromSeconds(10));
            Assert.Equal(ResponseStateEnum.OK, msg.State);
            Assert.Equal(120.00m, ((ResultStolyExtList)msg.JSONObject).Stoly.Single().Castka);
        }

        [Theory]
        [InlineData("{\"items\":[{\"Message\":\"Stůl je zamčen jiným zařízením\",\"IdEvent\":0,\"Type\":2,\"Severity\":16,\"SeverityState\":0,\"IsApp\":true},"
            + "{\"Message\":\"Zámek drží Pokladna 1\",\"IsApp\":false}]}", "Stůl je zamčen jiným zařízením\nZámek drží Pokladna 1")]
        [InlineData("{\"items\":[]}", "INTERNAL ERROR HANDLER: Error was not posted")]
        public async Task Error_reply_becomes_the_text_of_the_alert(string jxAppException, string shown)
        {
            var (client, server) = await Connect();
            // ApiService.OtevritStul
            var response = client.DCRequestResponse(MessageRequestTypeEnum.App_Pokladna_StulObjednavkaZahajit, MessageRequestOpTypeEnum.Select,
                MessageContentTypeEnum.QueryString, "idstul=12&optype=1&kodybatchid=-1&menuid=0&menubatchid=-1", typeof(ResultStolyExtList));

            await Reply(server, await ReceiveFrame(server), MessageContentTypeEnum.Exception, jxAppException);
            var msg = await response.WaitAsync(TimeSpan.FromSeconds(10));
            Assert.Equal(ResponseStateEnum.ServerLogicError, msg.State);
            Assert.Equal(shown.Replace("\n", Environment.NewLine), msg.AppException.GetAllMessages());
        }
    }
}
