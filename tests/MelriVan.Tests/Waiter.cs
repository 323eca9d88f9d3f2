using System;
using Devices;
using MelriVan.Server;

namespace MelriVan.Tests
{
    /// <summary>PosServer in-process on a free port, and a phone with a profile for it.</summary>
    public sealed class Waiter : IDisposable
    {
        public PosServer Server { get; } = PosServer.Start(0);

        public Phone Phone { get; }

        public Waiter(string device = null)
        {
            Phone = Phone.Start(device ?? StartTests.NewDevice());
            Phone.Answer("ok");
            Phone.Tap("Settings_Black_32");
            Phone.Answer("ok");
            Phone.Tap("Přidat profil");
            Phone.Type(0, "Pokladna");
            Phone.Type(1, "127.0.0.1");
            Phone.Type(2, Server.Port.ToString());
            Phone.Tap("Uložit");
            Phone.Back();
            Phone.Pick(0, "Pokladna");
        }

        /// <summary>Logs in by PIN on the keypad; returns the screen that follows.</summary>
        public string LogInByPin(string pin = "1234")
        {
            Phone.Tap("Pin");
            foreach (var digit in pin)
                Phone.Tap(digit.ToString());
            Phone.Tap("Přihlásit");
            // The sections button names a section once the server's state has arrived.
            return Phone.WaitFor("[NEZAŘAZENO]");
        }

        public void Dispose()
        {
            Phone.Dispose();
            Server.Dispose();
        }

        /// <summary>Opens a row of the overview through "Detail stolu"; returns the table detail's screen.</summary>
        public string OpenTable(string table)
        {
            Phone.Tap(table);
            Phone.Tap("Detail stolu");
            return Phone.WaitFor("Souhrn");
        }
    }
}
