/*
 * Pay keeps the request and binds the terminal service. OnServiceConnected registers a client with
 * the terminal. The registration answer comes back through RegisterListener to Registered on the
 * UI thread. Registered either ends with an error or sends the sale, whose answer comes back
 * through ResultListener to Finish. Finish unbinds and reports the outcome. The request field is
 * the state shared between Pay and the later Registered call, so it holds one payment at a time.
 */
using System;
using System.Runtime.Serialization;
using Android.Content;
using Android.OS;
using CN.Nexgo.Smartconnect;
using CN.Nexgo.Smartconnect.Listener;
using CN.Nexgo.Smartconnect.Model;
using MelriVan.Models.Core;
using MelriVan.Services;
using Xamarin.Forms;

namespace MelriVan.Droid
{
    /// <summary>
    /// Card payments on the terminal: a CardPaymentRequestMessage binds the terminal app's SmartConnect service,
    /// registers a transaction and sends it (amounts in minor units, as the V2 JSON of TransactionRequestV2Entity).
    /// Each step goes back as a CardPaymentProgressMessage on the UI thread, the last one PaymentOk or PaymentError.
    /// </summary>
    public class CardPaymentService : Java.Lang.Object, IServiceConnection
    {
        public const string ServiceAction = "cn.nexgo.smartconnect.ISmartconnectService";
        const string ClientID = "cz.vellanor.melrivan";
        const int TransactionTypeSale = 1;

        readonly Context context;
        /// <summary>
        /// Set by Pay and read later by Registered; a second request before registration completes
        /// replaces the amounts used.
        /// </summary>
        CardPaymentRequestMessage request;

        public CardPaymentService(Context context)
        {
            this.context = context;
            MessagingCenter.Subscribe<CardPaymentRequestMessage>(this, "CardPaymentRequestMessage", Pay);
        }

        void Pay(CardPaymentRequestMessage message)
        {
            request = message;
            Progress(CardPaymentProgressTypeEnum.PaymentStarted, null);
            // BindService returns false when no service matches the action, so the error is
            // reported at once. AutoCreate starts the service if it is not running.
            if (!context.BindService(new Intent(ServiceAction), this, Bind.AutoCreate))
                Progress(CardPaymentProgressTypeEnum.PaymentError, "Platební terminál není k dispozici.");
        }

        public void OnServiceConnected(ComponentName name, IBinder service)
        {
            var terminal = (ISmartconnectService)service;
            // The listener keeps the terminal so that Registered can send the sale over the same
            // connection.
            terminal.TransactionRegisterV2(JSONHelper.NetSerialize(new RegisterRequest { ClientID = ClientID }), new RegisterListener(this, terminal));
        }

        public void OnServiceDisconnected(ComponentName name)
        {
        }

        void Registered(ISmartconnectService terminal, string registerResult)
        {
            // The as cast gives null when the answer cannot be read as a TerminalResult, which the
            // next check treats as an error.
            var registered = JSONHelper.NetDeserialize(registerResult, typeof(TerminalResult)) as TerminalResult;
            if (registered == null || registered.ResultCode != 0)
            {
                // Finish unbinds and reports the terminal's message, or a fallback text when there
                // is no result.
                Finish(registered);
                return;
            }
            // This step carries the terminal's transaction ID as its message.
            Progress(CardPaymentProgressTypeEnum.PaymentRegister, registered.TransactionID);

            // Amounts go in hundredths. For example, Amount 12.345 becomes 1234.5, and
            // Math.Round's default round-half-to-even makes it 1234. TipAmount 10 becomes 1000 and
            // sets TipCollect.
            var transaction = new TransactionRequest
            {
                TransactionID = registered.TransactionID,
                ClientID = ClientID,
                TransactionType = TransactionTypeSale,
                CurrencyCode = "CZK",
                Amount = (long)Math.Round(request.Amount * 100),
                TipAmount = (long)Math.Round(request.TipAmount * 100),
                TipCollect = request.TipAmount > 0,
                PrintByPaymentApp = true
            };
            // Amount 125.5 with tip 10 shows "135.50 Kč"; the decimal separator follows the
            // current culture.
            Progress(CardPaymentProgressTypeEnum.PaymentTransactionRequest, $"{request.Amount + request.TipAmount:0.00} Kč");
            terminal.TransactionRequestV2(JSONHelper.NetSerialize(transaction), new ResultListener(this));
        }

