// Stand-in for the card terminal's payment app, which exports the SmartConnect service (003's ISmartconnectService)
// on the phone: it registers transactions and answers each one from its request, on its own binder threads.
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Android.OS;
using CN.Nexgo.Smartconnect;
using CN.Nexgo.Smartconnect.Listener;
using CN.Nexgo.Smartconnect.Model;

namespace Devices
{
    public sealed class Terminal : Java.Lang.Object, ISmartconnectService, IBinder
    {
        public const string Action = "cn.nexgo.smartconnect.ISmartconnectService";

        // The test amounts (whole crowns, tip aside) and what the terminal answers to them; any other amount is approved.
        static readonly Dictionary<long, (int Code, string Message)> testAmounts = new Dictionary<long, (int, string)>
        {
            [1111_00] = (0, "Transakce schválena"),
            [1122_00] = (5, "Karta zamítnuta"),
            [1123_00] = (91, "Vypršel časový limit spojení s bankou"),
            [1124_00] = (96, "Chyba terminálu"),
        };

        readonly HashSet<string> registered = new HashSet<string>();
        int lastTransaction;

        /// <summary>
        /// Callers get this object itself and call it directly in-process; on Android the service
        /// runs in the terminal app's process and a client reaches it through a Binder proxy.
        /// </summary>
        public IBinder AsBinder() => this;

        public void TransactionRegisterV2(string p0, ITransactionRegisterListener p1)
        {
            var client = (string)JsonNode.Parse(p0)?["clientID"];
            string id = null;
            if (!string.IsNullOrEmpty(client))
                lock (registered)
                    registered.Add(id = $"{client}-{++lastTransaction:D6}");
            var result = id == null ? Result(1, "Neznámý klient", null) : Result(0, "Transakce zaregistrována", id);
            Task.Run(() => p1.OnRegisterV2Result(result));
        }

        public void TransactionRequestV2(string p0, ITransactionResultListener p1)
        {
            var request = JsonNode.Parse(p0);
            var id = (string)request["transactionID"];
            long amount = (long)request["amount"], tip = (long)request["tipAmount"];
            bool known;
            lock (registered)
                known = registered.Remove(id);
            var (code, message) = !known ? (2, "Transakce není zaregistrována")
                : amount <= 0 || tip < 0 || (string)request["currencyCode"] != "CZK" ? (3, "Neplatná částka")
                : testAmounts.TryGetValue(amount, out var test) ? test
                : (0, "Transakce schválena");
            var result = Result(code, code == 0 ? $"{message}, {(amount + tip) / 100m:0.00} Kč" : message, id);
            Task.Run(() => p1.OnTransactionV2Result(result));
        }

        static string Result(int code, string message, string id) =>
            new JsonObject { ["resultCode"] = code, ["message"] = message, ["transactionID"] = id }.ToJsonString();

        public void TransactionInquire(string p0, IInquireResultListener p1) => throw NotCalled();

        public void Setup(int p0, SetupParamsEntity p1, ISetupResultListener p2) => throw NotCalled();

        public void StateRequest(string p0, IStateResultListener p1) => throw NotCalled();

        public void TransactionRegister(ITransactionRegisterListener p0) => throw NotCalled();

        public void TransactionRequest(TransactionRequestEntity p0, ITransactionResultListener p1) => throw NotCalled();

        static NotSupportedException NotCalled() => new NotSupportedException("The terminal stand-in serves the V2 calls only.");
    }
}
