namespace MelriVan.Models.Core
{
    /// <summary>
    /// Asks the platform to take a card payment on the terminal; the amounts are in crowns.
    /// The result comes back as CardPaymentProgressMessage.
    /// </summary>
    public class CardPaymentRequestMessage
    {
        public double Amount { get; set; }
        public double TipAmount { get; set; }
    }
}
