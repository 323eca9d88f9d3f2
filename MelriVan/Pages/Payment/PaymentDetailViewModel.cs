/*
 * Backs a receipt detail screen for one table and table operation, whose ids are given to the
 * constructor and sent with every API request. RefreshData fetches the receipt and copies its
 * header fields and line items into bindable properties, which raise change notifications through
 * SetProperty. The receipt kind code decides the displayed kind label and whether cancellation is
 * offered. StornoSubmit sends a cancellation after the user confirms, and Reprint fetches print
 * data and prints it on the client when the receipt report is set up that way. Both return false
 * when the user declines or a call fails.
 */
using MelriVan.Models.Api;
using MelriVan.Models.Core;
using MelriVan.Services;
using MelriVan.Services.Interface;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace MelriVan.Pages.Payment
{
    public class PaymentDetailViewModel : BaseViewModel
    {
        IToast _toastService { get; }
        IApiService _apiService { get; }
        private string _stul;
        private string _cisloDokladu;
        private decimal _castka;
        private DateTime _datum;
        private string _zarizeni;

        private string _dokladDruh;

        public string Stul
        {
            get { return _stul; }
            set { SetProperty(ref _stul, value); }
        }
        public string CisloDokladu
        {
            get { return _cisloDokladu; }
            set { SetProperty(ref _cisloDokladu, value); }
        }
        public decimal Castka
        {
            get { return _castka; }
            set { SetProperty(ref _castka, value); }
        }
        public DateTime Datum
        {
            get { return _datum; }
            set { SetProperty(ref _datum, value); }
        }
        public string Zarizeni
        {
            get { return _zarizeni; }
            set { SetProperty(ref _zarizeni, value); }
        }


        public string DokladDruh
        {
            get { return _dokladDruh; }
            set
            {
                // DokladDruhText and StornoEnabled have no setters and are computed from this
                // value, so these extra notifications are the only way bound controls learn that
                // they changed.
                SetProperty(ref _dokladDruh, value);
                OnPropertyChanged(nameof(DokladDruhText));
                OnPropertyChanged(nameof(StornoEnabled));
            }
        }
        public string DokladDruhText
        {
            get
            {
                // Unknown or null codes give an empty label, for example "UCX" gives "Stornovaný
                // doklad" while "ABC" gives "".
                switch (DokladDruh)
                {
                    case "UC": return "Účtenka";
                    case "UST": return "Stornující doklad";
                    case "UCX": return "Stornovaný doklad";
                    default: return "";
                }
            }
        }
        /// <summary>
        /// Only a plain receipt can be cancelled, so "UST", "UCX" or null all disable cancellation.
        /// </summary>
        public bool StornoEnabled => DokladDruh == "UC";

        private List<PaymentDetailItem> _paymentDetailItems;
        public List<PaymentDetailItem> PaymentDetailItems
        {
            get { return _paymentDetailItems; }
            set { SetProperty(ref _paymentDetailItems, value); }
        }

        private List<PaymentDetailItem> _selectedPaymentDetailItem;
        public List<PaymentDetailItem> SelectedPaymentDetailItem
        {
            get { return _selectedPaymentDetailItem; }
            set { SetProperty(ref _selectedPaymentDetailItem, value); }
        }

        public int IdStul { get; set; }
        public int IdStulOp { get; set; }

        /// <summary>
        /// Only resolves services and stores the ids; no data is loaded until RefreshData is
        /// called.
        /// </summary>
        public PaymentDetailViewModel(int idStul, int idStulOp)
        {
            _toastService = DependencyService.Resolve<IToast>();
            _apiService = DependencyService.Resolve<IApiService>();
            IdStul = idStul;
            IdStulOp = idStulOp;
        }

        /// <summary>
        /// Being async void, callers cannot await completion, and properties fill in later when the
        /// response arrives.
        /// </summary>
        public async void RefreshData()
        {
            BusyText = "Načítání";
            IsBusy = true;

            GetUctenkaInfoResponse response = await _apiService.GetUctenkaInfo(new GetUctenkaInfoRequest
            {
                IdProvozovna = ClientCore.This.CisnikAppSessionInfo.IdProvozovna,
                IdStul = IdStul,
                IdStulOp = IdStulOp
            });

            // Busy state is cleared before the success check, so it is reset for failed responses
            // too.
            BusyText = null;
            IsBusy = false;

            // On failure every property keeps its previous value.
            if (!response.IsSuccess) return;

            Stul = response.Stul;
            CisloDokladu = response.CisloDokladu;
            Castka = response.Castka;
            Datum = response.Datum;
            Zarizeni = response.Zarizeni;
            // Setting the kind also refreshes the label and StornoEnabled through the setter.
            DokladDruh = response.DokladDruh;

            PaymentDetailItems = response.Items;
        }

        public async Task<bool> StornoSubmit()
        {
            // Declining the confirmation returns false without contacting the server.
            if (!await _toastService.ShowAlertYesNo($"Platba bude stornována", "Storno"))
                return false;

            var response = await _apiService.PlatbaStornovatDoklad(new PlatbaStornovatDokladRequest
            {
                IdProvozovna = ClientCore.This.CisnikAppSessionInfo.IdProvozovna,
                IdStul = IdStul,
                IdStulOp = IdStulOp
            });
            // The receipt is not reloaded here, so DokladDruh and StornoEnabled keep their old
            // values until RefreshData runs again.
            if (!response.IsSuccess)
                return false;

            return true;
        }


        public async Task<bool> Reprint()
        {
            AppException aEx = null;
            UctenkaOpakovanyTiskResponse response = await _apiService.UctenkaOpakovanyTisk(new UctenkaOpakovanyTiskRequest() { IdStul = IdStul, IdStulOp = IdStulOp });
            if (!response.IsSuccess)
                return false;

            if (response.PrintData != null)
            {
                CisnikAppSessionInfo session = ClientCore.This.CisnikAppSessionInfo;
                // If no receipt report is found, or it prints somewhere other than the client,
                // nothing is printed here and aEx stays null, so the method still reports success.
                Reports.ReportItem reportItem = session.ReportsCollection.ReportItemFind(Reports.ReportTypeEnum.Uctenka, 0);

                if (reportItem != null && reportItem.PrintWhere == Reports.ReportPrintWhereEnum.Klient)
                {
                    try
                    {
                        aEx = await reportItem.Print(response.PrintData, 1, session.Provozovna.LogoImage);
                    }
                    catch (Exception exc)
                    {
                        // Print exceptions become an AppException so they reach the same alert
                        // path as errors returned by Print.
                        aEx = new AppException("Nepodařilo se vytisknout účtenku", exc);
                    }
                }
            }
            else
            {
                aEx = new AppException("Žádné data k tisku");
            }

            // Missing data, a returned error or a caught exception all end here with an alert
            // listing every message and a false result.
            if (aEx != null)
            {
                await _toastService.ShowAlert(aEx.GetAllMessages());
                return false;
            }

            // The toast is not awaited, so true is returned right away.
            _toastService.Show($"Účtenka byla odeslána na tiskárnu");

            return true;
        }
    }
}
