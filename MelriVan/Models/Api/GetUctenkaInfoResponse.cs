using System;
using System.Collections.Generic;

namespace MelriVan.Models.Api
{
    /// <summary>
    /// Data ulozena v tabulkach po platbe
    /// </summary>
    public class GetUctenkaInfoResponse : IBaseApiResponse
    {
        public bool IsSuccess { get; set; }
        public string Stul { get; set; }
        public string CisloDokladu { get; set; }
        /// <summary>
        /// Castka is the total of the stored document.
        /// </summary>
        public decimal Castka { get; set; }
        public DateTime Datum { get; set; }
        /// <summary>
        /// Zarizeni na kterem obsluha platila stul zprava, tato informace se bude zobrazovat na desktopu vedle printeru :-)
        /// </summary>
        public string Zarizeni { get; set; }
        /// <summary>
        /// Druh dokladu, v pripade platby krizem puvodni druh bude specialni
        /// </summary>
        public string DokladDruh { get; set; }

        /// <summary>
        /// Seznam polozek modelovych dat, obsahuje pouze, to co kasa
        /// </summary>
        public List<PaymentDetailItem> Items { get; set; }

    }
}
