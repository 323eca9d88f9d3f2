/*
 * Implements IApiService by turning each typed request into a call on the shared network client of
 * ClientCore.This (ClientCoreBase.This in UlozitNastaveni), then mapping the reply into a typed
 * response whose IsSuccess reports the outcome. Each public method throws ArgumentNullException
 * for a null request. It then builds a query string, a JSON string or an object payload, and
 * awaits DCRequestResponse, DCRequestResponseLoadList or DCRequestResponseSaveDetail. Failure is
 * detected either by AppException being set or by State not being OK, depending on the method, and
 * most failures show an alert through the toast service before returning IsSuccess false. Creating
 * and opening a table send the cached code-layout and menu batch ids, may replace those caches in
 * ClientCoreBase.This.Props with what the server returns, and then call menuRefresh so the codes
 * point at the current menu items.
 */
using MelriVan.Common;
using MelriVan.Helpers;
using MelriVan.Models.Api;
using MelriVan.Models.Core;
using MelriVan.Models.Network;
using MelriVan.Models.Network.Contracts;
using static MelriVan.Models.Network.Contracts.JXGCollection;
using MelriVan.Models.Network.Messages;
using MelriVan.Reports;
using MelriVan.Services.Interface;
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;
using System.Web;
using Xamarin.Forms;

#nullable enable

namespace MelriVan.Services
{
    public class ApiService : IApiService
    {
        /// <summary>
        /// Set once in the constructor. Most methods await its ShowAlert to show errors, and
        /// PlatbaStornovatDoklad calls Show for a success message.
        /// </summary>
        private IToast _toastService { get; }

        public ApiService()
        {
            // DependencyFetchTarget.GlobalInstance makes DependencyService hand back one shared
            // instance of the registered IToast implementation, not a new object for each
            // ApiService.
            _toastService = DependencyService.Resolve<IToast>(DependencyFetchTarget.GlobalInstance);
        }

        #region Menu

        /// <summary>
        /// Links every code in KodyRozlozeni.KodyMenu to the item in MenuDenPolozky.Polozky that
        /// has the same IdKod. A matched code takes the menu id, name and price and is enabled. An
        /// unmatched code gets a null MenuPolozka, IdMenu 0 and Zakazat true. Both Props are
        /// dereferenced without a check, so callers run this only after the layout and the menu are
        /// in place.
        /// </summary>
        private void menuRefresh()
        {
            // ne vsechny mapovane kody maji operace
            MenuPolozka? mp;
            foreach (KodyKod kk in ClientCoreBase.This.Props.KodyRozlozeni.KodyMenu)
            {
                // Reset for every code so that a match found for the previous code cannot carry
                // over to this one.
                mp = null;
                // The loop never breaks, so when several items share an IdKod the last one wins.
                // For example, items with IdKod 5 at positions 2 and 7 leave the item at position
                // 7 in mp.
                foreach (MenuPolozka p in ClientCoreBase.This.Props.MenuDenPolozky.Polozky)
                {
                    if (p.IdKod == kk.IdKod)
                        mp = p;
                }

                kk.MenuPolozka = mp;
                if (mp == null)
                {
                    // Unmatched codes keep their previous Nazev and CenaMJ; only the menu link and
                    // IdMenu are cleared.
                    kk.IdMenu = 0;
                }
                else
                {
                    // Every matched code gets the IdMenu of the whole cached menu, not an id taken
                    // from the item.
                    kk.IdMenu = ClientCoreBase.This.Props.MenuDenPolozky.IdMenu;
                    // The item's name and price overwrite whatever the code held, so the menu is
                    // the source of both values once a match exists.
                    kk.Nazev = mp.Nazev;
                    kk.CenaMJ = mp.Cena;
                }

                // Zakazat is true exactly when no menu item matched this code.
                kk.Zakazat = mp == null;
            }
        }

        #endregion Menu

