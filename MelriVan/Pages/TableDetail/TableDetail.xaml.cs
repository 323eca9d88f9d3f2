/*
 * Holds the open order of one table as a tabbed page: it loads the table's lines into the view
 * model, applies additions and edits to a working copy of those lines, and sends that copy to the
 * API service to complete, cancel or pay the order. Movement and summary changes made on other
 * pages arrive through the messaging center and update the bound lists. Edit pages and the payment
 * page are pushed onto the navigation stack and report back through a TaskCompletionSource, which
 * the caller awaits before applying the outcome. After completion or cancellation the returned
 * table data is copied back, client-printed bons are printed, and a completion event is raised on
 * the client core. SetOnlyTableInfo, run directly or through the constructor that takes a table,
 * fills the working copy that the order methods use.
 */
using MelriVan.Models.Api;
using MelriVan.Models.Core;
using MelriVan.Models.Pokladna;
using MelriVan.Pages.Payment;
using MelriVan.Reports;
using MelriVan.Services;
using MelriVan.Services.Interface;
using MelriVan.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MelriVan.Pages.TableDetail
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TableDetail : TabbedPage
    {
        /// <summary>
        /// Same instance as BindingContext; every method here reads and writes the working copy,
        /// the lists and the busy state through it.
        /// </summary>
        internal TableDetailViewModel viewModel;

        public event EventHandler<ResultObjednavkaEvent> ObjednavkaDokoncenaEvent;
        public event EventHandler<PushMessageContract> PushMessageReceived;

        internal IToast _toastService { get; }

        private IApiService _apiService { get; }

        public TableDetail()
        {
            InitializeComponent();

            // Both services are resolved as global instances, so this page shares them with the
            // rest of the app.
            _toastService = DependencyService.Resolve<IToast>(DependencyFetchTarget.GlobalInstance);
            _apiService = DependencyService.Resolve<IApiService>(DependencyFetchTarget.GlobalInstance);

            BindingContext = viewModel = new TableDetailViewModel();
            BarBackgroundColor = Color.FromHex("#505050");
            // The lists start empty so the bindings have collections before any table is set;
            // SetOnlyTableInfo later replaces the two history lists.
            viewModel.SkupinyList = new System.Collections.ObjectModel.ObservableCollection<TableDetailViewModel.OrderSkupina>();
            viewModel.PodskupinyList = new System.Collections.ObjectModel.ObservableCollection<TableDetailViewModel.OrderPodskupina>();
            viewModel.KodyList = new System.Collections.ObjectModel.ObservableCollection<TableDetailViewModel.OrderKod>();
            viewModel.CurrentOrderHistoryList = new System.Collections.ObjectModel.ObservableCollection<StulPolozkaPohyb>();
            viewModel.OrderHistoryList = new System.Collections.ObjectModel.ObservableCollection<StulPolozka>();

            // Messages sent under this string are handled by TableOrderChanged, which keeps the
            // movement list, the summary list and LastOrder in step with changes made elsewhere.
            MessagingCenter.Subscribe<TableOrderChangedMessage>
            (
                this,
                "TableOrderChangedMessage",
                TableOrderChanged
            );
        }

        /// <summary>
        /// Chaining to the parameterless constructor first creates the view model, the lists and
        /// the subscription that SetOnlyTableInfo writes into.
        /// </summary>
        public TableDetail(StulAktualni stulAktualni)
            :this()
        {
            SetOnlyTableInfo(stulAktualni);
        }

        public void SetOnlyTableInfo(StulAktualni stulAktualni)
        {
            // The sale type comes from the cached list of the premises' tables, matched on
            // IdProvStul; a table missing from that list gets 0.
            ProvozovnaStulItem provozovnaStulItem = ClientCore.This.Props.ProvozovnaCastiStoly.Stoly.Where(w => w.IdStul == stulAktualni.IdProvStul).FirstOrDefault();
            if (provozovnaStulItem != null)
            {
                viewModel.StulProdejTyp = provozovnaStulItem.StulProdejTyp;
            }
            else
            {
                viewModel.StulProdejTyp = 0;
            }
            viewModel.Cena = stulAktualni.Castka;
            viewModel.IdProvStul = stulAktualni.IdProvStul;
            viewModel.IdStul = stulAktualni.IdStul;
            viewModel.Objednavka = stulAktualni.Objednavka;
            viewModel.Otevreno = stulAktualni.CasOtevreni;
            viewModel.Poznamka = stulAktualni.Poznamka;
            viewModel.Stul = stulAktualni.Nazev;
            viewModel.StulBackgroundColor = Color.White;
            viewModel.ZamekSsnIdent = stulAktualni.ZamekSsnIdent;
            viewModel.LastOrder = null;
            // The order note belongs to one order; the page is reused for the next table.
            viewModel.PoznamkaObj = null;

            // A null line list is replaced on the passed object itself, and the working copy below
            // is that same list object rather than a copy, so later edits also change
            // stulAktualni.Polozky.
            if (stulAktualni.Polozky == null)
                stulAktualni.Polozky = new List<StulPolozka>();

            viewModel.TotalPrice = stulAktualni.Castka;
            // New collections replace the old ones so nothing from a previously shown table
            // remains; OrderHistoryList then gets one entry per existing line.
            viewModel.CurrentOrderHistoryList = new System.Collections.ObjectModel.ObservableCollection<StulPolozkaPohyb>();
            viewModel.OrderHistoryList = new System.Collections.ObjectModel.ObservableCollection<StulPolozka>();

            // naplnim objednavku
            if (stulAktualni.Polozky != null)
            {
                foreach (StulPolozka it in stulAktualni.Polozky)
                {
                    viewModel.OrderHistoryList.Add(it);
                }
                viewModel.StulPolozky_WorkCopy = stulAktualni.Polozky;
            }
            else
            {
                viewModel.StulPolozky_WorkCopy = new List<StulPolozka>();
            }
            // When the first tab is the ordering page, its first code is selected again so
            // ordering starts from a known position for the new table.
            if (Children != null && Children.Count >= 1)
            {
                if (Children[0] is TableDetailOrdering)
                {
                    ((TableDetailOrdering)Children[0]).SelectFirstKod();
                }
            }
        }

        /// <summary>
        /// Adds quantityToAdd of orderKod, with slevaProc and note, to the working copy; the worker
        /// reports failure through the ref exception, which is shown as an alert, and the total is
        /// refreshed whether or not it failed. Being async void, callers cannot await it.
        /// </summary>
        public async void OrderProcess(bool bNew, KodyKod orderKod, decimal quantityToAdd, int slevaProc, string note)
        {
            AppException aEx = null;

            // A null note is turned into an empty string before it reaches the worker.
            if (note == string.Empty || note == null)
                note = "";

            // SeqInvalidDefault together with the work copy lets the worker choose or create the line.
            MelriVan.Models.Pokladna.StulObjednavkyWorker.
            Akce_PolozkaPridat(viewModel.StulPolozky_WorkCopy, StulObjednavkyWorker.SeqInvalidDefault, orderKod, quantityToAdd, slevaProc, note, ref aEx);
            if (aEx != null)
                await _toastService.ShowAlert(aEx.GetAllMessages());

            viewModel.CastkaSumaRefresh();
        }

        /// <summary>
        /// Add appends the movement and makes it LastOrder; AddSouhrn appends a summary line;
        /// Change only sets LastOrder, even to null; Remove drops the movement; any other change
        /// type is ignored, as is a null message.
        /// </summary>
        private void TableOrderChanged(TableOrderChangedMessage tableOrder)
        {
            if (tableOrder == null)
                return;

            if (tableOrder.ChangeType == TableOrderChangeEnum.Add)
            {
                if (tableOrder.Pohyb != null)
                {
                    viewModel.CurrentOrderHistoryList.Add(tableOrder.Pohyb);
                    viewModel.LastOrder = tableOrder.Pohyb;
                }
            }
            else if (tableOrder.ChangeType == TableOrderChangeEnum.AddSouhrn)
            {
                if (tableOrder.Polozka != null)
                {
                    viewModel.OrderHistoryList.Add(tableOrder.Polozka);
                }
            }
            else if (tableOrder.ChangeType == TableOrderChangeEnum.Change)
            {
                viewModel.LastOrder = tableOrder.Pohyb;
            }
            else if (tableOrder.ChangeType == TableOrderChangeEnum.Remove)
            {
                if (tableOrder.Pohyb != null)
                    viewModel.CurrentOrderHistoryList.Remove(tableOrder.Pohyb);
            }
        }

        /// <summary>
        /// Returning true keeps the page on the stack; the question is shown afterwards on the main
        /// thread, and only "Ano" cancels the order on the server through CancelOrder, which also
        /// closes the page.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
			base.OnBackButtonPressed();
			Device.BeginInvokeOnMainThread(async () => {
				var answer = await DisplayAlert("Zrušení objednávky", "Zrušit objednávku?", "Ano", "Ne");
				if (answer) { await CancelOrder(); }
			});
			return true;
		}

        /// <summary>
        /// With objZrusena true only IdStul is sent to cancel; otherwise the working copy, order
        /// and order note go out as JSON to complete the order, with jePlatba marking a completion
        /// before payment. A failed response returns null at once, without the event; a successful
        /// one with no order still raises the event and returns null.
        /// </summary>
        public async Task<ResultObjednavka> CancelOrFinishOrder(bool objZrusena, bool jePlatba)
        {
            ResultObjednavka resultObjednavka = null;
            if (objZrusena == true)
            {
                // The busy flag and text cover only the server call and are cleared before the
                // response is checked.
                viewModel.IsBusy = true;
                viewModel.BusyText = "Rušení";
                ZrusitObjednavkuRequest request = new ZrusitObjednavkuRequest() { IdStul = viewModel.IdStul };
                ZrusitObjednavkuResponse zrusitObjednavkuResponse = await _apiService.ZrusitObjednavku(request);
                viewModel.BusyText = null;
                viewModel.IsBusy = false;
                if (!zrusitObjednavkuResponse.IsSuccess)
                {
                    return null;
                }
                else
                {
                    resultObjednavka = zrusitObjednavkuResponse.Objednavka;
                }
            }
            else
            {
                viewModel.IsBusy = true;
                viewModel.BusyText = "Dokončování";
                // The JSON carries the whole working copy, so every addition and edit made on the
                // page goes to the server in this one request.
                string reqJSON = MelriVan.Models.Pokladna.StulObjednavkyWorker.ObjednavkaDokoncitGetJSON
                    (
                        viewModel.IdStul,
                        viewModel.Objednavka,
                        viewModel.PoznamkaObj,
                        jePlatba,
                        viewModel.StulPolozky_WorkCopy
                    );
                DokoncitObjednavkuRequest request = new DokoncitObjednavkuRequest() { RequestJson = reqJSON };
                DokoncitObjednavkuResponse dokoncitObjednavkuResponse = await _apiService.DokoncitObjednavku(request);
                viewModel.BusyText = null;
                viewModel.IsBusy = false;
                if (!dokoncitObjednavkuResponse.IsSuccess)
                {
                    return null;
                }
                else
                {
                    resultObjednavka = dokoncitObjednavkuResponse.Objednavka;
                }
            }
            // The table identity, amount, note and name are taken from the server's reply so the
            // page shows the state after completion.
            if (resultObjednavka != null)
            {
                viewModel.IdStul = resultObjednavka.Stul.IdStul;
                viewModel.IdProvStul = resultObjednavka.Stul.IdProvStul;
                viewModel.Cena = resultObjednavka.Stul.Castka;
                viewModel.Poznamka = resultObjednavka.Stul.Poznamka;
                viewModel.Stul = resultObjednavka.Stul.Nazev;
            }
            // The printing method is async void, so printing is started here but not awaited; the
            // completion event below can be raised before the bons are printed.
            if (resultObjednavka != null && resultObjednavka.Bony != null && resultObjednavka.Bony.Count > 0)
            {
                this.StulObjednavkaNeboPlatbaBonyTisk(resultObjednavka.Bony);
            }
            ClientCoreBase.This.ObjednavkaDokoncenaRaiseEvent(new ResultObjednavkaEvent()
            { ObjednavkaZrusena = objZrusena, ResultObjednavka = resultObjednavka, JePlatba = jePlatba });
            return resultObjednavka;
        }

        /// <summary>
        /// The page is closed only when the server returned an order; a failed cancel leaves the
        /// user on the table.
        /// </summary>
        public async Task<bool> CancelOrder()
        {
            if (await CancelOrFinishOrder(true, false) != null)
            { 
                await Navigation.PopAsync();
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Completes the order without payment and closes the page on success, in the same way as
        /// CancelOrder.
        /// </summary>
        public async Task<bool> FinishOrder()
        {
            if (await CancelOrFinishOrder(false, false) != null)
            {
               await Navigation.PopAsync();
               return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Splits the flat bon rows into separate bons and prints those whose report prints on the
        /// client.
        /// </summary>
        private async void StulObjednavkaNeboPlatbaBonyTisk(List<object[]> bonyData)
        {
            ReportsCollection reports = ClientCoreBase.This.CisnikAppSessionInfo.ReportsCollection;
            List<List<object[]>> bons;
            List<object[]> bon = null;
            int iReportId;
            ReportItem ri = null;

            AppException aEx = null;

            if (bonyData == null || bonyData.Count == 0)
                return;

            bons = new List<List<object[]>>();
            //Přerozdělím podle id reportu: 
            foreach (object[] item in bonyData)
            {
                // A row with 7 in column 0 starts a bon, whose report id is in column 16. A
                // matching client report opens a new group; otherwise ri becomes null and
                // following rows are skipped until the next start row. For example rows [start A
                // (client), x, y, start B (not client), z] give one bon [start A, x, y] and drop
                // z; rows before the first start row are dropped too.
                if ((int)item[0] == 7)
                {
                    iReportId = (int)item[16];
                    ri = reports.ReportItemFind(ReportTypeEnum.Bon, iReportId);
                    if (ri != null && ri.PrintWhere == ReportPrintWhereEnum.Klient)
                    {
                        bon = new List<object[]>(24);
                        bons.Add(bon);
                    }
                    else
                    {
                        ri = null;
                    }
                }
                if (ri != null)
                {
                    bon.Add(item);
                }
            }

            if (bons.Count > 0)
            {
                // Cisňáci
                foreach (List<object[]> bonNext in bons)
                {
                    // The first row of each group is always its start row, so the report id is
                    // read from it again to find the report to print.
                    iReportId = (int)bonNext[0][16];
                    ri = reports.ReportItemFind(ReportTypeEnum.Bon, iReportId);
                    if (ri != null && ri.PrintWhere == ReportPrintWhereEnum.Klient)
                    {
                        aEx = await ri.Print(bonNext, 1, null);
                    }
                    // A print error is shown as an alert and the loop continues with the next bon.
                    if (aEx != null)
                    {
                        await _toastService.ShowAlert(aEx.GetAllMessages());
                    }
                }
            }
        }

        /// <summary>
        /// Pushes the edit page and waits for its result; true means the edit was confirmed. A
        /// quantity-only change updates the movement itself; a discount or note change moves the
        /// movement to the line with the same code and new discount, creating that line when none
        /// exists. Always returns true.
        /// </summary>
        public async Task<bool> EditOrder(StulPolozkaPohyb seletedItem)
        {
            bool jeDelete = false;
            TaskCompletionSource<bool> taskCompletionSource = new TaskCompletionSource<bool>();
            TableDetailEditOrder editOrder = new TableDetailEditOrder(seletedItem.Polozka, seletedItem, taskCompletionSource);

            await Navigation.PushAsync(editOrder);

            if (await taskCompletionSource.Task)
            {
                // 1. Pokud byla pouze změna množství
                if (!editOrder.ViewModel.SlevaChanged && !editOrder.ViewModel.PoznamkaChanged)
                {
                    seletedItem.MnozstviUpdateDiff(editOrder.ViewModel.MnozstviDiff, true, true, ref jeDelete);
                }
                // 2. Nebo se změnila sleva nebo poznámka
                else
                {
                    // 2a. Zkusím najít položku do které se má změna promítnout
                    StulPolozka polNaKterouSePridava
                        = StulObjednavkyWorker.Polozka_NajitPodleKodu(viewModel.StulPolozky_WorkCopy, seletedItem.Polozka.Kod, editOrder.ViewModel.SlevaProc);
                    // 2a1. Pokud neexsituje
                    if (polNaKterouSePridava == null)
                    {
                        StulObjednavkyWorker.AkceZmena_PolozkaNaKterouMenimeNeexistuje
                        (seletedItem, viewModel.StulPolozky_WorkCopy, editOrder.ViewModel.MnozstviDiff, seletedItem.Polozka.Kod, editOrder.ViewModel.SlevaProc, editOrder.ViewModel.Poznamka);
                    }
                    else
                    {
                        // The changed quantity goes with the movement that moves over.
                        seletedItem.MnozstviUpdateDiff(editOrder.ViewModel.MnozstviDiff, true, true, ref jeDelete);
                        // MnozstviUpdateDiff sets jeDelete when the quantity change removes the
                        // movement, and a removed movement is not moved to another line.
                        if (!jeDelete)
                            StulObjednavkyWorker.AkceZmena_PolozkaNaKterouMenimeExistuje
                                (seletedItem, viewModel.StulPolozky_WorkCopy, polNaKterouSePridava, editOrder.ViewModel.Poznamka);
                    }
                }
                viewModel.CastkaSumaRefresh();
            }
            return true;
        }

        /// <summary>
        /// For a summary line only the quantity difference is applied to the working copy; a null
        /// selection opens nothing. Always returns true.
        /// </summary>
        public async Task<bool> EditOrder(StulPolozka seletedItem)
        {
            if (seletedItem != null)
            {
                TaskCompletionSource<bool> taskCompletionSource = new TaskCompletionSource<bool>();
                TableDetailEditOrder editOrder = new TableDetailEditOrder(seletedItem, null, taskCompletionSource);

                await Navigation.PushAsync(editOrder);

                if (await taskCompletionSource.Task)
                {
                    StulObjednavkyWorker.Akce_PolozkaMnozstviZmena(seletedItem, viewModel.StulPolozky_WorkCopy, editOrder.ViewModel.MnozstviDiff);
                    viewModel.CastkaSumaRefresh();
                }
            }
            return true;
        }

        /// <summary>
        /// The order is completed with jePlatba true before payment; when that fails false is
        /// returned and the page stays open.
        /// </summary>
        public async Task<bool> PayOrder()
        {
            ResultObjednavka resultObjednavka = 
            await this.CancelOrFinishOrder(false, true);

            //** 2. Servíruji platby
            if (resultObjednavka == null)
                return false;

            // When the server closes the table because nothing is left to pay, the user is told,
            // the page closes and false is returned without opening payment.
            if (resultObjednavka.StulSeRusi)
            {
                await _toastService.ShowAlert("Není možné provést platbu.Na stole nezbylo žádné množství.Stůl se uzavírá.");
                await Navigation.PopAsync();
                return false;
            }

            TaskCompletionSource<bool> taskCompletionSource = new TaskCompletionSource<bool>();
            // The payment page gets the unrounded and the rounded amount from the completion
            // result and reports through the completion source whether payment went through.
            PaymentPage paymentPage = new PaymentPage(viewModel.IdStul, resultObjednavka.PlatbaCastkaNezaok, resultObjednavka.PlatbaCastkaZaok, false, taskCompletionSource);
            await Navigation.PushAsync(paymentPage);
            // The order is already completed and the server holds the table in payment, so a
            // payment left without paying is cancelled there, which releases the table, and the
            // table page closes either way.
            if (!await taskCompletionSource.Task)
            {
                viewModel.IsBusy = true;
                viewModel.BusyText = "Rušení platby";
                await _apiService.ZruseniPlatby(new ZruseniPlatbyRequest { IdStul = viewModel.IdStul });
                viewModel.BusyText = null;
                viewModel.IsBusy = false;
            }
            // The table page is closed after payment whether it was paid or cancelled, and true is
            // returned in both cases.
            await Navigation.PopAsync();
            return true;
        }
    }
}
