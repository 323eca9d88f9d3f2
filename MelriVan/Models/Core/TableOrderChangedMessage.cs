using MelriVan.Models.Pokladna;

namespace MelriVan.Models.Core
{
    /// <summary>
    /// Zprava informujici o tom, ze se zmenilo neco ve strukture dat objednavky konkretniho stolu
    /// </summary>
    public class TableOrderChangedMessage
    {
        /// <summary>
        /// Messaging key; senders and subscribers must use the same string.
        /// </summary>
        public const string Name = "TableOrderChangedMessage";

        public TableOrderChangeEnum ChangeType { get; set; }

        public StulPolozkaPohyb Pohyb { get; set; }

        public StulPolozka Polozka { get; set; }

    }
}