        /// <summary>
        /// Asks the server to create a table from the request's Stul. It sends the name, the
        /// optional parent table and part, an optional note, and the cached layout and menu batch
        /// ids. It expects exactly one table back, stores any layout or menu in the reply,
        /// refreshes the menu links and returns that table as PrvniStul.
        /// </summary>
        public async Task<VytvoritStulResponse> VytvoritStul(VytvoritStulRequest vytvoritStulRequest)
        {
            if (vytvoritStulRequest == null)
            {
                throw new ArgumentNullException(nameof(vytvoritStulRequest));
            }

            VytvoritStulResponse result = new VytvoritStulResponse();

            // 512 is only the starting capacity; the builder grows if the encoded name and note
            // are longer.
            StringBuilder ssrq = new StringBuilder(512);
            // Text values go through UrlEncode so that spaces or '&' in a name cannot break the
            // query string; the numeric ids are appended as they are.
            ssrq.Append("kodstolu=").Append(HttpUtility.UrlEncode(vytvoritStulRequest.Stul.Nazev));
            // idprovcast is sent only when there is a ProvStul and it has a Cast; without a
            // ProvStul neither id is sent.
            if (vytvoritStulRequest.Stul.ProvStul != null)
            {
                ssrq.Append("&idprovstul=").Append(vytvoritStulRequest.Stul.ProvStul.IdStul);
                if (vytvoritStulRequest.Stul.ProvStul.Cast != null)
                {
                    ssrq.Append("&idprovcast=").Append(vytvoritStulRequest.Stul.ProvStul.Cast.IdCast);
                }
            }
            if (vytvoritStulRequest.Stul.Poznamka != null)
            {
                ssrq.Append("&poznamka=").Append(HttpUtility.UrlEncode(vytvoritStulRequest.Stul.Poznamka));
            }

            // -1 is sent in place of a batch id when no code layout is cached.
            int kodyBatchId;
            if (ClientCoreBase.This.Props.KodyRozlozeni == null)
            {
                kodyBatchId = -1;
            }
            else
            {
                kodyBatchId = ClientCoreBase.This.Props.KodyRozlozeni.KodyBatchId;
            }

            // idMenu stays 0 when no menu is cached, while menuBatchId becomes -1. The server receives
            // both values separately as menuid and menubatchid.
            int idMenu = 0;
            int menuBatchId;
            if (ClientCoreBase.This.Props.MenuDenPolozky == null)
            {
                menuBatchId = -1;
            }
            else
            {
                idMenu = ClientCoreBase.This.Props.MenuDenPolozky.IdMenu;
                menuBatchId = ClientCoreBase.This.Props.MenuDenPolozky.IdMenuBatch;
            }

            // The reply is deserialized as ResultStolyExtList. The operation type is Select even
            // though this call creates a table.
            var response = await ClientCore.This.NetworkClient.DCRequestResponse(
                MessageRequestTypeEnum.App_Pokladna_StulCreate,
                MessageRequestOpTypeEnum.Select,
                MessageContentTypeEnum.QueryString,
                ssrq.ToString() +
                "&kodybatchid=" + kodyBatchId +
                "&menuid=" + idMenu +
                "&menubatchid=" + menuBatchId,
                typeof(ResultStolyExtList)
                );

            // In this method only AppException marks a failure; State is not consulted.
            if (response.AppException != null)
            {
                result.IsSuccess = false;
                await _toastService.ShowAlert(response.AppException.GetAllMessages());
                return result;
            }

            var ct = (ResultStolyExtList)response.JSONObject;
            // Exactly one table is required. A null list, an empty list or two or more tables all
            // end in the fixed alert and IsSuccess false, and the caches are left untouched.
            if (ct.Stoly == null || ct.Stoly.Count != 1)
            {
                result.IsSuccess = false;
                await _toastService.ShowAlert("ERROR: StolyAktualni.StulOtevritRequest stul invalid result count");
                return result;
            }

            // Init runs before the layout, the menu and the first table are read from ct.
            ct.Init();

            // Whatever layout or menu the server sends replaces the cache here without comparing
            // batch ids, unlike in OtevritStul.
            if (ct.KodyRozlozeni != null)
                ClientCoreBase.This.Props.KodyRozlozeni = ct.KodyRozlozeni;

            if (ct.MenuDenPolozky != null)
                ClientCoreBase.This.Props.MenuDenPolozky = ct.MenuDenPolozky;

            // Runs after the caches may have been replaced, so codes link to items of the menu now
            // held in Props.
            menuRefresh();
            // The count check above guarantees index 0 exists and is the only table.
            result.PrvniStul = ct.Stoly[0];
            result.IsSuccess = true;
            return result;
        }

        /// <summary>
        /// Opens an order on an existing table by sending idstul, the numeric OpType and the cached
        /// batch ids. On success the cached layout or menu is replaced only by a newer batch, the
        /// menu links are refreshed, and the single returned table becomes PrvniStul.
        /// </summary>
        public async Task<OtevritStulResponse> OtevritStul(OtevritStulRequest otevritStulRequest)
        {
            if (otevritStulRequest == null)
            {
                throw new ArgumentNullException(nameof(otevritStulRequest));
            }

            OtevritStulResponse result = new OtevritStulResponse();

            // Both branches below assign kodyBatchId and menuBatchId, so each sent value is either
            // a cached batch id or -1. idMenu stays 0 unless a menu is cached.
            int kodyBatchId = -2;
            int idMenu = 0;
            int menuBatchId = -2;

            if (ClientCoreBase.This.Props.KodyRozlozeni == null)
            {
                kodyBatchId = -1;
            }
            else
            {
                kodyBatchId = ClientCoreBase.This.Props.KodyRozlozeni.KodyBatchId;
            }

            if (ClientCoreBase.This.Props.MenuDenPolozky == null)
            {
                menuBatchId = -1;
            }
            else
            {
                idMenu = ClientCoreBase.This.Props.MenuDenPolozky.IdMenu;
                menuBatchId = ClientCoreBase.This.Props.MenuDenPolozky.IdMenuBatch;
            }

            var response = await ClientCore.This.NetworkClient.DCRequestResponse(
                MessageRequestTypeEnum.App_Pokladna_StulObjednavkaZahajit,
                MessageRequestOpTypeEnum.Select,
                MessageContentTypeEnum.QueryString,
                "idstul=" + otevritStulRequest.IdStul +
                "&optype=" + Convert.ToInt32(otevritStulRequest.OpType) +
                "&kodybatchid=" + kodyBatchId +
                "&menuid=" + idMenu +
                "&menubatchid=" + menuBatchId,
                typeof(ResultStolyExtList)
                );

            if (response.AppException != null)
            {
                result.IsSuccess = false;
                await _toastService.ShowAlert(response.AppException.GetAllMessages());
                return result;
            }

            var ct = (ResultStolyExtList)response.JSONObject;
            // Unlike VytvoritStul, a null ct is also treated as a bad result here.
            if (ct == null || ct.Stoly == null || ct.Stoly.Count != 1)
            {
                result.IsSuccess = false;
                // AppException was already found null above, so the appended part is empty and the
                // alert shows the fixed text followed by a newline.
                await _toastService.ShowAlert("ERROR: StolyAktualni.StulOtevritRequest stul invalid result count" + Environment.NewLine +
                    response.AppException?.GetAllMessages());
                return result;
            }

            ct.Init();

            if (ct.KodyRozlozeni != null)
            {
                // The cache is replaced only when the server's batch id is greater than the one
                // sent. For example, sent 4 and returned 6 replaces it, while returned 4 keeps it.
                // With no layout cached the sent -1 lets any batch id of 0 or more replace it.
                if (kodyBatchId < ct.KodyRozlozeni.KodyBatchId)
                {
                    kodyBatchId = ct.KodyRozlozeni.KodyBatchId;
                    ClientCoreBase.This.Props.KodyRozlozeni = ct.KodyRozlozeni;
                }
            }

            if (ct.MenuDenPolozky != null)
            {
                // Same rule for the menu: a returned IdMenuBatch must exceed the sent menuBatchId,
                // which is -1 when no menu was cached.
                if (menuBatchId < ct.MenuDenPolozky.IdMenuBatch)
                {
                    menuBatchId = ct.MenuDenPolozky.IdMenuBatch;
                    ClientCoreBase.This.Props.MenuDenPolozky = ct.MenuDenPolozky;
                }
            }
            // Runs even when neither cache changed, so codes are relinked on every successful
            // open.
            menuRefresh();
            result.PrvniStul = ct.Stoly[0];
            result.IsSuccess = true;
            return result;
        }

