// Stand-in for the cash-register server (HTTP sessioninit and the POKLADNA WebSocket, Kestrel on
// 127.0.0.1) and for the app update service (manifest and package over HTTPS with a run-time certificate).
using MelriVan.Common;
using MelriVan.Models.Core;
using MelriVan.Models.Network;
using MelriVan.Models.Network.Messages;
using MelriVan.Models.Network.Wrappers;
using MelriVan.Services;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.WebSockets;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using static MelriVan.Models.Network.Contracts.JXGSysConnection;

namespace MelriVan.Server
{
    public sealed class PosServer : IDisposable
    {
        /// <summary>Výchozí port pokladny, jako v profilu klienta</summary>
        public const int DefaultPort = 6100;
        public const string UpdateHost = "svc1.example";

        readonly WebApplication app;
        public Pokladna Pokladna { get; }
        public int Port { get; private set; }
        /// <summary>Port služby aktualizací (HTTPS), 0 když neběží</summary>
        public int UpdatePort { get; private set; }
        /// <summary>Certifikát služby aktualizací pro svc1.example, vytvořený při startu (bez klíče na disku)</summary>
        public X509Certificate2 UpdateCertificate { get; }
        /// <summary>Veřejná část certifikátu (PEM), kterou tento stroj důvěřuje (.ci/run)</summary>
        public static string UpdateCertificateFile => Path.Combine(Path.GetTempPath(), "PosServer", UpdateHost + ".crt");

        PosServer(Pokladna pokladna, int port, int updatePort)
        {
            Pokladna = pokladna;
            var builder = WebApplication.CreateSlimBuilder(new WebApplicationOptions() { ContentRootPath = AppContext.BaseDirectory });
            builder.Logging.SetMinimumLevel(LogLevel.Warning);
            builder.Services.Configure<HostOptions>(o => o.ShutdownTimeout = TimeSpan.FromSeconds(2));
            if (updatePort >= 0)
            {
                // Před startem Kestrelu, který už čte důvěryhodné kořeny tohoto procesu (a drží si je)
                UpdateCertificate = Certifikat();
                Directory.CreateDirectory(Path.GetDirectoryName(UpdateCertificateFile));
                File.WriteAllText(UpdateCertificateFile, UpdateCertificate.ExportCertificatePem());
            }
            builder.WebHost.ConfigureKestrel(k =>
            {
                k.Listen(IPAddress.Loopback, port);
                if (updatePort >= 0)
                    k.Listen(IPAddress.Loopback, updatePort, l => l.UseHttps(UpdateCertificate));
            });
            app = builder.Build();
            app.UseWebSockets();
            app.Use(async (ctx, next) =>
            {
                if (ctx.WebSockets.IsWebSocketRequest && ctx.Request.Path.StartsWithSegments("/pokladna"))
                    await Spojeni(ctx);
                else
                    await next(ctx);
            });
            app.MapPost("/pokladna/pokladna/sessioninit", SessionInit);
            app.MapPost("/pokladna/gate/auth/sessioninit", SessionInit);
            app.MapGet("/update/api/v1/manifestget", Manifest);
            app.MapGet("/update/api/v1/packageget", Balicek);
        }

        /// <summary>
        /// Spustí server na 127.0.0.1:port (0 = volný port) se stavem z datového souboru (výchozí
        /// data.json vedle programu); updatePort ≥ 0 spustí i službu aktualizací (0 = volný port).
        /// </summary>
        public static PosServer Start(int port = DefaultPort, string dataFile = null, int updatePort = -1)
        {
            var stav = Stav.Nacist(dataFile ?? Path.Combine(AppContext.BaseDirectory, "data.json"));
            var server = new PosServer(new Pokladna(stav), port, updatePort);
            server.app.StartAsync().GetAwaiter().GetResult();
            var adresy = server.app.Urls.Select(a => new Uri(a)).ToList();
            server.Port = adresy.First(u => u.Scheme == "http").Port;
            server.UpdatePort = adresy.FirstOrDefault(u => u.Scheme == "https")?.Port ?? 0;
            return server;
        }

        public void Dispose()
        {
            Pokladna.Preruseni();
            app.StopAsync().GetAwaiter().GetResult();
            app.DisposeAsync().AsTask().GetAwaiter().GetResult();
        }

        /// <summary>
        /// dotnet run --project stubs/PosServer [--port N] [--data soubor] [--update-port N]
        /// (nebo POS_PORT, POS_DATA, POS_UPDATE_PORT); služba aktualizací výchozí na 443, -1 ji vypne.
        /// </summary>
        public static void Main(string[] args)
        {
            string Volba(string nazev, string env)
            {
                int i = Array.IndexOf(args, nazev);
                return i >= 0 && i + 1 < args.Length ? args[i + 1] : Environment.GetEnvironmentVariable(env);
            }
            int port = int.Parse(Volba("--port", "POS_PORT") ?? DefaultPort.ToString());
            int updatePort = int.Parse(Volba("--update-port", "POS_UPDATE_PORT") ?? "443");
            PosServer server;
            try
            {
                server = Start(port, Volba("--data", "POS_DATA"), updatePort);
            }
            catch (IOException ex) when (updatePort >= 0)
            {
                Console.WriteLine($"PosServer: služba aktualizací na portu {updatePort} nejde spustit ({ex.Message}), běží jen pokladna.");
                server = Start(port, Volba("--data", "POS_DATA"));
            }
            Console.WriteLine($"PosServer: pokladna na http://127.0.0.1:{server.Port}/pokladna/");
            if (server.UpdatePort > 0)
                Console.WriteLine($"PosServer: aktualizace na https://{UpdateHost}:{server.UpdatePort}/update/api/v1/ (certifikát {UpdateCertificateFile})");
            // Ctrl+C a SIGTERM zastaví hostitele (ConsoleLifetime)
            server.app.Lifetime.ApplicationStopping.WaitHandle.WaitOne();
            server.Dispose();
        }

