namespace MelriVan.Models.Core
{
    /// <summary>
    /// Progress of a card payment on the terminal; PaymentOk and PaymentError end the payment.
    /// </summary>
    public class CardPaymentProgressMessage
    {
        public CardPaymentProgressTypeEnum ProgressType { get; set; }
        public string Message { get; set; }
    }
}