        /// <summary>
        /// Finishes a table order by sending the caller's prebuilt RequestJson as a JsonString
        /// payload, and returns the server's ResultObjednavka on success.
        /// </summary>
        public async Task<DokoncitObjednavkuResponse> DokoncitObjednavku(DokoncitObjednavkuRequest dokoncitObjednavkuRequest)
        {
            DokoncitObjednavkuResponse result = new DokoncitObjednavkuResponse();

            if (dokoncitObjednavkuRequest == null)
            {
                throw new ArgumentNullException(nameof(dokoncitObjednavkuRequest));
            }

            // JsonString carries RequestJson as given, while other methods pass a request object
            // with content type Json.
            var response = await ClientCore.This.NetworkClient.DCRequestResponse(
                MessageRequestTypeEnum.App_Pokladna_StulObjednavkaDokoncit,
                MessageRequestOpTypeEnum.Select,
                MessageContentTypeEnum.JsonString,
                dokoncitObjednavkuRequest.RequestJson,
                typeof(ResultObjednavka)
                );

            // Only AppException decides failure; on failure Objednavka stays unset.
            if (response.AppException != null)
            {
                await _toastService.ShowAlert(response.AppException.GetAllMessages());
                result.IsSuccess = false;
                return result;
            }

            result.Objednavka = (ResultObjednavka)response.JSONObject;
            result.IsSuccess = true;
            return result;
        }

        /// <summary>
        /// Cancels the order on a table identified only by idstul, and returns the ResultObjednavka
        /// the server sends back.
        /// </summary>
        public async Task<ZrusitObjednavkuResponse> ZrusitObjednavku(ZrusitObjednavkuRequest zrusitObjednavkuRequest)
        {
            ZrusitObjednavkuResponse result = new ZrusitObjednavkuResponse();

            if (zrusitObjednavkuRequest == null)
            {
                throw new ArgumentNullException(nameof(zrusitObjednavkuRequest));
            }

            var response = await ClientCore.This.NetworkClient.DCRequestResponse(
                MessageRequestTypeEnum.App_Pokladna_StulObjednavkaZrusit,
                MessageRequestOpTypeEnum.Select,
                MessageContentTypeEnum.QueryString,
                "idstul=" + zrusitObjednavkuRequest.IdStul,
                typeof(ResultObjednavka)
                );

            if (response.AppException != null)
            {
                result.IsSuccess = false;
                await _toastService.ShowAlert(response.AppException.GetAllMessages());
                return result;
            }

            result.Objednavka = (ResultObjednavka)response.JSONObject;
            result.IsSuccess = true;
            return result;
        }

        /// <summary>
        /// Changes the note of a table. The pozn parameter is added only when Poznamka is not the
        /// empty string, so an empty note sends just idstul. The updated table comes back as
        /// StulAktualni.
        /// </summary>
        public async Task<ZmenitPoznamkuResponse> ZmenitPoznamku(ZmenitPoznamkuRequest zmenitPoznamkuRequest)
        {
            if (zmenitPoznamkuRequest == null)
            {
                throw new ArgumentNullException(nameof(zmenitPoznamkuRequest));
            }

            ZmenitPoznamkuResponse result = new ZmenitPoznamkuResponse();

            string pozn = String.Empty;
            if (zmenitPoznamkuRequest.Poznamka != "")
            {
                // UrlEncode keeps characters such as '&' or spaces inside the note from splitting
                // the query string.
                pozn = "&pozn=" + HttpUtility.UrlEncode(zmenitPoznamkuRequest.Poznamka);
            }

            var response = await ClientCore.This.NetworkClient.DCRequestResponse(
                MessageRequestTypeEnum.App_Pokladna_StulDetailPoznamkaZmenit,
                MessageRequestOpTypeEnum.Select,
                MessageContentTypeEnum.QueryString,
                "idstul=" + zmenitPoznamkuRequest.IdStul + pozn,
                typeof(StulAktualni)
                );

            // The methods in this class check failure in two ways, by State != OK or by
            // AppException != null. In this branch the alert reads AppException, which a failure
            // can arrive without.
            if (response.State != ResponseStateEnum.OK)
            {
                await _toastService.ShowAlert(response.AppException?.GetAllMessages());
                result.IsSuccess = false;
                return result;
            }

            // Set only after the State check, so a failed call leaves Stul unset.
            result.Stul = (StulAktualni)response.JSONObject;
            result.IsSuccess = true;
            return result;
        }

        /// <summary>
        /// Starts a payment by sending the whole request object as a Json payload. On success
        /// ResultStul holds the table state the server returns.
        /// </summary>
        public async Task<ZahajeniPlatbyResponse> ZahajeniPlatby(ZahajeniPlatbyRequest requestPlatba)
        {
            ZahajeniPlatbyResponse result = new ZahajeniPlatbyResponse();

            if (requestPlatba == null)
            {
                throw new ArgumentNullException(nameof(requestPlatba));
            }

            var response = await ClientCore.This.NetworkClient.DCRequestResponse(
                MessageRequestTypeEnum.App_Pokladna_StulPlatbaZahajit,
                MessageRequestOpTypeEnum.Select,
                MessageContentTypeEnum.Json,
                requestPlatba,
                typeof(StulAktualni)
                );

            // Failure here is judged by AppException, not by State.
            if (response.AppException != null)
            {
                result.IsSuccess = false;
                await _toastService.ShowAlert(response.AppException.GetAllMessages());
                return result;
            }

            result.ResultStul = (StulAktualni)response.JSONObject;
            result.IsSuccess = true;
            return result;
        }

