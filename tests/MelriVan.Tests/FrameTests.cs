/*
 * Drives the client's request/response path over a real loopback WebSocket, with the test acting
 * as the server end. Connect pairs a server-side WebSocket with a Session whose receive loop runs
 * over a WSWrapper on the client side. Each socket test starts DCRequestResponse, reads the
 * request with ReceiveFrame, checks the 60-byte header and the payload, and may answer through
 * Reply, which echoes the bytes the client matches a response by. The response task then completes
 * with a state and, depending on the reply, a deserialized object or an AppException. The last
 * test checks ExtArray's index/ident pairing directly, without a socket.
 */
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
using System.Web;
using MelriVan.Models.Api;
using MelriVan.Models.Arrays;
using MelriVan.Models.Core;
using MelriVan.Models.Network;
using MelriVan.Models.Network.Contracts;
using MelriVan.Models.Network.Messages;
using MelriVan.Models.Network.Wrappers;
using MelriVan.Services;
using MelriVan.Services.Interface;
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
            /// <summary>
            /// The last argument, 600, is the size threshold the first test's payload must pass to
            /// go out compressed; the other arguments are left as given.
            /// </summary>
            public Session() : base(Guid.NewGuid(), false, 65535, new byte[] { 255 }, 5, 600) { }
        }

        /// <summary>
        /// Port 0 lets the OS pick a free port, and the listener is stopped after its one accept.
        /// The server side is created with isServer true and the client side with false, both with
        /// the "POKLADNA" subprotocol. An infinite keep-alive interval means no ping frames are
        /// sent between the frames the tests read.
        /// </summary>
        static async Task<(Session client, WebSocket server)> Connect()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var tcp = new TcpClient();
            // The connect can run before the accept because the listener queues the pending
            // connection until AcceptTcpClientAsync takes it.
            await tcp.ConnectAsync(IPAddress.Loopback, ((IPEndPoint)listener.LocalEndpoint).Port);
            var server = WebSocket.CreateFromStream((await listener.AcceptTcpClientAsync()).GetStream(), true, "POKLADNA", Timeout.InfiniteTimeSpan);
            listener.Stop();
            var client = new Session();
            // The receive loop is left running unawaited. A reply the server sends reaches the
            // task that DCRequestResponse returned through this loop, so it is started before any
            // request is made.
            _ = client.ReceiveAwaitable(new WSWrapper(WebSocket.CreateFromStream(tcp.GetStream(), false, "POKLADNA", Timeout.InfiniteTimeSpan)), null, true);
            return (client, server);
        }

        /// <summary>
        /// A message can arrive in several reads of up to 4096 bytes, so the loop appends each read
        /// until EndOfMessage. The message type is not checked: a close frame gives an empty array.
        /// </summary>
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
            // The frame is the fixed 60-byte header followed by the payload, sent uncompressed
            // because byte 7 (the options byte) is left 0. For a 10-byte JSON the frame is 70
            // bytes and bytes 3 to 6 read 0A 00 00 00.
            var payload = Encoding.UTF8.GetBytes(json);
            var f = new byte[60 + payload.Length];
            // Byte 0 is 1, as in the request frames the tests assert.
            f[0] = 1; f[1] = (byte)MessageDCTypeEnum.Response; f[2] = (byte)contentType;
            BinaryPrimitives.WriteUInt32LittleEndian(f.AsSpan(3), (uint)payload.Length);
            // Bytes 8 to 10 carry the request type (a little-endian ushort) and the op byte. Bytes
            // 44 to 59 hold the request's Guid, which is what the client matches the response by.
            // All other header bytes stay zero.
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
            // The returned task completes only after a reply is routed back, so it is started
            // before the server side reads the frame.
            var response = client.DCRequestResponse(MessageRequestTypeEnum.App_Pokladna_StulPresaditRozdelitDokoncit,
                MessageRequestOpTypeEnum.Select, MessageContentTypeEnum.Json, request, typeof(ResultStolyExtList));

            byte[] f = await ReceiveFrame(server);
            Assert.Equal(new byte[] { 0x01, (byte)MessageDCTypeEnum.Request, (byte)MessageContentTypeEnum.Json }, f[..3]);
            // The length field counts only the bytes after the 60-byte header, so here it is the
            // deflated length, not the JSON length.
            Assert.Equal((uint)(f.Length - 60), BinaryPrimitives.ReadUInt32LittleEndian(f.AsSpan(3)));
            Assert.Equal((byte)MessageOptionsEnum.Compressed, f[7]);
            // The request type is read as a little-endian ushort at offset 8. The op byte is at
            // 10, and byte 11 must be 0.
            Assert.Equal((ushort)MessageRequestTypeEnum.App_Pokladna_StulPresaditRozdelitDokoncit, BinaryPrimitives.ReadUInt16LittleEndian(f.AsSpan(8)));
            Assert.Equal(new byte[] { (byte)MessageRequestOpTypeEnum.Select, 0 }, f[10..12]);
            // raw deflate (DECISIONS.md), readable without 001's CompressHelper
            using (var inflated = new StreamReader(new DeflateStream(new MemoryStream(f, 60, f.Length - 60), CompressionMode.Decompress)))
                Assert.Equal(JSONHelper.NetSerialize(request), inflated.ReadToEnd());

            // The frame is parsed as the receiving side would parse it, to check that the header's
            // id and the compressed payload round-trip.
            var received = new MessageReceived(f, f.Length, false);
            Assert.Equal(new Guid(f.AsSpan(44, 16)), received.UIdRequest);
            // The payload is read back as JXPresaditRozdelitPlatbaRequest rather than the sent
            // type, so the JSON field names must match across both contracts.
            var sent = (JXPresaditRozdelitPlatbaRequest)received.DeserializeToJSONObject(typeof(JXPresaditRozdelitPlatbaRequest), out var aEx);
            Assert.Null(aEx);
            // Item 19 was built with idkod 100 + 19 = 119.
            Assert.Equal(("Stůl 15", 15, 20, 119, 1.5m), (sent.KodStolu, sent.IdNaStul, sent.Polozky.Count, sent.Polozky[19].idkod, sent.Polozky[19].mnozstvi));

            // The reply's "d" field becomes Castka in ResultStolyExtList, as the assertion below
            // on 120.00 shows.
            await Reply(server, f, MessageContentTypeEnum.Json, "{\"s\":[{\"a\":15,\"b\":\"Stůl 15\",\"d\":120.00,\"e\":1,\"g\":\"2024-05-01 18:30:00.000\"}],\"l\":[]}");
            // The ten-second limit makes a reply that is never matched fail the test instead of
            // hanging it.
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

            // An Exception-typed reply carries the JSON of the first argument. Its "items"
            // messages are joined into the alert text, and an empty list gives the fixed fallback
            // text.
            await Reply(server, await ReceiveFrame(server), MessageContentTypeEnum.Exception, jxAppException);
            var msg = await response.WaitAsync(TimeSpan.FromSeconds(10));
            Assert.Equal(ResponseStateEnum.ServerLogicError, msg.State);
            // GetAllMessages joins the messages with Environment.NewLine, so the expected "\n" is
            // converted before comparing.
            Assert.Equal(shown.Replace("\n", Environment.NewLine), msg.AppException.GetAllMessages());
        }

        [Fact]
        public async Task Error_reply_that_does_not_parse_completes_the_request_with_an_error()
        {
            var (client, server) = await Connect();
            var response = client.DCRequestResponse(MessageRequestTypeEnum.App_Pokladna_StulObjednavkaZahajit, MessageRequestOpTypeEnum.Select,
                MessageContentTypeEnum.QueryString, "idstul=12&optype=1&kodybatchid=-1&menuid=0&menubatchid=-1", typeof(ResultStolyExtList));

            // The payload is plain text, not JSON, so the client cannot build an exception list.
            // The task still completes, with state Ex and an AppException set.
            await Reply(server, await ReceiveFrame(server), MessageContentTypeEnum.Exception, "Stůl je zamčen jiným zařízením");
            var msg = await response.WaitAsync(TimeSpan.FromSeconds(10));
            Assert.Equal(ResponseStateEnum.Ex, msg.State);
            Assert.NotNull(msg.AppException);
        }

        /// <summary>
        /// The field names match the query-string keys, which is how ObjectFromQS fills this object
        /// in the test below.
        /// </summary>
        class PoznamkaQS { public int idstul; public string pozn; }

        [Fact]
        public async Task Long_query_string_and_text_go_out_whole_and_the_query_string_fills_an_object()
        {
            var (client, server) = await Connect();
            // ApiService.ZmenitPoznamku: the URL-encoded note is about 2.5 KB
            var note = string.Concat(Enumerable.Repeat("Rezervace pro Dvořákovy, připravit dort a svíčky. ", 30));
            var qs = "idstul=12&pozn=" + HttpUtility.UrlEncode(note);
            var response = client.DCRequestResponse(MessageRequestTypeEnum.App_Pokladna_StulDetailPoznamkaZmenit, MessageRequestOpTypeEnum.Select,
                MessageContentTypeEnum.QueryString, qs, typeof(StulAktualni));
            // A null Exception means the request did not fail while it was being sent.
            Assert.Null(response.Exception);
            var f = await ReceiveFrame(server);
            var received = new MessageReceived(f, f.Length, false);
            // Text gives back the query string exactly as sent, and QS gives the parsed form that
            // ObjectFromQS reads. UrlEncode is undone there, so pozn equals the original note.
            Assert.Equal((MessageContentTypeEnum.QueryString, qs), (received.ContentType, received.Text));
            var poznamka = new PoznamkaQS();
            QueryStringHelper.ObjectFromQS(poznamka, received.QS);
            Assert.Equal((12, note), (poznamka.idstul, poznamka.pozn));

            var text = string.Concat(Enumerable.Repeat("Žluťoučký kůň úpěl ďábelské ódy. ", 80));
            // A Text request is sent with no response type.
            response = client.DCRequestResponse(MessageRequestTypeEnum.App_Pokladna_StulDetailPoznamkaZmenit, MessageRequestOpTypeEnum.Select,
                MessageContentTypeEnum.Text, text, null);
            Assert.Null(response.Exception);
            f = await ReceiveFrame(server);
            received = new MessageReceived(f, f.Length, false);
            Assert.Equal((MessageContentTypeEnum.Text, text), (received.ContentType, received.Text));
        }

        /// <summary>
        /// A minimal item that keeps the index and ident ExtArray assigns, so the test can hand
        /// them back to Remove.
        /// </summary>
        class Polozka : IExtArrayItem<string>
        {
            public int Index { get; private set; }
            public int Ident { get; private set; }
            public void SetExtArrayIndex(int index, int ident) { Index = index; Ident = ident; }
            public bool RemoveByItemValidate(IExtArrayItem<string> removingItem) => removingItem == this;
        }

        [Fact]
        public void ExtArray_remove_with_a_stale_ident_removes_nothing_and_a_closed_array_uses_no_slot()
        {
            // The array is created with a capacity of 4.
            var pole = new ExtArray<string>(4);
            var a = new Polozka();
            var b = new Polozka();
            pole.Add(a);
            // The ident is saved before removal, because a removed item's own ident cannot be
            // relied on afterwards.
            int staleIdent = a.Ident;
            Assert.Same(a, pole.Remove(a.Index, a.Ident));
            pole.Add(b); // the same slot, a new ident
            // The index matches b's slot but the ident is a's old one, so Remove returns null and
            // b stays in place.
            Assert.Null(pole.Remove(b.Index, staleIdent));
            Assert.Equal(1, pole.Count);
            Assert.Same(b, pole[b.Index]);

            pole.Close();
            // After Close, MaxUsedIndex is -1 even though b had been added.
            Assert.Equal(-1, pole.MaxUsedIndex);
        }
    }
}
