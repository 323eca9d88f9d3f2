using MelriVan.Helpers;

namespace MelriVan.Models.Api
{
    public class GetKuponInfoResponse : IBaseApiResponse
    {
        public bool IsSuccess { get; set; }
        //
        // Souhrn:
        //      Typ kuponu: 1 stul, 2 terminal
        public string Typ { get; set; }
        //
        // Souhrn:
        //      Description of error which occur during request
        public string Error { get; set; }
        //
        // Souhrn:
        //     Dotazovaný kupon

        public int IdKupon { get; set; }
        /// <summary>
        /// cislo karty
        /// </summary>
        public string KartaTS { get; set; }
        /// <summary>
        /// The state is text as sent by the server.
        /// </summary>
        public string Stav { get; set; }


        //
        // Souhrn:
        //     Obrat zákazníka od začátku tohoto měsíce (Null – chyba při výpočtu)
        public decimal? ObratMesicTento { get; set; }




        //
        // Souhrn:
        //     Obrat zákazníka za celý předchozí měsíc (Null – chyba při výpočtu)
        public decimal? ObratMesicPredchozi { get; set; }





        //
        // Souhrn:
        //     Obrat zákazníka od začátku tohoto kalendářního kvartálu (Null – chyba při výpočtu)
        public decimal? ObratKvartalTento { get; set; }




        //
        // Souhrn:
        //     Obrat zákazníka za celý předchozí kalendářní kvartál (Null – chyba při výpočtu)
        public decimal? ObratKvartalPredchozi { get; set; }





        //
        // Souhrn:
        //     Obrat zákazníka od začátku tohoto kalendářního roku (Null – chyba při výpočtu)
        public decimal? ObratRokTento { get; set; }





        //
        // Souhrn:
        //     Obrat zákazníka za celý předchozí kalendářní rok (Null – chyba při výpočtu)
        public decimal? ObratRokPredchozi { get; set; }
        //
        // Souhrn:
        //     Typ věrnostní slevy
        public string ObratovaSlevaTypNazev { get; set; }


        //
        // Souhrn:
        //     Velikost slevy v procentech
        public int? SlevaProc { get; set; }


        /// <summary>
        ///     Úroveň věrnostní slevy
        /// </summary>
        public string ObratovaSlevaUrovenNazev { get; set; }
    }
}