        /// <summary>
        /// Cancels the payment on a table by idstul. The response type is null, so only State is
        /// checked and nothing is read from the reply.
        /// </summary>
        public async Task<ZruseniPlatbyResponse> ZruseniPlatby(ZruseniPlatbyRequest zruseniPlatbyRequest)
        {
            ZruseniPlatbyResponse result = new ZruseniPlatbyResponse();

            if (zruseniPlatbyRequest == null)
            {
                throw new ArgumentNullException(nameof(zruseniPlatbyRequest));
            }

            var response = await ClientCore.This.NetworkClient.DCRequestResponse(
                MessageRequestTypeEnum.App_Pokladna_StulPlatbaZrusit,
                MessageRequestOpTypeEnum.Select,
                MessageContentTypeEnum.QueryString,
                "idstul=" + zruseniPlatbyRequest.IdStul,
                null
                );

            if (response.State != ResponseStateEnum.OK)
            {
                // The alert appears only when an exception is present, so a non-OK state without
                // one returns IsSuccess false with no message shown.
                if (response.AppException != null)
                {
                    await _toastService.ShowAlert(response.AppException.GetAllMessages());
                }
                result.IsSuccess = false;
                return result;
            }

            result.IsSuccess = true;
            return result;
        }

        /// <summary>
        /// Completes a payment by sending the request object as Json. From the multi-result reply,
        /// set 0 becomes Uctenky and set 1 becomes BonyData.
        /// </summary>
        public async Task<DokonceniPlatbyResponse> DokonceniPlatby(DokonceniPlatbyRequest dokonceniPlatbyRequest)
        {
            if (dokonceniPlatbyRequest == null)
            {
                throw new ArgumentNullException(nameof(dokonceniPlatbyRequest));
            }

            var result = new DokonceniPlatbyResponse();

            var response = await ClientCore.This.NetworkClient.DCRequestResponse(
                MessageRequestTypeEnum.App_Pokladna_StulPlatbaDokoncit,
                MessageRequestOpTypeEnum.Select,
                MessageContentTypeEnum.Json,
                dokonceniPlatbyRequest,
                typeof(JXDataMultiresultResponse)
                );

            if (response.State != ResponseStateEnum.OK)
            {

                await _toastService.ShowAlert(response.AppException?.GetAllMessages());
                result.IsSuccess = false;
                return result;
            }
            else
            {
                var dataResponse = (JXDataMultiresultResponse)response.JSONObject;
                // Result sets are taken by position, so the server's order of sets decides which
                // data becomes the receipts and which the vouchers.
                result.Uctenky = dataResponse.GetResultOrDefault(0);
                result.BonyData = dataResponse.GetResultOrDefault(1);
                result.IsSuccess = true;
            }

            return result;
        }

        /// <summary>
        /// Cancels a payment document identified by IdProvozovna, IdStul and IdStulOp. A failure
        /// shows an alert with a fixed prefix plus the server messages. Success shows a short
        /// toast.
        /// </summary>
        public async Task<PlatbaStornovatDokladResponse> PlatbaStornovatDoklad(PlatbaStornovatDokladRequest platbaStornovatDokladRequest)
        {
            var result = new PlatbaStornovatDokladResponse();

            if (platbaStornovatDokladRequest == null)
            {
                throw new ArgumentNullException(nameof(platbaStornovatDokladRequest));
            }

            string aqrq = "idprovozovna=" + platbaStornovatDokladRequest.IdProvozovna + "&idstul=" + platbaStornovatDokladRequest.IdStul + "&idstulop=" + platbaStornovatDokladRequest.IdStulOp;

            var response = await ClientCore.This.NetworkClient.DCRequestResponse(
                MessageRequestTypeEnum.App_Ext_StulPlatbaStornovatDoklad,
                MessageRequestOpTypeEnum.Select,
                MessageContentTypeEnum.QueryString,
                aqrq,
                typeof(JXDataMultiresultResponse)
                );

            if (response.State != ResponseStateEnum.OK)
            {
                await _toastService.ShowAlert("Účtenku se nepodařilo stonovat" + Environment.NewLine + response.AppException?.GetAllMessages());
                result.IsSuccess = false;
                return result;
            }

            // Show is not awaited, so the method returns while the toast may still be showing.
            _toastService.Show("Účtenka se podařilo úspěšně stornovat");
            result.IsSuccess = true;
            return result;
        }

        /// <summary>
        /// Adds a discount card or coupon to a table's payment, or removes one when ZrusitSlevu is
        /// true. It builds the query from idstul plus whichever of idkupon, ean and hodnota are
        /// set. It refuses an EAN that is not an integer before any request is sent, and returns
        /// the server's ResultPlatbaKuponOp.
        /// </summary>
        public async Task<AplikovatSlevuResponse> AplikovatSlevu(AplikovatSlevuRequest aplikovatSlevuRequest)
        {
            if (aplikovatSlevuRequest == null)
            {
                throw new ArgumentNullException(nameof(aplikovatSlevuRequest));
            }

            var result = new AplikovatSlevuResponse();

            // IdStul is nullable and read with .Value, so a request without a table id throws
            // InvalidOperationException here.
            string aqrq = "idstul=" + aplikovatSlevuRequest.IdStul.Value;
            if (aplikovatSlevuRequest.IdKupon.HasValue)
            {
                aqrq += "&idkupon=" + aplikovatSlevuRequest.IdKupon;
            }

            if (aplikovatSlevuRequest.Ean != null)
            {
                // The EAN must parse as a long. For example, "8590000012345" passes, while "859A"
                // or a value of more than 19 digits fails, which shows an alert and returns
                // without contacting the server.
                if (!long.TryParse(aplikovatSlevuRequest.Ean, out _))
                {
                    await _toastService.ShowAlert("Načtený ean není platný.");
                    result.IsSuccess = false;
                    return result;
                }
                else
                {
                    // The original text is appended, not the parsed number, so any leading zeros
                    // reach the server unchanged.
                    aqrq += "&ean=" + aplikovatSlevuRequest.Ean;
                }
            }

            if (aplikovatSlevuRequest.Hodnota.HasValue)
            {
                // Formatted with the AppConstants.CI1033 format provider instead of the device
                // culture, so the decimal separator does not vary with the phone's locale.
                aqrq += "&hodnota=" + aplikovatSlevuRequest.Hodnota.Value.ToString(AppConstants.CI1033);
            }

            // The flag only picks the request type; the query string is built the same way for
            // adding and for removing.
            MessageRequestTypeEnum rtyp = aplikovatSlevuRequest.ZrusitSlevu ?
                MessageRequestTypeEnum.App_Pokladna_StulPlatbaKartaZrusit :
                MessageRequestTypeEnum.App_Pokladna_StulPlatbaKartaPridat;

            var response = await ClientCore.This.NetworkClient.DCRequestResponse(
                rtyp,
                MessageRequestOpTypeEnum.Select,
                MessageContentTypeEnum.QueryString,
                aqrq,
                typeof(ResultPlatbaKuponOp));

            if (response.State != ResponseStateEnum.OK)
            {
                await _toastService.ShowAlert(response.AppException?.GetAllMessages());
                result.IsSuccess = false;
                return result;
            }

            result.PlatbaKuponOp = (ResultPlatbaKuponOp)response.JSONObject;
            result.IsSuccess = true;
            return result;
        }

