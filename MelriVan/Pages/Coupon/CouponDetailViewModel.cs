/*
 * A view model for a coupon/card detail screen that loads the coupon by IdEan through IApiService,
 * shows its data in bindable properties and toggles which sections are visible. InfoRefresh resets
 * visibility, shows a busy state around the API call, copies the response into properties and
 * stores idKupon and kartaTS. Activate sends the stored idKupon with the trimmed Email and then
 * calls InfoRefresh again, so a successful InfoRefresh must come before Activate. Both commands
 * pass their parameter through and discard the bool results.
 */
using Xamarin.Forms;
using MelriVan.Services.Interface;
using MelriVan.Models.Api;
using System.Threading.Tasks;
using System.Windows.Input;
using MelriVan.Models.Core;
using System.Runtime.CompilerServices;

namespace MelriVan.Pages.Coupon
{
    public class CouponDetailViewModel : BaseViewModel
    {
        IToast _toastService { get; }
        IApiService _apiService { get; }

        /// <summary>
        /// Created on first read and cached, so bindings always get the same Command instance; the
        /// parameter is passed on so InfoRefresh can focus an Entry.
        /// </summary>
        private ICommand _infoRefresh;
        public ICommand InfoRefreshCommand
        {
            get
            {
                return _infoRefresh ??
                       (_infoRefresh = new Command(async x => await InfoRefresh(x)));
            }
        }

        private ICommand _activate;
        public ICommand ActivateCommand
        {
            get
            {
                return _activate ??
                       (_activate = new Command(async x => await Activate(x)));
            }
        }

        /// <summary>
        /// These six decimal? values are assigned only when the response has kartaTS "VA"; for any
        /// other card they keep whatever the previous load set.
        /// </summary>
        private decimal? obratMesicTento;
        public decimal? ObratMesicTento
        {
            get { return obratMesicTento; }
            set { SetProperty(ref obratMesicTento, value); }
        }

        private decimal? obratMesicPredchozi;
        public decimal? ObratMesicPredchozi
        {
            get { return obratMesicPredchozi; }
            set { SetProperty(ref obratMesicPredchozi, value); }
        }

        private decimal? obratKvartalTento;
        public decimal? ObratKvartalTento
        {
            get { return obratKvartalTento; }
            set { SetProperty(ref obratKvartalTento, value); }
        }

        private decimal? obratKvartalPredchozi;
        public decimal? ObratKvartalPredchozi
        {
            get { return obratKvartalPredchozi; }
            set { SetProperty(ref obratKvartalPredchozi, value); }
        }

        private decimal? obratRokTento;
        public decimal? ObratRokTento
        {
            get { return obratRokTento; }
            set { SetProperty(ref obratRokTento, value); }
        }

        private decimal? obratRokPredchozi;
        public decimal? ObratRokPredchozi
        {
            get { return obratRokPredchozi; }
            set { SetProperty(ref obratRokPredchozi, value); }
        }

        private string obratovaSlevaTypNazev;
        public string ObratovaSlevaTypNazev
        {
            get { return obratovaSlevaTypNazev; }
            set { SetProperty(ref obratovaSlevaTypNazev, value); }
        }

        private int? slevaProc;
        public int? SlevaProc
        {
            get { return slevaProc; }
            set { SetProperty(ref slevaProc, value); }
        }

        private string obratovaSlevaUrovenNazev;
        public string ObratovaSlevaUrovenNazev
        {
            get { return obratovaSlevaUrovenNazev; }
            set { SetProperty(ref obratovaSlevaUrovenNazev, value); }
        }

        private string typ;
        public string Typ
        {
            get { return typ; }
            // TypText is computed from typ and has no change notification of its own, so this
            // setter raises it as well.
            set { SetProperty(ref typ, value); OnPropertyChanged(nameof(TypText)); }
        }

        public string TypText
        {
            get
            {
                // Maps the one-letter code to display text, e.g. "C" gives "Voucher"; any other
                // code, including null, gives null.
                switch (typ)
                {
                    case "V": return "Věrnostní karta";
                    case "C": return "Voucher";
                    case "S": return "Sleva";
                    case "U": return "Neznámý typ karty";
                    default: return null;
                }
            }
        }

        private string stav;
        public string Stav
        {
            get { return stav; }
            // Stav doubles as the flag InfoRefresh checks for "G", and StavText is raised here
            // because it is derived from stav.
            set { SetProperty(ref stav, value); OnPropertyChanged(nameof(StavText)); }
        }

        public string StavText
        {
            get
            {
                // Same mapping scheme as TypText: known letters give text, anything else gives
                // null.
                switch (stav)
                {
                    case "G": return "Neaktivovaná karta";
                    case "A": return "Aktivní";
                    case "X": return "Zrušená";
                    case "U": return "Využita";
                    default: return null;
                }
            }
        }

