/*
 * Sends card payment requests and turns the payment's progress reports into a readable log.
 * DoPayment publishes a CardPaymentRequestMessage through MessagingCenter and sets
 * PaymentProcessing. Whatever handles that request is expected to answer with
 * CardPaymentProgressMessage broadcasts, which the constructor's subscription routes to
 * paymentProgress. Each handled progress type adds one timestamped line to
 * PaymentProgressMessages. The success and error types also show a toast or an alert and end the
 * processing state.
 */
using MelriVan.Models.Core;
using MelriVan.Services.Interface;
using System;
using System.Collections.ObjectModel;
using Xamarin.Forms;

namespace MelriVan.Pages.Payment
{
    public class TestPaymentViewModel : BaseViewModel
    {
        /// <summary>
        /// Resolved once when the view model is created, and used only for the final success and
        /// error outcomes.
        /// </summary>
        readonly IToast _toastService = DependencyService.Resolve<IToast>();

        public double CustomAmount { get; set; }
        public double TipAmount { get; set; }
        /// <summary>
        /// Lines are only ever added here, so the log from one payment stays in place when the next
        /// payment starts.
        /// </summary>
        public ObservableCollection<string> PaymentProgressMessages { get; set; }

        /// <summary>
        /// Set to true by DoPayment and back to false only by a PaymentOk or PaymentError message.
        /// </summary>
        public bool PaymentProcessing { get; set; }
        public TestPaymentViewModel()
        {
            Title = "Test payment";

            // The message name must match the one the sender uses, or progress reports never reach
            // this handler.
            MessagingCenter.Subscribe<Models.Core.CardPaymentProgressMessage>(this, "CardPaymentProgressMessage", paymentProgress);

            PaymentProgressMessages = new ObservableCollection<string>();
        }

        /// <summary>
        /// The amount comes from the caller, but the tip is whatever TipAmount holds at call time.
        /// For example, DoPayment(250) with TipAmount 20 sends Amount 250 and TipAmount 20.
        /// </summary>
        public void DoPayment(double amount)
        {
            this.PaymentProcessing = true;
            MessagingCenter.Send<CardPaymentRequestMessage>(new CardPaymentRequestMessage { Amount = amount, TipAmount = this.TipAmount }, "CardPaymentRequestMessage");
        }

        private void paymentProgress(CardPaymentProgressMessage progressMessage)
        {
            // "HH" is the 24-hour clock, so 14:05:09 and 02:05:09 show as they are.
            var progressString = DateTime.Now.ToString("HH:mm:ss") + " ";

            // Each handled type builds "time label message". For example, PaymentStarted at
            // 14:05:09 with Message "OK" gives "14:05:09 " plus the fixed label plus "OK". A null
            // or empty Message leaves the timestamp and the label, ending in a space.
            switch (progressMessage.ProgressType)
            {
                case CardPaymentProgressTypeEnum.PaymentInfo:
                    progressString += "Info: ";
                    if (!string.IsNullOrEmpty(progressMessage.Message))
                        progressString += progressMessage.Message;

                    this.PaymentProgressMessages.Add(progressString);
                    return;
                case CardPaymentProgressTypeEnum.PaymentStarted:
                    {
                        progressString += "Platba zahájena. ";
                        if (!string.IsNullOrEmpty(progressMessage.Message))
                            progressString += progressMessage.Message;

                        this.PaymentProgressMessages.Add(progressString);
                    }
                    return;
                case CardPaymentProgressTypeEnum.PaymentRegister:
                    {
                        progressString += "Registrace transakce. ";
                        if (!string.IsNullOrEmpty(progressMessage.Message))
                            progressString += progressMessage.Message;

                        this.PaymentProgressMessages.Add(progressString);
                    }
                    return;
                case CardPaymentProgressTypeEnum.PaymentTransactionRequest:
                    {
                        progressString += "Požadavek na platbu. ";
                        if (!string.IsNullOrEmpty(progressMessage.Message))
                            progressString += progressMessage.Message;

                        this.PaymentProgressMessages.Add(progressString);
                    }
                    return;
                case CardPaymentProgressTypeEnum.PaymentOk:
                    {
                        progressString += "Platba úspěšně provedena. ";
                        if (!string.IsNullOrEmpty(progressMessage.Message))
                            progressString += progressMessage.Message;

                        // Unlike the intermediate steps, success is also surfaced to the user as a
                        // toast.
                        this._toastService.Show(progressString);
                        this.PaymentProgressMessages.Add(progressString);

                        this.PaymentProcessing = false;
                    }
                    return;
                case CardPaymentProgressTypeEnum.PaymentError:
                    {
                        progressString += "Platba nebyla provedena. ";
                        if (!string.IsNullOrEmpty(progressMessage.Message))
                            progressString += progressMessage.Message;

                        // An error uses ShowAlert rather than the plain toast Show.
                        this._toastService.ShowAlert(progressString);
                        this.PaymentProgressMessages.Add(progressString);

                        this.PaymentProcessing = false;
                    }
                    return;
                // Unrecognised progress types are dropped: no line is logged and PaymentProcessing
                // is left unchanged.
                default:
                    return;
            }
        }
    }
}