        /// <summary>
        /// Moves the number of points redeemed on a payment item up or down by one and sends the
        /// new absolute count. For example, with PlatbaPolozekUplatnit 2 and UplatnitMaxMozno 3,
        /// adding sends hodnota=3. Adding at 3, or removing at 0, returns IsSuccess false with no
        /// request and no alert.
        /// </summary>
        public async Task<PlatbaUplatnitBodyResponse> PlatbaUplatnitBody(PlatbaUplatnitBodyRequest platbaUplatnitBodyRequest)
        {
            if (platbaUplatnitBodyRequest == null)
            {
                throw new ArgumentNullException(nameof(platbaUplatnitBodyRequest));
            }
            var result = new PlatbaUplatnitBodyResponse();

            int pocetUplatnit = 0;
            if (platbaUplatnitBodyRequest.Pridat && platbaUplatnitBodyRequest.PlatbaPolozekUplatnit < platbaUplatnitBodyRequest.UplatnitMaxMozno)
            {
                pocetUplatnit = platbaUplatnitBodyRequest.PlatbaPolozekUplatnit + 1;
            }
            else if (!platbaUplatnitBodyRequest.Pridat && platbaUplatnitBodyRequest.PlatbaPolozekUplatnit > 0)
            {
                pocetUplatnit = platbaUplatnitBodyRequest.PlatbaPolozekUplatnit - 1;
            }
            else
            {
                result.IsSuccess = false;
                return result;
            }

            // IdStul is read with .Value, so a missing table id throws before any request is
            // built.
            string aqrq = "idstul=" + platbaUplatnitBodyRequest.IdStul.Value;
            aqrq += "&idakce=" + platbaUplatnitBodyRequest.IdAkce;
            // hodnota carries the resulting count, not the change of +1 or -1.
            aqrq += "&hodnota=" + pocetUplatnit;

            var response = await ClientCore.This.NetworkClient.DCRequestResponse(
                MessageRequestTypeEnum.App_Pokladna_StulPlatbaBodyUplatnit,
                MessageRequestOpTypeEnum.Select,
                MessageContentTypeEnum.QueryString,
                aqrq,
                typeof(ResultPlatbaKuponOp));

            if (response.State != ResponseStateEnum.OK)
            {
                await _toastService.ShowAlert(response.AppException?.GetAllMessages());
                result.IsSuccess = false;
                return result;
            }

            result.PlatbaKuponOp = (ResultPlatbaKuponOp)response.JSONObject;
            result.IsSuccess = true;
            return result;
        }

        /// <summary>
        /// Asks the server to prepare a receipt preview for a table. It reads the first output
        /// parameter of the reply as the ReportPrintWhereEnum that tells the caller where the
        /// result is printed.
        /// </summary>
        public async Task<NahledUctenkyResponse> NahledUctenky(NahledUctenkyRequest nahledUctenkyRequest)
        {
            var result = new NahledUctenkyResponse();

            if (nahledUctenkyRequest == null)
            {
                throw new ArgumentNullException(nameof(nahledUctenkyRequest));
            }

            var response = await ClientCore.This.NetworkClient.DCRequestResponse(
                MessageRequestTypeEnum.App_Pokladna_StulDetailNahledUctenky,
                MessageRequestOpTypeEnum.Select,
                MessageContentTypeEnum.QueryString,
                "idstul=" + nahledUctenkyRequest.IdStul,
                typeof(JXDataMultiresultResponse));

            if (response.State != ResponseStateEnum.OK)
            {
                await _toastService.ShowAlert(response.AppException?.GetAllMessages());
                // The alert has shown the server's error, so callers only stop; PrintWhere keeps
                // its default value.
                result.IsSuccess = false;
                return result;
            }
            else
            {
                var dataResponse = (JXDataMultiresultResponse)response.JSONObject;
                // The value is cast straight to the enum, so a reply without an output parameter
                // at index 0 throws here instead of returning a failed response.
                result.PrintWhere = (ReportPrintWhereEnum)dataResponse.outparams[0].value;
            }

            result.IsSuccess = true;
            return result;
        }

        /// <summary>
        /// Reprints the receipt for IdStul and IdStulOp. The first result set of the reply becomes
        /// PrintData.
        /// </summary>
        public async Task<UctenkaOpakovanyTiskResponse> UctenkaOpakovanyTisk(UctenkaOpakovanyTiskRequest uctenkaOpakovanyTiskRequest)
        {
            var result = new UctenkaOpakovanyTiskResponse();

            if (uctenkaOpakovanyTiskRequest == null)
            {
                throw new ArgumentNullException(nameof(uctenkaOpakovanyTiskRequest));
            }

            string aqrq = "idstul=" + uctenkaOpakovanyTiskRequest.IdStul + "&idstulop=" + uctenkaOpakovanyTiskRequest.IdStulOp;

            var response = await ClientCore.This.NetworkClient.DCRequestResponse(
                MessageRequestTypeEnum.App_Pokladna_UctenkaOpakovanyTisk,
                MessageRequestOpTypeEnum.Select,
                MessageContentTypeEnum.QueryString,
                aqrq,
                typeof(JXDataMultiresultResponse));

            if (response.State != ResponseStateEnum.OK)
            {
                await _toastService.ShowAlert(response.AppException?.GetAllMessages());
                // As with the preview, a failed reprint reports failure after the alert, and
                // PrintData stays unset.
                result.IsSuccess = false;
                return result;
            }
            else
            {
                var dataResponse = (JXDataMultiresultResponse)response.JSONObject;
                // A reply with no data or no result sets still counts as success, with PrintData
                // left unset.
                if (dataResponse != null && dataResponse.results != null)
                {
                    result.PrintData = dataResponse.GetFirstResult();
                }
            }

            result.IsSuccess = true;
            return result;
        }