        #region Pokladna

        async Task SessionInit(HttpContext ctx)
        {
            string body = await new StreamReader(ctx.Request.Body, Encoding.UTF8).ReadToEndAsync();
            var req = JSONHelper.NetDeserialize(body, typeof(JXSessionInitRequest)) as JXSessionInitRequest;
            var resp = req != null ? Pokladna.SessionInit(req)
                : new JXSessionInitResponse() { auth_state = AuthStateEnum.Refused, auth_message = "Neplatný požadavek na přihlášení." };
            ctx.Response.ContentType = "application/json; charset=utf-8";
            await ctx.Response.WriteAsync(JSONHelper.NetSerialize(resp));
        }

        /// <summary>
        /// WebSocket POKLADNA s tokenem idx2 (protocol §1.3): zprávy rámcuje a čte 001 (WSWrapper,
        /// MessageHelper, MessageReceived). Neplatný token zavře spojení kódem 4101, tím se klient odhlásí.
        /// </summary>
        async Task Spojeni(HttpContext ctx)
        {
            if (!ctx.WebSockets.WebSocketRequestedProtocols.Contains("POKLADNA"))
            {
                ctx.Response.StatusCode = StatusCodes.Status400BadRequest;
                return;
            }
            var ws = await ctx.WebSockets.AcceptWebSocketAsync("POKLADNA");
            var r = Pokladna.RelaceNajit(ctx.Request.Query["idx2"]);
            if (r == null)
            {
                using var cts = new CancellationTokenSource(2000);
                try
                {
                    await ws.CloseOutputAsync((WebSocketCloseStatus)4101, "Přihlášení již neplatí, přihlaste se prosím znovu.", cts.Token);
                    await ws.ReceiveAsync(new byte[64], cts.Token);
                }
                catch (Exception) { }
                return;
            }
            var w = new WSWrapper(ws);
            // Klient se po upgradu přepne do ConnectedAuthorized sám, až po Task.Yield na UI vlákně, a teprve
            // pak vytvoří přehled stolů, který pushe přijímá; push, který už čeká v socketu, přečte dřív a ztratí.
            // Plný stav proto jde s krátkým odstupem (protocol §1.4).
            w.ReceivingStarted += async _ =>
            {
                await Task.Delay(200);
                Pokladna.Pripojit(r, w);
            };
            w.DataReceived += (_, rd) =>
            {
                // Keep-alive FF a prázdné rámce klienta se ignorují
                if (rd.ReceivedLen < MelriVan.Helpers.MessageHelper.HeaderSize)
                    return;
                MessageReceived msg;
                try
                {
                    msg = new MessageReceived(rd.Buffer, rd.ReceivedLen, false);
                }
                catch (Exception ex)
                {
                    // Hlavička se přečte vždy; chyba obsahu (např. komprese) se odpoví chybou
                    msg = new MessageReceived(rd.Buffer, rd.ReceivedLen, true) { AppException = new AppException("Neplatný obsah zprávy: " + ex.Message) };
                }
                if (msg.DCType == MessageDCTypeEnum.Request)
                    Pokladna.Zpracovat(r, w, msg);
            };
            var konec = await w.RunAwaitable();
            Pokladna.Odpojit(r, w, konec.CloseStatusInt == (int)WebSocketCloseStatus.NormalClosure);
            await w.Close(true, null);
        }

        #endregion

        #region Aktualizace

        static X509Certificate2 Certifikat()
        {
            using var rsa = RSA.Create(2048);
            var req = new CertificateRequest("CN=" + UpdateHost, rsa, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
            var san = new SubjectAlternativeNameBuilder();
            san.AddDnsName(UpdateHost);
            req.CertificateExtensions.Add(san.Build());
            req.CertificateExtensions.Add(new X509EnhancedKeyUsageExtension(new OidCollection { new Oid("1.3.6.1.5.5.7.3.1") }, false));
            using var cert = req.CreateSelfSigned(DateTimeOffset.Now.AddDays(-1), DateTimeOffset.Now.AddYears(1));
            return X509CertificateLoader.LoadPkcs12(cert.Export(X509ContentType.Pfx), null);
        }

        /// <summary>Balíček aplikace: zip s verzí ze stavu (stand-in APK)</summary>
        byte[] BalicekData()
        {
            var ms = new MemoryStream();
            using (var zip = new ZipArchive(ms, ZipArchiveMode.Create, true))
            using (var sw = new StreamWriter(zip.CreateEntry("version.txt").Open()))
                sw.Write(Pokladna.Stav.Aktualizace.Verze);
            return ms.ToArray();
        }

        async Task Manifest(HttpContext ctx)
        {
            var m = new PackageManifest(Guid.Empty, new Version(Pokladna.Stav.Aktualizace.Verze), 1) { Size = BalicekData().Length };
            m.Files.Add(new PackageManifest.JXPackageFileInfo() { Name = AppConstants.UpdateFileName, FileName = AppConstants.UpdateFileName, FileVersion = m.Version, DateModified = DateTime.Now, Size = m.Size });
            ctx.Response.ContentType = "application/json; charset=utf-8";
            await ctx.Response.WriteAsync(JSONHelper.NetSerialize(m));
        }

        async Task Balicek(HttpContext ctx)
        {
            var data = BalicekData();
            ctx.Response.ContentType = "application/vnd.android.package-archive";
            ctx.Response.ContentLength = data.Length;
            ctx.Response.Headers.ContentDisposition = "attachment; filename=" + AppConstants.UpdateFileName;
            await ctx.Response.Body.WriteAsync(data);
        }

        #endregion
    }
}