        void Finish(TerminalResult result)
        {
            // Unbinds in both outcomes; Finish is reached only after a successful bind.
            context.UnbindService(this);
            // Only resultCode 0 counts as success.
            if (result != null && result.ResultCode == 0)
                Progress(CardPaymentProgressTypeEnum.PaymentOk, result.Message);
            else
                Progress(CardPaymentProgressTypeEnum.PaymentError, result?.Message ?? "Neplatná odpověď terminálu.");
        }

        // The terminal answers on its binder threads; the receivers touch the UI.
        static void Progress(CardPaymentProgressTypeEnum type, string message)
        {
            Device.BeginInvokeOnMainThread(() =>
                MessagingCenter.Send(new CardPaymentProgressMessage { ProgressType = type, Message = message }, "CardPaymentProgressMessage"));
        }

        /// <summary>
        /// The DataMember names set the camelCase JSON keys of the terminal's V2 requests and
        /// answers.
        /// </summary>
        [DataContract]
        class RegisterRequest
        {
            [DataMember(Name = "clientID")] public string ClientID { get; set; }
        }

        [DataContract]
        class TransactionRequest
        {
            [DataMember(Name = "transactionID")] public string TransactionID { get; set; }
            [DataMember(Name = "clientID")] public string ClientID { get; set; }
            [DataMember(Name = "transactionType")] public int TransactionType { get; set; }
            [DataMember(Name = "currencyCode")] public string CurrencyCode { get; set; }
            [DataMember(Name = "amount")] public long Amount { get; set; }
            [DataMember(Name = "tipAmount")] public long TipAmount { get; set; }
            [DataMember(Name = "tipCollect")] public bool TipCollect { get; set; }
            [DataMember(Name = "printByPaymentApp")] public bool PrintByPaymentApp { get; set; }
        }

        /// <summary>
        /// The same shape reads both the registration answer and the transaction answer.
        /// </summary>
        [DataContract]
        class TerminalResult
        {
            [DataMember(Name = "resultCode")] public int ResultCode { get; set; }
            [DataMember(Name = "message")] public string Message { get; set; }
            [DataMember(Name = "transactionID")] public string TransactionID { get; set; }
        }

        // The listeners cross to the terminal's process, so each is its own binder.
        class RegisterListener : Java.Lang.Object, ITransactionRegisterListener, IBinder
        {
            readonly CardPaymentService owner;
            readonly ISmartconnectService terminal;

            public RegisterListener(CardPaymentService owner, ISmartconnectService terminal)
            {
                this.owner = owner;
                this.terminal = terminal;
            }

            /// <summary>
            /// The listener is itself the binder passed to the terminal.
            /// </summary>
            public IBinder AsBinder() => this;

            /// <summary>
            /// Only the V2 string callback is acted on; this one does nothing.
            /// </summary>
            public void OnRegisterResult(RegisterResultEntity p0)
            {
            }

            /// <summary>
            /// Posting to the UI thread runs Registered on the same thread as Pay and Finish.
            /// </summary>
            public void OnRegisterV2Result(string p0) => Device.BeginInvokeOnMainThread(() => owner.Registered(terminal, p0));
        }

        class ResultListener : Java.Lang.Object, ITransactionResultListener, IBinder
        {
            readonly CardPaymentService owner;

            public ResultListener(CardPaymentService owner) => this.owner = owner;

            public IBinder AsBinder() => this;

            public void OnTransactionResult(TransactionResultEntity p0)
            {
            }

            /// <summary>
            /// An unreadable answer gives null, which Finish reports with its fallback text.
            /// </summary>
            public void OnTransactionV2Result(string p0) => Device.BeginInvokeOnMainThread(() => owner.Finish(JSONHelper.NetDeserialize(p0, typeof(TerminalResult)) as TerminalResult));
        }
    }
}