        /// <summary>
        /// Completes moving or splitting a table by sending the request as Json, and returns the
        /// ResultStolyExtList as is. Unlike creating or opening a table, it calls no Init and
        /// updates no cached layout or menu.
        /// </summary>
        public async Task<PresaditRozdelitResponse> PresaditRozdelit(PresaditRozdelitRequest presaditRozdelitRequest)
        {
            var result = new PresaditRozdelitResponse();

            if (presaditRozdelitRequest == null)
            {
                throw new ArgumentNullException(nameof(presaditRozdelitRequest));
            }

            var response = await ClientCore.This.NetworkClient.DCRequestResponse(
                MessageRequestTypeEnum.App_Pokladna_StulPresaditRozdelitDokoncit,
                MessageRequestOpTypeEnum.Select,
                MessageContentTypeEnum.Json,
                presaditRozdelitRequest,
                typeof(ResultStolyExtList)
                );

            if (response.AppException != null)
            {
                result.IsSuccess = false;
                await _toastService.ShowAlert(response.AppException.GetAllMessages());
                return result;
            }

            result.Stoly = (ResultStolyExtList)response.JSONObject;
            result.IsSuccess = true;
            return result;
        }

        /// <summary>
        /// Looks up a card or coupon by IdEan. This method shows no alert: on failure it sets Typ
        /// to "U", puts a message in Error and returns IsSuccess false. On success it reads the
        /// card's id, type and state, and for an active card of type V also its turnover and
        /// discount details.
        /// </summary>
        public async Task<GetKuponInfoResponse> GetKuponInfo(GetKuponInfoRequest getKuponInfoRequest)
        {
            var result = new GetKuponInfoResponse();

            if (getKuponInfoRequest == null)
            {
                throw new ArgumentNullException(nameof(getKuponInfoRequest));
            }

            var response = await ClientCore.This.NetworkClient.DCRequestResponse(
                MessageRequestTypeEnum.App_Pokladna_Kupon_Info,
                MessageRequestOpTypeEnum.Select,
                MessageContentTypeEnum.QueryString,
                "id=" + getKuponInfoRequest.IdEan,
                typeof(JXDataMultiresultResponse));

            if (response.State != ResponseStateEnum.OK)
            {
                result.Typ = "U"; // unknown
                // A SeverityState of 41 gets its own fixed message; any other failure gets a fixed
                // prefix followed by the server messages, which may be empty when there is no
                // exception.
                if (response.AppException?.SeverityState == 41)
                {
                    result.Error = "Karta není v systému evidovaná";
                }
                else
                {
                    result.Error = "Nepodařilo se načíst informace o kartě" + Environment.NewLine +
                        response.AppException?.GetAllMessages();
                }
                result.IsSuccess = false;
                return result;
            }

            var dataResponse = (JXDataMultiresultResponse)response.JSONObject;
            // The parameter is unboxed directly to int, so the reply must contain IdKupon as an
            // int, or the cast throws.
            result.IdKupon = (int)dataResponse.GetParamValue("IdKupon");

            // KartaTS joins the Typ and Stav strings. For example, Typ "V" with Stav "A" gives
            // "VA", which is the only combination for which the turnover and discount parameters
            // below are read.
            result.KartaTS = dataResponse.GetParamValue("Typ").ToString() + dataResponse.GetParamValue("Stav").ToString();
            result.Typ = (string)dataResponse.GetParamValue("Typ");
            result.Stav = (string)dataResponse.GetParamValue("Stav");
            if (result.KartaTS == "VA")
            {
                // Each value is copied only when the parameter is present, so missing ones keep
                // their defaults in the response.
                if (dataResponse.GetParamValue("ObratMesicTento") != null)
                    result.ObratMesicTento = (decimal)dataResponse.GetParamValue("ObratMesicTento");

                if (dataResponse.GetParamValue("ObratMesicPredchozi") != null)
                    result.ObratMesicPredchozi = (decimal)dataResponse.GetParamValue("ObratMesicPredchozi");

                if (dataResponse.GetParamValue("ObratKvartalTento") != null)
                    result.ObratKvartalTento = (decimal)dataResponse.GetParamValue("ObratKvartalTento");

                if (dataResponse.GetParamValue("ObratKvartalPredchozi") != null)
                    result.ObratKvartalPredchozi = (decimal)dataResponse.GetParamValue("ObratKvartalPredchozi");

                if (dataResponse.GetParamValue("ObratRokTento") != null)
                    result.ObratRokTento = (decimal)dataResponse.GetParamValue("ObratRokTento");

                if (dataResponse.GetParamValue("ObratRokPredchozi") != null)
                    result.ObratRokPredchozi = (decimal)dataResponse.GetParamValue("ObratRokPredchozi");

                if (dataResponse.GetParamValue("ObratovaSlevaTypNazev") != null)
                    result.ObratovaSlevaTypNazev = (string)dataResponse.GetParamValue("ObratovaSlevaTypNazev");

                if (dataResponse.GetParamValue("SlevaProc") != null)
                    result.SlevaProc = (int)dataResponse.GetParamValue("SlevaProc");

                if (dataResponse.GetParamValue("ObratovaSlevaUrovenNazev") != null)
                    result.ObratovaSlevaUrovenNazev = (string)dataResponse.GetParamValue("ObratovaSlevaUrovenNazev");
            }

            result.IsSuccess = true;
            return result;
        }

