/*
 * Tests the app update reached from the login page's settings, against one PosServer shared by the
 * whole class. Each phone test starts a fresh device, answers "ok" before and after tapping the
 * settings icon, then taps the check-for-updates button. Tests that change the server's advertised
 * version or the static AppInfo.VersionString restore it in a finally block, so later tests still
 * see the shared values.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Threading;
using Devices;
using MelriVan.Pages.AppSettings;
using MelriVan.Server;
using Xamarin.Essentials;
using Xunit;

namespace MelriVan.Tests
{
    /// <summary>
    /// PosServer with its update service on svc1.example:443, which this machine resolves to itself and whose
    /// certificate it trusts (.ci/run). One server for the class: a process keeps the trusted certificates it has read.
    /// </summary>
    public sealed class UpdateServer : IDisposable
    {
        /// <summary>
        /// Port 0 lets the main service take a free port, while the update service stays on 443,
        /// the port of the trusted update host.
        /// </summary>
        public PosServer Server { get; } = PosServer.Start(0, updatePort: 443);

        public void Dispose() => Server.Dispose();
    }

    /// <summary>The app update (J7) from the login page's settings.</summary>
    public class UpdateTests : IClassFixture<UpdateServer>
    {
        readonly PosServer server;

        public UpdateTests(UpdateServer update) => server = update.Server;

        static Phone OpenAppSettings()
        {
            var phone = Phone.Start(StartTests.NewDevice());
            phone.Answer("ok");
            phone.Tap("Settings_Black_32");
            phone.Answer("ok");
            return phone;
        }

        [Fact]
        public void Newer_version_on_the_server_is_downloaded_and_handed_to_the_installer()
        {
            using var phone = OpenAppSettings();

            phone.Tap("Vyhledat aktualizace");
            phone.WaitFor("Na serveru je dostupná aktualizace");
            phone.Tap("Aktualizovat na verzi 2.0.0");

            var installed = Path.Combine(phone.Folder, "installed", "cz.vellanor.melrivan.apk");
            // Polls up to 100 times at 100 ms, about ten seconds; if the package never appears,
            // ZipFile.OpenRead throws and the test fails.
            for (int i = 0; i < 100 && !File.Exists(installed); i++)
                Thread.Sleep(100);
            // The handed-over package is read as a zip, and its version.txt must hold exactly the
            // version the button offered.
            using (var package = ZipFile.OpenRead(installed))
            using (var version = new StreamReader(package.GetEntry("version.txt").Open()))
                Assert.Equal("2.0.0", version.ReadToEnd());
            // Waits until the phone is idle, so the download text is checked only after the screen
            // has settled.
            phone.WaitIdle();
            Assert.DoesNotContain("Probíhá stahování", phone.Screen());
        }

        [Fact]
        public void Same_version_on_the_server_is_up_to_date()
        {
            var verze = server.Pokladna.Stav.Aktualizace.Verze;
            // Setting 1.0.0 makes the server's version equal the installed one, which this test
            // expects to be reported as current.
            server.Pokladna.Stav.Aktualizace.Verze = "1.0.0";
            try
            {
                using var phone = OpenAppSettings();

                phone.Tap("Vyhledat aktualizace");

                var screen = phone.WaitFor("Vaše verze je aktuální");
                Assert.DoesNotContain("Na serveru je dostupná aktualizace", screen);
                Assert.DoesNotContain("Aktualizovat na verzi", screen);
            }
            finally
            {
                server.Pokladna.Stav.Aktualizace.Verze = verze;
            }
        }

        [Fact]
        public void Installed_version_of_two_three_or_four_parts_is_shown_in_four()
        {
            var verze = AppInfo.VersionString;
            try
            {
                foreach (var (installed, shown) in new[] { ("1.2", "1.2.0.0"), ("1.2.3", "1.2.3.0"), ("1.2.3.4", "1.2.3.4") })
                {
                    AppInfo.VersionString = installed;
                    Assert.Equal(shown, new AppSettingsViewModel().AppVersion);
                }
            }
            finally
            {
                AppInfo.VersionString = verze;
            }
        }
    }
}
