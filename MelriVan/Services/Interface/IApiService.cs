using MelriVan.Models.Api;
using MelriVan.Models.Network;
using MelriVan.Models.Network.Messages;
using MelriVan.Models.Pokladna;
using System.Threading.Tasks;

namespace MelriVan.Services.Interface
{
    /// <summary>
    /// Each call is asynchronous and returns the typed response for its request type. A caller has
    /// to await the task before reading the result.
    /// </summary>
    public interface IApiService
    {
        #region AddPolozku
        /// <summary>
        /// Task - Create a stul.
        /// </summary>
        /// <param name="vytvoritStulRequest"></param>
        /// <returns>Vysledek</returns>
        Task<VytvoritStulResponse> VytvoritStul(VytvoritStulRequest vytvoritStulRequest);

		/// <summary>
		/// Task - Open a existing stul.
		/// </summary>
		/// <param name="otevritStulRequest"></param>
		/// <returns></returns>
		Task<OtevritStulResponse> OtevritStul(OtevritStulRequest otevritStulRequest);

		/// <summary>
		/// Task - Modify Poznamka.
		/// </summary>
		/// <param name="zmenitPoznamkuRequest"></param>
		/// <returns></returns>
		Task<ZmenitPoznamkuResponse> ZmenitPoznamku(ZmenitPoznamkuRequest zmenitPoznamkuRequest);
		#endregion

		#region Platby
		/// <summary>
		/// Task - Create a new Platba
		/// </summary>
		/// <param name="requestPlatba"></param>
		/// <returns>Vysledek</returns>
		Task<ZahajeniPlatbyResponse> ZahajeniPlatby(ZahajeniPlatbyRequest requestPlatba);

        /// <summary>
        /// Task - Zrušení běžícího platba procesu
        /// </summary>
        /// <param name="zruseniPlatbyRequest"></param>
        /// <returns>Vysledek</returns>
        Task<ZruseniPlatbyResponse> ZruseniPlatby(ZruseniPlatbyRequest zruseniPlatbyRequest);

        /// <summary>
        /// Task - Complete a Platba.
        /// </summary>
        /// <param name="dokonceniPlatbyRequest"></param>
        /// <returns></returns>
        Task<DokonceniPlatbyResponse> DokonceniPlatby(DokonceniPlatbyRequest dokonceniPlatbyRequest);

        /// <summary>
        /// Zadání slevového kuponu
        /// </summary>
        /// <param name="aplikovatSlevuRequest"></param>
        /// <returns></returns>
        Task<AplikovatSlevuResponse> AplikovatSlevu(AplikovatSlevuRequest aplikovatSlevuRequest);

        /// <summary>
        /// Uplatnění bodové slevy
        /// </summary>
        /// <param name="platbaUplatnitBodyRequest"></param>
        /// <returns></returns>
        Task<PlatbaUplatnitBodyResponse> PlatbaUplatnitBody(PlatbaUplatnitBodyRequest platbaUplatnitBodyRequest);

        /// <summary>
        /// Stornovat doklad
        /// </summary>
        /// <param name="platbaStornovatDokladRequest"></param>
        /// <returns></returns>
        Task<PlatbaStornovatDokladResponse> PlatbaStornovatDoklad(PlatbaStornovatDokladRequest platbaStornovatDokladRequest);

        #endregion

        /// <summary>
        /// Nahled Uctenky.
        /// </summary>
        /// <param name="nahledUctenkyRequest"></param>
        /// <returns></returns>
        Task<NahledUctenkyResponse> NahledUctenky(NahledUctenkyRequest nahledUctenkyRequest);
        /// <summary>
        /// Asks for a receipt to be printed again. It corresponds to the UctenkaOpakovanyTisk
        /// command code.
        /// </summary>
        Task<UctenkaOpakovanyTiskResponse> UctenkaOpakovanyTisk(UctenkaOpakovanyTiskRequest uctenkaOpakovanyTiskRequest);

        /// <summary>
        /// Task - Change Order state to 'Send to serve'.
        /// </summary>
        Task<DokoncitObjednavkuResponse> DokoncitObjednavku(DokoncitObjednavkuRequest dokoncitObjednavkuRequest);

        /// <summary>
        /// Task - Cancel Order state. 
        /// </summary>
        Task<ZrusitObjednavkuResponse> ZrusitObjednavku(ZrusitObjednavkuRequest zrusitObjednavkuRequest);

        /// <summary>
        /// Task - Přesunout a rozdělit stul
        /// </summary>
        /// <param name="presaditRozdelitRequest"></param>
        /// <returns></returns>
        Task<PresaditRozdelitResponse> PresaditRozdelit(PresaditRozdelitRequest presaditRozdelitRequest);

        /// <summary>
        /// Task - Ziskej informace o slevovem kuponu
        /// </summary>
        /// <param name="getKuponInfoRequest"></param>
        /// <returns></returns>
        Task<GetKuponInfoResponse> GetKuponInfo(GetKuponInfoRequest getKuponInfoRequest);

        /// <summary>
        /// Task - Aktivovat slevový kupon
        /// </summary>
        /// <param name="kuponAktivovatRequest"></param>
        /// <returns>Result</returns>
        Task<KuponAktivovatResponse> KuponAktivovat(KuponAktivovatRequest kuponAktivovatRequest);

        /// <summary>
        /// Task - Get informations about Uctenka
        /// </summary>
        /// <param name="getUctenkaInfoRequest"></param>
        /// <returns></returns>
        Task<GetUctenkaInfoResponse> GetUctenkaInfo(GetUctenkaInfoRequest getUctenkaInfoRequest);

        /// <summary>
        /// Task - Get historie pokladni plateb
        /// </summary>
        /// <param name="getHistoriePlatebRequest"></param>
        /// <returns></returns>
        Task<GetHistoriePlatebResponse> GetHistoriePlateb(GetHistoriePlatebRequest getHistoriePlatebRequest);

        /// <summary>
        /// Saves settings and returns the server's response.
        /// </summary>
        Task<UlozitNastaveniResponse> UlozitNastaveni(UlozitNastaveniRequest ulozitNastaveniRequest);

        /// <summary>
        /// Returns the printers that report printing can target.
        /// </summary>
        Task<GetPrintersResponse> GetPrinters(GetPrintersRequest getPrintersRequest);

        /// <summary>
        /// GetReportParams and SetReportParams are the read and write halves of the report
        /// parameters.
        /// </summary>
        Task<GetReportParamsResponse> GetReportParams(GetReportParamsRequest getReportParamsRequest);

        Task<SetReportParamsResponse> SetReportParams(SetReportParamsRequest setReportParamsRequest);
    }
}