        /// <summary>
        /// Requests activation of coupon IdKupon for an email address. Nothing is read from the
        /// reply, so success means only that State was OK.
        /// </summary>
        public async Task<KuponAktivovatResponse> KuponAktivovat(KuponAktivovatRequest kuponAktivovatRequest)
        {
            var result = new KuponAktivovatResponse();

            if (kuponAktivovatRequest == null)
            {
                throw new ArgumentNullException(nameof(kuponAktivovatRequest));
            }

            var response = await ClientCore.This.NetworkClient.DCRequestResponse(
                MessageRequestTypeEnum.App_Pokladna_Kupon_Aktivovat,
                MessageRequestOpTypeEnum.Select,
                MessageContentTypeEnum.QueryString,
                "idkupon=" + kuponAktivovatRequest.IdKupon + "&email=" + HttpUtility.UrlEncode(kuponAktivovatRequest.Email),
                null);
            if (response.State != ResponseStateEnum.OK)
            {
                await _toastService.ShowAlert("Nepodařilo se vytvořit aktivaci" + Environment.NewLine + response.AppException?.GetAllMessages());
                result.IsSuccess = false;
                return result;
            }

            result.IsSuccess = true;
            return result;
        }

        /// <summary>
        /// Loads the details of one receipt from IdProvozovna, IdStul and IdStulOp. The reply must
        /// hold exactly two result sets, the first with exactly one header row; otherwise an alert
        /// is shown and IsSuccess is false.
        /// </summary>
        public async Task<GetUctenkaInfoResponse> GetUctenkaInfo(GetUctenkaInfoRequest getUctenkaInfoRequest)
        {
            var result = new GetUctenkaInfoResponse();

            if (getUctenkaInfoRequest == null)
            {
                throw new ArgumentNullException(nameof(getUctenkaInfoRequest));
            }

            string aqrq = "idprovozovna=" + getUctenkaInfoRequest.IdProvozovna +
                    "&idstul=" + getUctenkaInfoRequest.IdStul + "&idstulop=" + getUctenkaInfoRequest.IdStulOp;

            var response = await ClientCore.This.NetworkClient.DCRequestResponse(
                MessageRequestTypeEnum.App_Pokladna_UctenkaInfoGet,
                MessageRequestOpTypeEnum.Select,
                MessageContentTypeEnum.QueryString,
                aqrq,
                typeof(JXDataMultiresultResponse)
                );

            if (response.AppException != null)
            {
                result.IsSuccess = false;
                await _toastService.ShowAlert(response.AppException.GetAllMessages());
                return result;
            }

            var ct = (JXDataMultiresultResponse)response.JSONObject;
            if (ct == null || ct.results == null || ct.results.Count != 2 || ct.results[0].items == null || ct.results[0].items.Count != 1)
            {
                await _toastService.ShowAlert("Informace o účtence se nepodařilo získat");
                result.IsSuccess = false;
                return result;
            }

            try
            {
                // Header columns are read by position: 0 table, 1 document number, 2 amount, 3
                // date, 4 device and 7 document kind. Columns 5 and 6 are not read.
                var i = ct.GetFirstRow();
                result.Stul = (string)i[0];
                result.CisloDokladu = (string)i[1];
                result.Castka = (decimal)i[2];
                // The date value is turned into text and parsed back with DateTime.Parse, which
                // uses the device's current culture.
                result.Datum = DateTime.Parse(i[3].ToString());
                result.Zarizeni = (string)i[4];
                // Trim removes padding around the document kind, for example from a fixed-width
                // text column.
                result.DokladDruh = ((string)i[7]).Trim();
                result.Items = new List<PaymentDetailItem>();
                // Each row of the second result set becomes an item: column 1 is the name, 2 the
                // quantity and 3 the price. Column 0 is skipped.
                foreach (var io in ct.GetResultOrDefault(1))
                {
                    result.Items.Add(new PaymentDetailItem()
                    {
                        Polozka = (string)io[1],
                        Cena = (decimal)io[3],
                        Mnozstvi = (decimal)io[2]
                    });
                }
            }
            catch (Exception ex)
            {
                // Any cast or parse error in the block ends in an alert with the exception text
                // and IsSuccess false, instead of throwing to the caller.
                await _toastService.ShowAlert("Chyba při konverzi dat. " + ex.Message);
                result.IsSuccess = false;
                return result;
            }

            result.IsSuccess = true;
            return result;
        }

        /// <summary>
        /// Loads recent payments from StolyPlatbyVw with six named columns, sorted by SysZadano
        /// descending, and maps every returned row to a PaymentHistoryItem.
        /// </summary>
        public async Task<GetHistoriePlatebResponse> GetHistoriePlateb(GetHistoriePlatebRequest getHistoriePlatebRequest)
        {
            if (getHistoriePlatebRequest == null)
            {
                throw new ArgumentNullException(nameof(getHistoriePlatebRequest));
            }
            var result = new GetHistoriePlatebResponse();
            // The list is created before the request, so callers get an empty list rather than
            // null on failure or when there are no rows.
            result.PaymentHistoryList = new List<PaymentHistoryItem>();

            // Columns are later read by index in the same order as this array, so changing or
            // reordering the names would shift every field.
            var response = await ClientCore.This.NetworkClient.DCRequestResponseLoadList(
                "StolyPlatbyVw",
                new string[] { "IdStul", "IdStulOp", "KodStolu", "KUhrade", "SysZadano", "Nazev" },
                null,
                null,
                "SysZadano desc",
                10);

            if (response.State != ResponseStateEnum.OK)
            {
                await _toastService.ShowAlert("Nepodařilo se načíst platby. Chyba: " + response.AppException?.GetAllMessages());
                result.IsSuccess = false;
                return result;
            }
            else
            {
                var mrsp = (JXDataMultiresultResponse)response.JSONObject;
                var frsp = mrsp.GetFirstResult();
                // A null or empty first result still ends in success with an empty list.
                if (frsp != null && frsp.Count > 0)
                {
                    foreach (var i in mrsp.GetFirstResult())
                    {
                        result.PaymentHistoryList.Add(new PaymentHistoryItem()
                        {
                            IdStul = (int)i[0],
                            IdStulOp = (int)i[1],
                            KodStolu = (string)i[2],
                            KUhrade = (decimal)i[3],
                            SysZadano = ((string)i[4]).JtoDate(),
                            NazevZarizeni = (string)i[5]
                        });
                    }
                }
            }

            result.IsSuccess = true;
            return result;
        }

