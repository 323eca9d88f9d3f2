/*
 * View model for a payment page. It shows the amount due and the amount paid, splits the payment
 * between cash and card, applies discount coupons, EANs and loyalty points through the API
 * service, and completes the payment. Discount and points calls pass the server's result to
 * kartaResultUpdate, which refreshes the amounts and the discount lists and resets the cash/card
 * split. zaplatit asks the API to complete the payment. If a card part remains, it sends a
 * terminal request over MessagingCenter and waits on taskCompletion, which cardPaymentProgress
 * resolves from progress messages. It then prints bons and receipts, pops the page and raises
 * OnPaymentCompleted. IdStul must be set before paying or applying a discount, because both read
 * IdStul.Value.
 */
using MelriVan.Common;
using MelriVan.Helpers;
using MelriVan.Models.Api;
using MelriVan.Models.Core;
using MelriVan.Reports;
using MelriVan.Services;
using MelriVan.Services.Interface;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace MelriVan.Pages.Payment
{
    public class PaymentViewModel : BaseViewModel
    {
        /// <summary>
        /// Row shown in PaymentCardList, built by kartaResultUpdate from each returned coupon whose
        /// KuponTyp is not "S"; Id holds the coupon's IdKupon and Type its KuponTyp.
        /// </summary>
        public class PaymentCard
        {
            public int Id { get; set; }
            public string Caption { get; set; }
            public string Type { get; set; }
        }
        /// <summary>
        /// Argument object for ApplyDiscountCommand; applyDiscount copies each field one to one
        /// into AplikovatSlevuRequest, with Zrusit going to ZrusitSlevu.
        /// </summary>
        public class Discount
        {
            public int? IdKupon { get; set; }
            public string Ean { get; set; }
            public decimal? Hodnota { get; set; }
            public bool Zrusit { get; set; }
        }
        /// <summary>
        /// Created anew for each card payment in zaplatit and resolved by cardPaymentProgress, true
        /// on PaymentOk and false on PaymentError; while it is null or already completed, progress
        /// messages are ignored.
        /// </summary>
        private TaskCompletionSource<bool> taskCompletion;

        /// <summary>
        /// Both events are raised with a null sender and null arguments; OnPaymentCompleted fires
        /// after the page is popped, OnPaymentCanceled before it.
        /// </summary>
        public event EventHandler OnPaymentCompleted;
        public event EventHandler OnPaymentCanceled;

        IToast _toastService { get; }
        IApiService _apiService { get; }

        /// <summary>
        /// Backing fields for the commands below; each command is created on first read of its
        /// property and then reused.
        /// </summary>
        private ICommand _zrusitPlatbu;
        private ICommand _zaplatit;
        private ICommand _addEan;
        private ICommand _deleteEan;
        private ICommand _applyDiscount;


        public ICommand ZrusitPlatbu
        {
            get
            {
                return _zrusitPlatbu ?? (_zrusitPlatbu = new Command(zrusitPlatbu));
            }
        }
        public ICommand ZaplatitCommand
        {
            get
            {
                return _zaplatit ?? (_zaplatit = new Command(zaplatit));
            }
        }
        public ICommand AddEanCommand
        {
            get
            {
                return _addEan ?? (_addEan = new AsyncCommand(AddEan));
            }
        }
        public ICommand DeleteEanCommand
        {
            get
            {
                return _deleteEan ?? (_deleteEan = new AsyncCommand(deleteEan));
            }
        }
        public ICommand ApplyDiscountCommand
        {
            get
            {
                // The lambda awaits applyDiscount so the command can take a Discount parameter;
                // the bool it returns is discarded here.
                return _applyDiscount ?? (_applyDiscount = new Command(async (x) => await applyDiscount(x)));
            }
        }
        private async void zrusitPlatbu()
        {
            OnPaymentCanceled?.Invoke(null, null);
            await App.Current.MainPage.Navigation.PopAsync();
        }

        /// <summary>
        /// Resolves the toast and API services, sets the starting panel layout (discount and free
        /// discount panels shown, loyalty panel hidden) and subscribes this instance to card
        /// terminal progress messages.
        /// </summary>
        public PaymentViewModel()
        {
            _toastService = DependencyService.Resolve<IToast>();
            _apiService = DependencyService.Resolve<IApiService>();
            SlevyPanelVisible = true;
            VernostniPanelVisible = false;
            VolneSlevyPanelVisible = true;
            UplatnitBodyEnabled = true;
            MessagingCenter.Subscribe<CardPaymentProgressMessage>(this, "CardPaymentProgressMessage", cardPaymentProgress);
        }

        private bool _slevyPanelVisible;
        public bool SlevyPanelVisible
        {
            get => _slevyPanelVisible;
            set => SetProperty(ref _slevyPanelVisible, value);
        }

        private bool _vernostniPanelVisible;
        public bool VernostniPanelVisible
        {
            get => _vernostniPanelVisible;
            set => SetProperty(ref _vernostniPanelVisible, value);
        }

        private bool _volneSlevyPanelVisible;
        public bool VolneSlevyPanelVisible
        {
            get => _volneSlevyPanelVisible;
            set => SetProperty(ref _volneSlevyPanelVisible, value);
        }


        #region Hodnoty

        private decimal? _cenaZaPolozky;
        public decimal? CenaZaPolozky
        {
            get => _cenaZaPolozky;
            set => SetProperty(ref _cenaZaPolozky, value);
        }

        private decimal? _sumaSlev;
        public decimal? SumaSlev
        {
            get => _sumaSlev;
            set => SetProperty(ref _sumaSlev, value);
        }

        private decimal? _kUhrade;
        /// <summary>
        /// Vratit and VratitColor are computed from KUhrade, so both are re-announced on every
        /// change.
        /// </summary>
        public decimal? KUhrade
        {
            get => _kUhrade;
            set
            {
                SetProperty(ref _kUhrade, value);
                OnPropertyChanged("Vratit");
                OnPropertyChanged("VratitColor");
            }
        }

        private decimal? _uhrada;
        private string _uhradaString;
        /// <summary>
        /// The text mirror is written before SetProperty so that listeners to UhradaString read the
        /// new value; a null amount gives an empty string, as Nullable.ToString does.
        /// </summary>
        public decimal? Uhrada
        {
            get => _uhrada;
            set
            {
                _uhradaString = value.ToString();
                SetProperty(ref _uhrada, value);
                OnPropertyChanged("UhradaString");
                OnPropertyChanged("Vratit");
            }
        }
        /// <summary>
        /// Text parsed with the current culture updates the number; text that does not parse leaves
        /// the number unchanged, and the stored text is then rewritten from the current number, so
        /// the entry shows the last valid amount again (when the number is still null, the text is
        /// not touched).
        /// </summary>
        public string UhradaString
        {
            get => _uhradaString;
            set
            {
                Decimal val;
                if (Decimal.TryParse(value, out val))
                {
                    _uhrada = val;
                    OnPropertyChanged("Uhrada");
                }
                if (_uhrada != null)
                    SetProperty(ref _uhradaString, _uhrada.Value.ToString());
            }
        }

        private decimal? _platbaKarta;
        private string _platbaKartaString;
        public decimal? PlatbaKarta
        {
            get => _platbaKarta;
            set
            {
                // Negative amounts are clamped to zero, e.g. -5 becomes 0; null compares false and
                // stays null.
                if (value < 0) value = 0;
                _platbaKartaString = value.ToString();
                SetProperty(ref _platbaKarta, value);
                OnPropertyChanged("PlatbaKartaString");
                OnPropertyChanged("Vratit");
            }
        }
        /// <summary>
        /// Same scheme as UhradaString, with parsed negatives clamped to 0 before they reach the
        /// number.
        /// </summary>
        public string PlatbaKartaString
        {
            get => _platbaKartaString;
            set
            {
                Decimal vala;
                if (Decimal.TryParse(value, out vala))
                {
                    if (vala < 0) vala = 0;
                    _platbaKarta = vala;
                    OnPropertyChanged("PlatbaKarta");
                }
                if (_platbaKarta != null)
                    SetProperty(ref _platbaKartaString, _platbaKarta.Value.ToString());
            }
        }

        private decimal? _platbaHotovost;
        private string _platbaHotovostString;
        public decimal? PlatbaHotovost
        {
            get => _platbaHotovost;
            set
            {
                if (value < 0) value = 0;
                _platbaHotovostString = value.ToString();
                SetProperty(ref _platbaHotovost, value);
                OnPropertyChanged("PlatbaHotovostString");
                OnPropertyChanged("Vratit");
            }
        }
        public string PlatbaHotovostString
        {
            get => _platbaHotovostString;
            set
            {
                Decimal vala;
                if (Decimal.TryParse(value, out vala))
                {
                    if (vala < 0) vala = 0;
                    _platbaHotovost = vala;
                    OnPropertyChanged("PlatbaHotovost");
                }
                if (_platbaHotovost != null)
                    SetProperty(ref _platbaHotovostString, _platbaHotovost.Value.ToString());
            }
        }

        /// <summary>
        /// Exactly one of the two backgrounds is LightGray, marking whichever method HotoveSelected
        /// currently chooses.
        /// </summary>
        public Color PlatbaHotovostBgColor
        {
            get => HotoveSelected ? Color.LightGray : Color.Transparent;
        }
        public Color PlatbaKartouBgColor
        {
            get => HotoveSelected ? Color.Transparent : Color.LightGray;
        }

        private bool _hotoveSelected;
        public bool HotoveSelected
        {
            get => _hotoveSelected;
            set
            {
                // Both background colours depend on this flag, so both are re-announced.
                SetProperty(ref _hotoveSelected, value);
                OnPropertyChanged("PlatbaHotovostBgColor");
                OnPropertyChanged("PlatbaKartouBgColor");
            }
        }

        private decimal? _kUhradeNezaok;
        public decimal? KUhradeNezaok
        {
            get => _kUhradeNezaok;
            set => SetProperty(ref _kUhradeNezaok, value);
        }

        private decimal? _platba;
        public decimal? Platba
        {
            get => _platba;
            set
            {
                SetProperty(ref _platba, value);
                OnPropertyChanged("Vratit");
                OnPropertyChanged("VratitColor");
            }
        }

        /// <summary>
        /// Change to return: Platba minus KUhrade, or null when either is null. Example: Platba 500
        /// and KUhrade 420 give 80.
        /// </summary>
        public decimal? Vratit
        {
            get
            {
                if (Platba != null && KUhrade != null)
                    return Platba - KUhrade;
                return null;
            }
        }
        #endregion

        #region slevy

        public int? IdStul { get; set; }
        private int _slevaProcento;
        public int SlevaProcento
        {
            get => _slevaProcento;
            set => SetProperty(ref _slevaProcento, value);
        }

        private decimal _slevaCastka;
        public decimal SlevaCastka
        {
            get => _slevaCastka;
            set => SetProperty(ref _slevaCastka, value);
        }

        private decimal _slevovaKartaCastka;
        public decimal SlevovaKartaCastka
        {
            get => _slevovaKartaCastka;
            set => SetProperty(ref _slevovaKartaCastka, value);
        }

        private decimal _vernostniKartaCastka;
        public decimal VernostniKartaCastka
        {
            get => _vernostniKartaCastka;
            set => SetProperty(ref _vernostniKartaCastka, value);
        }

        private int _vernostniKartaPocet;
        public int VernostniKartaPocet
        {
            get => _vernostniKartaPocet;
            set => SetProperty(ref _vernostniKartaPocet, value);
        }

        public Color VratitColor
        {
            // A null Vratit compares false, so it shows black; only a negative difference shows
            // red.
            get => Vratit < 0 ? Color.Red : Color.Black;
        }

        private int m_SlevaV_BodyUplatnit = 0;
        public int M_SlevaV_BodyUplatnit
        {
            get => m_SlevaV_BodyUplatnit;
            set => SetProperty(ref m_SlevaV_BodyUplatnit, value);
        }

        private decimal _slevaZaBodyCastka;
        public decimal SlevaZaBodyCastka
        {
            get => _slevaZaBodyCastka;
            set => SetProperty(ref _slevaZaBodyCastka, value);
        }
        #endregion

        private ObservableCollection<PaymentCard> _paymentCardList;
        public ObservableCollection<PaymentCard> PaymentCardList
        {
            get => _paymentCardList;
            set => SetProperty(ref _paymentCardList, value);
        }

        private bool _uplatnitBodyEnabled;
        public bool UplatnitBodyEnabled
        {
            get => _uplatnitBodyEnabled;
            set => SetProperty(ref _uplatnitBodyEnabled, value);
        }

        private ObservableCollection<ResultPlatbaAkce> _akce;
        public ObservableCollection<ResultPlatbaAkce> Akce
        {
            get => _akce;
            set => SetProperty(ref _akce, value);
        }

        public bool CastecnaPlatba { get; set; }
        public bool NepodlehaEet { get; set; }

        private string _loadedEan;

        public string LoadedEan
        {
            get => _loadedEan;
            set => SetProperty(ref _loadedEan, value);
        }


        ResultPlatbaKuponOp _platbaKupon;
        public ResultPlatbaKuponOp PlatbaKupon
        {
            get => _platbaKupon;
            set => SetProperty(ref _platbaKupon, value);
        }

        public PaymentCard EanSelected { get; set; }

        public int? IdKupon { get; set; }

        public RunEnvironment Environment => AppPropRuntime.AppConfig.Environment;
        /// <summary>
        /// The environment label is shown only in the RC and Test environments.
        /// </summary>
        public bool EnvironmentLabelVisible => Environment.EnvironmentItem == EnvironmentEnum.RC || Environment.EnvironmentItem == EnvironmentEnum.Test;


        private bool _tiskUctenkyVisible;
        public bool TiskUctenkyVisible
        {
            get => _tiskUctenkyVisible;
            set
            {
                // The three texts below depend on this flag and on NetisknoutUctenku, so each
                // change re-announces all three.
                SetProperty(ref _tiskUctenkyVisible, value);
                OnPropertyChanged(nameof(TiskUctenkyText));
                OnPropertyChanged(nameof(PlatbaSsebouText));
                OnPropertyChanged(nameof(PlatbaNaMisteText));
            }
        }

        private bool _netisknoutUctenku;
        public bool NetisknoutUctenku
        {
            get => _netisknoutUctenku;
            set
            {
                SetProperty(ref _netisknoutUctenku, value);
                OnPropertyChanged(nameof(TiskUctenkyText));
                OnPropertyChanged(nameof(PlatbaSsebouText));
                OnPropertyChanged(nameof(PlatbaNaMisteText));
            }
        }
        public string TiskUctenkyText
        {
            get => !NetisknoutUctenku ? "S účtenkou" : "Bez účtenky";
        }
        public string PlatbaSsebouText
        {
            // Without the receipt toggle visible, the plain text is used whatever
            // NetisknoutUctenku holds.
            get => TiskUctenkyVisible ? (!NetisknoutUctenku ? "Platba S sebou s účtenkou" : "Platba S sebou bez účtenky") : "Platba S sebou";
        }
        public string PlatbaNaMisteText
        {
            get => TiskUctenkyVisible ? (!NetisknoutUctenku ? "Platba na místě s účtenkou" : "Platba na místě bez účtenky") : "Platba na místě";
        }

        /// <summary>
        /// Switches the selected method only when it actually changes. The whole Uhrada moves to
        /// the newly chosen method only if that method holds null or 0; an existing split is kept.
        /// Example: Uhrada 300 with cash 0 and card 300, choosing cash gives cash 300 and card 0;
        /// with cash 100 and card 200, only the colours change.
        /// </summary>
        public void CalculateHotoveKartou(bool bNewHotovoSelected)
        {
            if (HotoveSelected != bNewHotovoSelected)
            {
                HotoveSelected = bNewHotovoSelected;
                if (HotoveSelected)
                {
                    if (PlatbaHotovost == null || PlatbaHotovost.Value == 0)
                    {
                        PlatbaHotovost = Uhrada;
                        PlatbaKarta = 0;
                    }
                }
                else
                {
                    if (PlatbaKarta == null || PlatbaKarta.Value == 0)
                    {
                        PlatbaHotovost = 0;
                        PlatbaKarta = Uhrada;
                    }
                }
            }
        }
        /// <summary>
        /// Handles a finished edit of Uhrada. An amount below KUhrade, or none, is raised to
        /// KUhrade; otherwise it is rounded to two places. Example: KUhrade 420 and input 400 give
        /// 420; input 450.456 gives 450.46. The whole amount then goes to the selected method.
        /// </summary>
        public void UhradaUserSet()
        {
            Uhrada = Uhrada < KUhrade || Uhrada == null ? KUhrade : Math.Round(Uhrada.Value, 2);
            // Reformats the entry with two decimals, so 420 appears as 420.00 in an
            // invariant-style culture.
            UhradaString = Uhrada.Value.ToString("0.00");
            if (HotoveSelected && Uhrada != null)
            {
                PlatbaHotovost = Uhrada;
                PlatbaKarta = 0;
            }
            else if (!HotoveSelected && Uhrada != null)
            {
                PlatbaHotovost = 0;
                PlatbaKarta = Uhrada;
            }
            else
            {
                PlatbaHotovost = 0;
                PlatbaKarta = 0;
            }
        }
        /// <summary>
        /// Caps the cash part at Uhrada and rounds it to two places, then puts the rest on the
        /// card. Example: Uhrada 500 and cash 700 give cash 500 and card 0; cash 120.333 gives cash
        /// 120.33 and card 379.67.
        /// </summary>
        public void PlatbaHotovostUserSet()
        {
            PlatbaHotovost = PlatbaHotovost > Uhrada || PlatbaHotovost == null ? Uhrada : Math.Round(PlatbaHotovost.Value, 2);
            PlatbaHotovostString = PlatbaHotovost.Value.ToString("0.00");
            PlatbaKarta = Uhrada == null || PlatbaHotovost == null ? null : (Uhrada - PlatbaHotovost);

        }
        /// <summary>
        /// Mirror of PlatbaHotovostUserSet: the card part is capped at Uhrada and rounded, and cash
        /// gets the rest.
        /// </summary>
        public void PlatbaKartaUserSet()
        {
            PlatbaKarta = PlatbaKarta > Uhrada || PlatbaKarta == null ? Uhrada : Math.Round(PlatbaKarta.Value, 2);
            PlatbaKartaString = PlatbaKarta.Value.ToString("0.00");
            PlatbaHotovost = Uhrada == null || PlatbaKarta == null ? null : (Uhrada - PlatbaKarta);
        }
        /// <summary>
        /// Command handler that ignores any parameter other than a PaymentTypeEnum. Uhrada,
        /// KUhrade, PlatbaKarta, PlatbaHotovost and IdStul must all hold values here. Uhrada minus
        /// KUhrade, the amount paid above what is due, is sent as both dyskoHrube and dyskoCiste.
        /// Example: KUhrade 420 and Uhrada 450 send 30.
        /// </summary>
        private async void zaplatit(object obj)
        {
            if (!(obj is PaymentTypeEnum item)) return;
            var requestDokoncovaniPlatby = new DokonceniPlatbyRequest
            {
                idstul = IdStul.Value,
                prodejsebou = item == PaymentTypeEnum.PlatbaSSebou,
                zaokrouhlit = true,
                dyskoHrube = (Uhrada.Value - KUhrade.Value),
                dyskoCiste = (Uhrada.Value - KUhrade.Value),
                platbaUhrada = Uhrada.Value,
                platbaKarta = PlatbaKarta.Value,
                platbaHotovost = PlatbaHotovost.Value,
                netisknout = NetisknoutUctenku
            };
            // The busy overlay covers only the API call and is cleared before its result is
            // checked.
            BusyText = "Dokončování platby";
            IsBusy = true;
            var resultDokonceni = await _apiService.DokonceniPlatby(requestDokoncovaniPlatby);
            BusyText = null;
            IsBusy = false;
            // If the completion call fails, the method returns without a message and the page
            // stays open.
            if (!resultDokonceni.IsSuccess)
            {
                return;
            }

            // The terminal is used only when part of the payment is on the card; cash-only
            // payments go straight to printing.
            if (requestDokoncovaniPlatby.platbaKarta > 0 && resultDokonceni.IsSuccess)
            {
                BusyText = "Platba na terminálu";
                IsBusy = true;
                taskCompletion = new TaskCompletionSource<bool>();
                // The tip goes to the card only when the card part is larger than it; a card part
                // of a mostly cash payment is charged without tip.
                decimal spropitneKartou = requestDokoncovaniPlatby.platbaKarta > requestDokoncovaniPlatby.dyskoCiste ? requestDokoncovaniPlatby.dyskoCiste : 0;
                // Example: card 450 with dyskoCiste 30 sends Amount 420 and TipAmount 30; card 20
                // with dyskoCiste 30 sends Amount 20 and TipAmount 0.
                MessagingCenter.Send<CardPaymentRequestMessage>(new CardPaymentRequestMessage
                {
                    Amount = (double)(requestDokoncovaniPlatby.platbaKarta - spropitneKartou),
                    TipAmount = (double)spropitneKartou
                }, "CardPaymentRequestMessage");
                // Execution resumes only when cardPaymentProgress sets the result from a PaymentOk
                // or PaymentError message.
                bool bSuccess = await taskCompletion.Task;
                BusyText = null;
                IsBusy = false;
                // After a card failure, printing and navigation are skipped, even though the
                // completion call to the API has already succeeded.
                if (!bSuccess)
                    return;
            }

            // This async void call is not awaited, so bon printing continues alongside receipt
            // printing and the navigation below once it reaches its first await.
            StulObjednavkaNeboPlatbaBonyTisk(resultDokonceni.BonyData);

            //Zpracování tisku dokladů po provedení operace
            var clientInfo = ClientCoreBase.This.CisnikAppSessionInfo;
            // The receipt report is looked up under printer id 0, and receipts are printed here
            // only when that report's PrintWhere is Klient.
            var rpt = clientInfo.ReportsCollection.ReportItemFind(ReportTypeEnum.Uctenka, 0);
            if (resultDokonceni.Uctenky != null && resultDokonceni.Uctenky.Count > 0 && rpt != null && rpt.PrintWhere == ReportPrintWhereEnum.Klient)
            {
                // Splits the flat record list into documents: each record whose first field is 9
                // opens a new document, and the records after it join that document. Example:
                // records starting 9, a, b, 9, c become two documents, [9, a, b] and [9, c].
                var docsCollection = new List<List<object[]>>();
                List<object[]> doc = null;
                foreach (var rec in resultDokonceni.Uctenky)
                {
                    if ((int)rec[0] == 9)
                    {
                        doc = new List<object[]>(32);
                        docsCollection.Add(doc);
                    }
                    doc.Add(rec);
                }

                //Tisk dokladů dle konfigurace
                foreach (var dokladData in docsCollection)
                {
                    // Each document is printed once with the venue logo; a print error is shown as
                    // an alert but does not stop the other documents or the completion.
                    AppException ex = await rpt.Print(dokladData, 1, clientInfo.Provozovna.LogoImage);
                    if (ex != null)
                        await _toastService.ShowAlert($"Chyba při tisku: {ex.GetAllMessages()}");
                }
            }

            // The page is popped before OnPaymentCompleted is raised, so handlers run after
            // navigation back.
            _toastService.Show("Platba provedena");
            await App.Current.MainPage.Navigation.PopAsync();
            OnPaymentCompleted?.Invoke(null, null);
        }

        /// <summary>
        /// Turns terminal progress into busy text or a result. Info, Started, Register and
        /// TransactionRequest only change BusyText. PaymentOk shows a toast and resolves true;
        /// PaymentError shows an alert with any message and resolves false. Other types are
        /// ignored. TrySetResult leaves an already set result unchanged.
        /// </summary>
        private void cardPaymentProgress(CardPaymentProgressMessage progressMessage)
        {
            // Every payment page's view model stays subscribed until it is collected, so only the one
            // whose card payment is pending reacts.
            if (taskCompletion == null || taskCompletion.Task.IsCompleted)
                return;
            string sOutput = "";
            switch (progressMessage.ProgressType)
            {
                case CardPaymentProgressTypeEnum.PaymentInfo:
                    sOutput += "Info: ";
                    if (!string.IsNullOrEmpty(progressMessage.Message))
                        sOutput += progressMessage.Message;
                    BusyText = sOutput;
                    return;
                case CardPaymentProgressTypeEnum.PaymentStarted:
                    sOutput += "Platba kartou zahájena. ";
                    BusyText = sOutput;
                    return;
                case CardPaymentProgressTypeEnum.PaymentRegister:
                    sOutput += "Registrace transakce. ";
                    BusyText = sOutput;
                    return;
                case CardPaymentProgressTypeEnum.PaymentTransactionRequest:
                    sOutput += "Požadavek na platbu kartou. ";
                    BusyText = sOutput;
                    return;
                case CardPaymentProgressTypeEnum.PaymentOk:
                    sOutput += "Platba kartou úspěšně provedena. ";
                    _toastService.Show(sOutput);
                    taskCompletion.TrySetResult(true);
                    return;
                case CardPaymentProgressTypeEnum.PaymentError:
                    sOutput += "Platba kartou nebyla provedena. ";
                    if (!string.IsNullOrEmpty(progressMessage.Message))
                        sOutput += progressMessage.Message;
                    _toastService.ShowAlert(sOutput);
                    taskCompletion.TrySetResult(false);
                    return;
                default:
                    return;
            }
        }

        /// <summary>
        /// Returns false when the parameter is not a Discount, or when the API fails or returns no
        /// PlatbaKuponOp; otherwise it refreshes the amounts, picks panels from the coupon type and
        /// returns true. AddEan and deleteEan call it directly and then adjust panels themselves.
        /// </summary>
        private async Task<bool> applyDiscount(object obj)
        {
            if (!(obj is Discount discount)) return false;
            BusyText = "Načítání";
            IsBusy = true;
            var resultKupon = await _apiService.AplikovatSlevu(new AplikovatSlevuRequest
            {
                ZrusitSlevu = discount.Zrusit,
                Ean = discount.Ean,
                Hodnota = discount.Hodnota,
                IdKupon = discount.IdKupon,
                IdStul = IdStul.Value
            });
            BusyText = null;
            IsBusy = false;
            if (!resultKupon.IsSuccess || resultKupon.PlatbaKuponOp == null)
                return false;
            // With false, kartaResultUpdate also rebuilds the coupon and action lists, not just
            // the amounts.
            kartaResultUpdate(resultKupon.PlatbaKuponOp, false);
            // A "V" result switches to the loyalty panel; any other type shows the discount panel.
            if (resultKupon.PlatbaKuponOp.KuponTyp == "V")
            {
                VernostniPanelVisible = true;
                SlevyPanelVisible = false;
            }
            else
            {
                VernostniPanelVisible = false;
                SlevyPanelVisible = true;
            }
            // Puts the whole new KUhrade on the selected method; this replaces any split entered
            // before the discount.
            if (HotoveSelected)
            {
                PlatbaHotovost = KUhrade;
                PlatbaKarta = 0;
            }
            else
            {
                PlatbaHotovost = 0;
                PlatbaKarta = KUhrade;
            }
            // The free discount panel stays open when nothing is applied, when the result type is
            // "S", or when the only coupon is of type "S"; any other coupon set hides it.
            if (resultKupon.PlatbaKuponOp.Kupony == null ||
                resultKupon.PlatbaKuponOp.Kupony.Count == 0 ||
                resultKupon.PlatbaKuponOp.KuponTyp == "S" ||
                (resultKupon.PlatbaKuponOp.Kupony.Count == 1 && resultKupon.PlatbaKuponOp.Kupony[0].KuponTyp == "S"))
            {
                VolneSlevyPanelVisible = true;
            }
            else
                VolneSlevyPanelVisible = false;
            return true;
        }

        /// <summary>
        /// Refreshes the page from a server result. SlevaCastka and SlevaProcento are zeroed first
        /// in both modes, so a points change (jeBodyZmena true) leaves them at 0 and only updates
        /// the amounts. Otherwise the coupon lists and discount fields are rebuilt as well. It ends
        /// by putting the whole Uhrada on the selected method.
        /// </summary>
        private void kartaResultUpdate(ResultPlatbaKuponOp result, Boolean jeBodyZmena)
        {
            bool slevaNaStule = false;
            decimal slevaNaKarty = 0;
            SlevaCastka = 0;
            SlevaProcento = 0;
            CenaZaPolozky = result.CastkaBezSlev;
            SumaSlev = result.CastkaSlevyStul;
            KUhradeNezaok = result.PlatbaCastkaNezaok;
            KUhrade = result.PlatbaCastkaZaok;
            // Uhrada is reset to the new due amount, discarding any overpayment the user had
            // entered.
            Uhrada = KUhrade;
            if (jeBodyZmena)
            {
                KUhrade = result.PlatbaCastkaZaok;
            }
            else
            {
                // CastkaSlevyStul is a negative amount; if its size is above the undiscounted
                // price, the amount due and the amount to pay are set to zero. Example: discounts
                // -120 on a 100 bill give KUhrade 0.
                if ((-1 * result.CastkaSlevyStul) > result.CastkaBezSlev)
                {
                    _toastService.ShowAlert("Slevy na účtu jsou větší než hrazená částka.");
                    KUhrade = 0;
                    Uhrada = KUhrade;
                }
                else
                {
                    KUhrade = result.PlatbaCastkaZaok;
                }
                // Both lists are cleared in place before refilling, so bound views empty even
                // where the collection is later replaced.
                if (Akce != null)
                    Akce.Clear();
                if (PaymentCardList != null)
                    PaymentCardList.Clear();
                // For a "V" result the coupon id is kept so deleteEan can cancel it, and Akce is
                // replaced with the returned actions.
                if (result.KuponTyp == "V")
                {
                    IdKupon = result.IdKupon;
                    Akce = new ObservableCollection<ResultPlatbaAkce>(result.Akce);
                }
                else
                {
                    // For any other type there is no coupon id to cancel. An "S" coupon sets the
                    // percent (Convert.ToInt32 rounds half to even, so 12.5 gives 12) and the
                    // amount; if there are several, the last wins. Other coupons become
                    // PaymentCard rows and their amounts are summed. Example: S at 10% and 50 plus
                    // two cards at 20 and 30 give 10, 50 and SlevovaKartaCastka 50.
                    IdKupon = null;
                    if (PaymentCardList == null)
                        PaymentCardList = new ObservableCollection<PaymentCard>();
                    if (result.Kupony != null)
                    {
                        foreach (var item in result.Kupony)
                        {
                            if (item.KuponTyp == "S")
                            {
                                slevaNaStule = true;
                                SlevaProcento = Convert.ToInt32(item.SlevaProcento.GetValueOrDefault());
                                SlevaCastka = item.SlevaCastka;
                            }
                            else
                            {
                                PaymentCardList.Add(new PaymentCard
                                {
                                    Caption = item.Nazev,
                                    Id = item.IdKupon,
                                    Type = item.KuponTyp
                                });
                                slevaNaKarty += item.SlevaCastka;
                            }
                        }
                    }

                    if (!slevaNaStule)
                    {
                        SlevaProcento = 0;
                        SlevaCastka = 0;
                    }
                    SlevovaKartaCastka = slevaNaKarty;
                }
            }
            if (HotoveSelected)
            {
                PlatbaHotovost = Uhrada;
                PlatbaKarta = 0;
            }
            else
            {
                PlatbaHotovost = 0;
                PlatbaKarta = Uhrada;
            }
        }

        /// <summary>
        /// Applies the typed EAN as a new discount; on success it hides the free discount panel,
        /// overriding what applyDiscount chose, and clears the entry.
        /// </summary>
        public async Task<bool> AddEan()
        {
            var result = await applyDiscount(new Discount { Zrusit = false, Ean = LoadedEan });
            if (result)
            {
                VolneSlevyPanelVisible = false;
                LoadedEan = "";
                return true;
            }
            return false;
        }
        /// <summary>
        /// Cancels the current discount using the typed EAN and the remembered IdKupon; on success
        /// it returns to the discount panel and clears the entry.
        /// </summary>
        private async Task<bool> deleteEan()
        {
            var result = await applyDiscount(new Discount { Zrusit = true, Ean = LoadedEan, IdKupon = IdKupon });
            if (result)
            {
                VernostniPanelVisible = false;
                SlevyPanelVisible = true;
                LoadedEan = "";
                return true;
            }
            return false;
        }

        /// <summary>
        /// Prints order bons on client-side printers. A record whose first field is 7 starts a bon,
        /// with its printer id in field 16. The bon is collected only when a Bon report for that
        /// printer prints on Klient; otherwise records up to the next such record are dropped.
        /// Example: 7(p1, client), x, 7(p2, not client), y gives [[7, x]].
        /// </summary>
        private async void StulObjednavkaNeboPlatbaBonyTisk(List<object[]> bonyData)
        {
            var reports = ClientCoreBase.This.CisnikAppSessionInfo.ReportsCollection;
            if (bonyData == null || bonyData.Count == 0)
                return;

            List<List<object[]>> bonyCollection = new List<List<object[]>>();

            List<object[]> bon = null;
            int idTiskarny;
            ReportItem rpt = null;
            AppException aEx = null;

            //Vyseparuj bony určené k tisku na konkrétní stojánky
            foreach (var rec in bonyData)
            {
                if ((int)rec[0] == 7)
                {
                    idTiskarny = (int)rec[16];
                    rpt = reports.ReportItemFind(ReportTypeEnum.Bon, idTiskarny);

                    if (rpt != null && rpt.PrintWhere == ReportPrintWhereEnum.Klient)
                    {
                        bon = new List<object[]>(24);
                        bonyCollection.Add(bon);
                    }
                    else
                        rpt = null;
                }

                //Pokud je rpt==null pro bon -> stojanek neni urcen do tistu !
                if (rpt != null)
                    bon.Add(rec);
            }

            //Tisk bonů
            if (bonyCollection.Count > 0)
            {
                foreach (var bony in bonyCollection)
                {
                    // The report is looked up again from the first record of each group, which is
                    // the record that opened it; an error shown as an alert does not stop the
                    // remaining groups.
                    idTiskarny = (int)bony[0][16];
                    rpt = reports.ReportItemFind(ReportTypeEnum.Bon, idTiskarny);

                    if (rpt != null && rpt.PrintWhere == ReportPrintWhereEnum.Klient)
                        aEx = await rpt.Print(bony, 1, null);
                    if (aEx != null)
                        await _toastService.ShowAlert(aEx.GetAllMessages());
                }
            }
        }
        /// <summary>
        /// Applies or removes (add flag) loyalty points for one action and returns false on
        /// failure. On success, kartaResultUpdate runs with true, so only the amounts and split
        /// change, and Akce is replaced from the result.
        /// </summary>
        public async Task<bool> UplatnitBodyAkce(ResultPlatbaAkce akce, bool add)
        {
            BusyText = "Uplatňování";
            IsBusy = true;
            var requestSlevuVBody = new PlatbaUplatnitBodyRequest
            {
                IdAkce = akce.IdAkce,
                IdStul = IdStul,
                PlatbaPolozekUplatnit = akce.PlatbaPolozekUplatnit,
                UplatnitMaxMozno = akce.UplatnitMaxMozno,
                Pridat = add
            };

            var resultSlevyVBody = await _apiService.PlatbaUplatnitBody(requestSlevuVBody);

            BusyText = null;
            IsBusy = false;
            if (!resultSlevyVBody.IsSuccess || resultSlevyVBody.PlatbaKuponOp == null)
                return false;
            kartaResultUpdate(resultSlevyVBody.PlatbaKuponOp, true);
            // Zobrazeni akci na kterych se uplatnovaly body
            Akce.Clear();
            // When the result carries no actions, Akce stays as the emptied collection.
            if (resultSlevyVBody.PlatbaKuponOp.Akce != null)
                Akce = new ObservableCollection<ResultPlatbaAkce>(resultSlevyVBody.PlatbaKuponOp.Akce);
            return true;
        }
    }
}