        private string email;
        public string Email
        {
            get { return email; }
            set { SetProperty(ref email, value); }
        }

        private string kartaError;
        public string KartaError
        {
            get { return kartaError; }
            set { SetProperty(ref kartaError, value); }
        }

        private bool infoOKarteVisible;
        public bool InfoOKarteVisible
        {
            get { return infoOKarteVisible; }
            set { SetProperty(ref infoOKarteVisible, value); }
        }

        private bool aktivovatKartuVisible;
        public bool AktivovatKartuVisible
        {
            get { return aktivovatKartuVisible; }
            // OnlyCancelVisible is always the inverse of this flag, so its change is raised here
            // to keep both bindings in step.
            set { SetProperty(ref aktivovatKartuVisible, value); OnPropertyChanged(nameof(OnlyCancelVisible)); }
        }

        public bool OnlyCancelVisible
        {
            get { return !AktivovatKartuVisible; }
        }

        private bool errorVisible;
        public bool ErrorVisible
        {
            get { return errorVisible; }
            set { SetProperty(ref errorVisible, value); }
        }

        /// <summary>
        /// Set only by a successful InfoRefresh; until then idKupon is 0 and kartaTS is null, and
        /// Activate sends that idKupon as is.
        /// </summary>
        int idKupon;
        string kartaTS;

        /// <summary>
        /// Plain property without change notification; it must be set before InfoRefresh, which
        /// sends it as the lookup key.
        /// </summary>
        public string IdEan { get; set; }

        public CouponDetailViewModel()
        {
            _toastService = DependencyService.Resolve<IToast>();
            _apiService = DependencyService.Resolve<IApiService>();
        }

        public async Task<bool> InfoRefresh(object obj)
        {
            // All sections are hidden first so content from an earlier load is not shown while the
            // request runs.
            InfoOKarteVisible = false;
            AktivovatKartuVisible = false;
            ErrorVisible = false;

            BusyText = "Načítá se ...";
            IsBusy = true;

            var getKuponRes = await _apiService.GetKuponInfo(new GetKuponInfoRequest() { IdEan = IdEan });

            BusyText = null;
            IsBusy = false;

            // Typ, KartaError and ErrorVisible are set before the success check, so a failed
            // lookup still shows its type and error text. ErrorVisible depends only on whether
            // Error is non-empty, not on IsSuccess.
            Typ = getKuponRes.Typ;
            KartaError = getKuponRes.Error;
            ErrorVisible = !string.IsNullOrEmpty(getKuponRes.Error);

            if (!getKuponRes.IsSuccess)
            {
                return false;
            }

            idKupon = getKuponRes.IdKupon;
            kartaTS = getKuponRes.KartaTS;

            Typ = getKuponRes.Typ;
            Stav = getKuponRes.Stav;

            // State "G" shows the activation section; when the command parameter is an Entry it
            // also receives focus.
            if (Stav == "G") //Kartu je potreba aktivovat
            {
                AktivovatKartuVisible = true;

                if (obj is Entry) ((Entry)obj).Focus();
            }

            // Only for kartaTS "VA" is the info section shown and the figures copied.
            if (kartaTS == "VA") //Je vseobecna aktivni karta - muze mit zobrazena data
            {
                InfoOKarteVisible = true;

                ObratMesicTento = getKuponRes.ObratMesicTento;
                ObratMesicPredchozi = getKuponRes.ObratMesicPredchozi;

                ObratKvartalTento = getKuponRes.ObratKvartalTento;
                ObratKvartalPredchozi = getKuponRes.ObratKvartalPredchozi;

                ObratRokTento = getKuponRes.ObratRokTento;
                ObratRokPredchozi = getKuponRes.ObratRokPredchozi;

                ObratovaSlevaTypNazev = getKuponRes.ObratovaSlevaTypNazev;
                SlevaProc = getKuponRes.SlevaProc;
                ObratovaSlevaUrovenNazev = getKuponRes.ObratovaSlevaUrovenNazev;                
            }

            return true;
        }

        public async Task<bool> Activate(object obj)
        {
            // Trimmed before sending; a null Email stays null through the ?. operator.
            string email = this.Email?.Trim();

            var actRes = await _apiService.KuponAktivovat(new KuponAktivovatRequest() { IdKupon = idKupon, Email = email });

            // A failed activation returns false without changing any property, so nothing on
            // screen reports it.
            if (!actRes.IsSuccess)
                return false;

            // InfoRefresh sets this back to false at its start, so after the reload it is true
            // only when kartaTS is "VA".
            InfoOKarteVisible = true;

            // The reload picks up the new Stav and related data from the server; its result is
            // ignored, so Activate returns true even if this refresh fails.
            await InfoRefresh(obj);

            return true;
        }
    }
} 