        /// <summary>
        /// Saves device settings: the two table colours, plus the receipt printing mode when it is
        /// set. They go to the ProvozovnyZarizeni record keyed by IdProvozovna and IdZarizeni, with
        /// IdZarizeni taken from DeviceId.
        /// </summary>
        public async Task<UlozitNastaveniResponse> UlozitNastaveni(UlozitNastaveniRequest ulozitNastaveniRequest)
        {
            if (ulozitNastaveniRequest == null)
            {
                throw new ArgumentNullException(nameof(ulozitNastaveniRequest));
            }
            var result = new UlozitNastaveniResponse();

            var sp = JXSPParamCollection.Create(5);

            // Colours are stored as the integer returned by ToArgb.
            sp.Add(new JXSPParam("StulBarvaObsazeny", ulozitNastaveniRequest.StulBarvaObsazeny.ToArgb()));
            sp.Add(new JXSPParam("StulBarvaUzamceny", ulozitNastaveniRequest.StulBarvaUzamceny.ToArgb()));

            if (ulozitNastaveniRequest.PlatbaUctenkaTisk.HasValue)
            {
                // The enum is sent as its int value and is added only when PlatbaUctenkaTisk has a
                // value, so a null leaves the stored setting as it is.
                sp.Add(new JXSPParam("PlatbaUctenkaTisk", (int)ulozitNastaveniRequest.PlatbaUctenkaTisk.Value));
            }

            if (sp.Count > 0)
            {
                // Sends an Update with the key parameters and the value parameters as two separate
                // collections; failure is judged only by AppException.
                var response = await ClientCoreBase.This.NetworkClient.DCRequestResponseSaveDetail(
                                             "ProvozovnyZarizeni",
                                             DataOpTypeEnum.Update,
                                             JXSPParamCollection.Create(
                                                new JXSPParam("IdProvozovna", ulozitNastaveniRequest.IdProvozovna),
                                                new JXSPParam("IdZarizeni", ulozitNastaveniRequest.DeviceId)),
                                             sp,
                                             null
                                        );
                if (response.AppException != null)
                {
                    await _toastService.ShowAlert("Nepodařilo se uložit nastavení" + Environment.NewLine + response.AppException.GetAllMessages());
                    result.IsSuccess = false;
                    return result;
                }
            }

            result.IsSuccess = true;
            return result;
        }

        /// <summary>
        /// Fetches the server's printer list with no payload. The first column of every row in the
        /// first result set is used as both Name and Value of a NameValue.
        /// </summary>
        public async Task<GetPrintersResponse> GetPrinters(GetPrintersRequest getPrintersRequest)
        {
            if (getPrintersRequest == null)
            {
                throw new ArgumentNullException(nameof(getPrintersRequest));
            }
            var result = new GetPrintersResponse();

            var response = await ClientCore.This.NetworkClient.DCRequestResponse(
                MessageRequestTypeEnum.App_Reports_PrintersGet,
                MessageRequestOpTypeEnum.Select,
                MessageContentTypeEnum.None,
                null,
                typeof(JXDataMultiresultResponse));

            if (response.State != ResponseStateEnum.OK)
            {
                await _toastService.ShowAlert(response.AppException?.GetAllMessages());
                result.IsSuccess = false;
                return result;
            }
            else
            {
                var data = (JXDataMultiresultResponse)response.JSONObject;
                result.ServerPrinters = new List<NameValue>();
                // Rows are read as object arrays, and only the column at index 0 is used.
                foreach (object[] o in data.GetFirstResultJX().items)
                {
                    result.ServerPrinters.Add(new NameValue()
                    {
                        Name = (string)o[0],
                        Value = (string)o[0]
                    });
                }
            }
            result.IsSuccess = true;
            return result;
        }

        /// <summary>
        /// Fetches the report settings and returns them as the ReportsCollection deserialized from
        /// the reply.
        /// </summary>
        public async Task<GetReportParamsResponse> GetReportParams(GetReportParamsRequest getReportParamsRequest)
        {
            if (getReportParamsRequest == null)
            {
                throw new ArgumentNullException(nameof(getReportParamsRequest));
            }
            var result = new GetReportParamsResponse();

            var response = await ClientCore.This.NetworkClient.DCRequestResponse(
                MessageRequestTypeEnum.App_Pokladna_ReportsParamsGet,
                MessageRequestOpTypeEnum.Select,
                MessageContentTypeEnum.None,
                null,
                typeof(ReportsCollection));

            if (response.State != ResponseStateEnum.OK)
            {
                await _toastService.ShowAlert(response.AppException?.GetAllMessages());
                result.IsSuccess = false;
                return result;
            }
            else
            {
                result.Reports = (ReportsCollection)response.JSONObject;
            }
            result.IsSuccess = true;
            return result;
        }

        /// <summary>
        /// Sends the caller's Reports collection as Json to store the report settings. The response
        /// type is null, so only State decides success.
        /// </summary>
        public async Task<SetReportParamsResponse> SetReportParams(SetReportParamsRequest setReportParamsRequest)
        {
            if (setReportParamsRequest == null)
            {
                throw new ArgumentNullException(nameof(setReportParamsRequest));
            }
            var result = new SetReportParamsResponse();

            var response = await ClientCore.This.NetworkClient.DCRequestResponse(
                MessageRequestTypeEnum.App_Pokladna_ReportsParamsSet,
                MessageRequestOpTypeEnum.Select,
                MessageContentTypeEnum.Json,
                setReportParamsRequest.Reports,
                null);

            if (response.State != ResponseStateEnum.OK)
            {
                await _toastService.ShowAlert(response.AppException?.GetAllMessages());
                result.IsSuccess = false;
                return result;
            }

            result.IsSuccess = true;
            return result;
        }
    }
}
