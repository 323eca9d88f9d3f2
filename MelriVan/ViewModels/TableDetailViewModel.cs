/*
 * Backs a table detail screen. It holds the selected group, subgroup and code ids with their
 * picker lists, the table's order history, and the table's own fields such as note, price, lock
 * and colour, most of them set through SetProperty so that bindings update. Several flags are
 * derived on read, and the setters of their source properties raise change events for them by
 * name, which keeps each flag in step with its source. Color here is the System.Drawing type
 * through the alias. BillOverviewCommand asks the API service for a bill preview of IdStul, and
 * CastkaSumaRefresh rebuilds TotalPrice from the working copy of table items.
 */
using System;
using MelriVan.Models.Api;
using MelriVan.Models.Core;
using MelriVan.Models.Pokladna;
using MelriVan.Services.Interface;
using MelriVan.Reports;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Xamarin.Forms;
using System.Drawing;
using System.Runtime.CompilerServices;
using Color = System.Drawing.Color;

namespace MelriVan.ViewModels
{
    public class TableDetailViewModel : BaseViewModel
    {
        #region Services
        /// <summary>
        /// Both services are resolved once in the constructor through DependencyService, and
        /// BillOverview calls them, so they need to be registered before this view model is
        /// created.
        /// </summary>
        IToast _toastService { get; }
        IApiService _apiService { get; }

        #endregion

        #region ICommands
        ICommand _billOverview;
        /// <summary>
        /// Created on first read and cached in _billOverview, so every binding gets the same
        /// Command instance.
        /// </summary>
        public ICommand BillOverviewCommand => _billOverview ?? (_billOverview = new Command(BillOverview));
        #endregion ICommands

        /// <summary>
        /// Sent as the table id in the bill preview request.
        /// </summary>
        public int IdStul { get; set; } //jen pro prujezd
        public int KodSelected
        {
            get => _kodSelected;
            set => SetProperty(ref _kodSelected, value);
        }
        private int _kodSelected;

        public int SkupinaSelected
        {
            get => _skupinaSelected;
            set => SetProperty(ref _skupinaSelected, value);
        }
        private int _skupinaSelected;

        public int PodskupinaSelected
        {
            get => _podskupinaSelected; 
            set => SetProperty(ref _podskupinaSelected, value);
        }
        private int _podskupinaSelected;

        public string TableNote
        {
            get => _tableNote;
            set => SetProperty(ref _tableNote, value);
        }
        private string _tableNote;

        public DateTime TableOpen
        {
            get => _tableOpen;
            set => SetProperty(ref _tableOpen, value);
        }
        private DateTime _tableOpen;

        public double Width
        {
            get => _width;
            set => SetProperty(ref _width, value);
        }
        private double _width;

        public double Height
        {
            get => _height;
            set => SetProperty(ref _height, value);
        }
        private double _height;

        public DateTime LastOrderDate
        {
            get => _lastOrderDate;
            set => SetProperty(ref _lastOrderDate, value);
        }
        private DateTime _lastOrderDate;

        public decimal TotalPrice
        {
            get => _totalPrice;
            set => SetProperty(ref _totalPrice, value);
        }
        private decimal _totalPrice;

        public bool HasLastOrder
        {
            get => LastOrder != null;
        }

        public StulPolozkaPohyb LastOrder
        {
            get => _lastOrder;
            set
            {
                SetProperty(ref _lastOrder, value);
                // HasLastOrder has no backing field, so its change is raised here after the new
                // order is stored.
                OnPropertyChanged(nameof(HasLastOrder));
            }
        }
        StulPolozkaPohyb _lastOrder;

        public int StulProdejTyp
        {
            get => _stulProdejTyp;
            set
            {
                SetProperty(ref _stulProdejTyp, value);
                // FinishOrderEnabled is false only when StulProdejTyp is 1; raising it here keeps
                // the bound control in step.
                OnPropertyChanged(nameof(FinishOrderEnabled));
            }
        }
        private int _stulProdejTyp;

        public bool FinishOrderEnabled
        {
            get => StulProdejTyp != 1;
        }

        #region Object Lists

        public ObservableCollection<StulPolozkaPohyb> CurrentOrderHistoryList
        {
            get => currentOrderHistoryList;
            set => SetProperty(ref currentOrderHistoryList, value);
        }
        ObservableCollection<StulPolozkaPohyb> currentOrderHistoryList;

        public StulPolozkaPohyb SeletedCurrentOrderHistoryList
        {
            get => _seletedCurrentOrderHistoryList;
            set => SetProperty(ref _seletedCurrentOrderHistoryList, value);
        }
        StulPolozkaPohyb _seletedCurrentOrderHistoryList;

        public ObservableCollection<StulPolozka> OrderHistoryList
        {
            get => orderHistoryList;
            set => SetProperty(ref orderHistoryList, value);
        }
        ObservableCollection<StulPolozka> orderHistoryList;

        public StulPolozka SeletedOrderHistoryList
        {
            get => _seletedOrderHistoryList;
            set => SetProperty(ref _seletedOrderHistoryList, value);
        }
        StulPolozka _seletedOrderHistoryList;

        public ObservableCollection<OrderSkupina> SkupinyList
        {
            get => skupinyList;
            set => SetProperty(ref skupinyList, value);
        }
        ObservableCollection<OrderSkupina> skupinyList;

        public ObservableCollection<OrderPodskupina> PodskupinyList
        {
            get => podskupinyList;
            set => SetProperty(ref podskupinyList, value);
        }
        ObservableCollection<OrderPodskupina> podskupinyList;

        public ObservableCollection<OrderKod> KodyList
        {
            get => kodyList;
            set => SetProperty(ref kodyList, value);
        }
        ObservableCollection<OrderKod> kodyList;

        #endregion Object Lists

        #region SelectedTableProp

        
        public int? IdProvStul { get; set; } //Prodejně STŮL

        
        public int Objednavka { get; set; } //Prodejně OBJEDNAVKA

        public string Stul //Prodejně STUL
        {
            get => stul;
            set => SetProperty(ref stul, value);
        }
        private string stul;
        /// <summary>
        /// Null and empty notes both count as empty. These read the backing fields, and the
        /// Poznamka and PoznamkaObj setters raise their changes.
        /// </summary>
        public bool IsEmptyPoznamka => string.IsNullOrEmpty(poznamka);
        public bool IsNotEmptyPoznamka => !string.IsNullOrEmpty(poznamka);
        public bool IsEmptyPoznamkaObj => string.IsNullOrEmpty(poznamkaObj);
        public bool IsNotEmptyPoznamkaObj => !string.IsNullOrEmpty(poznamkaObj);

        public string Poznamka //Prodejně POZNAMKA
        {
            get => poznamka;
            set
            { 
                SetProperty(ref poznamka, value);
                OnPropertyChanged(nameof(IsEmptyPoznamka));
                OnPropertyChanged(nameof(IsNotEmptyPoznamka));
            }
        }
        private string poznamka;
        public string PoznamkaObj //Prodejně POZNAMKAOBSLUHY
        {
            get => poznamkaObj;
            set
            {
                SetProperty(ref poznamkaObj, value);
                OnPropertyChanged(nameof(IsEmptyPoznamkaObj));
                OnPropertyChanged(nameof(IsNotEmptyPoznamkaObj));
            }
        }
        private string poznamkaObj;
        /// <summary>
        /// View elements held as plain properties; they are assigned from outside and raise no
        /// notification.
        /// </summary>
        public StackLayout UIStack { get; set; }
        public Label UINazev { get; set; }
        public Label UIPoznamka { get; set; }
        public Label UICena { get; set; }
        public decimal Cena //Prodejně CENA
        {
            get => cena; 
            set => SetProperty(ref cena, value);
        }
        private decimal cena;
        public DateTime Otevreno { get; set; } //Prodejně OTEVRENO
        public String Obj { get; set; } //Prodejně OBSLUHA
        public bool Zamek //Prodejně ZAMEK
        {
            get => zamek;
            // Raising StulBackgroundColor makes the view re-read the colour, which switches to red
            // while the table is locked.
            set { SetProperty(ref zamek, value); OnPropertyChanged(nameof(StulBackgroundColor)); }
        }
        private bool zamek;

        public int? ZamekSsnIdent //Prodejně ZAMEK
        {
            get => zamekSsnIdent;
            set
            {
                // The comparison skips SetProperty when the id is unchanged, including null to
                // null.
                if (zamekSsnIdent != value)
                {
                    SetProperty(ref zamekSsnIdent, value);
                }
            }
        }
        private int? zamekSsnIdent;

        public bool IsVisible //Prodejně STUL
        {
            get => isVisible;
            set
            {
                if (isVisible != value)
                {
                    SetProperty(ref isVisible, value);              
                }
            }
        }
        private bool isVisible;

        // nebo Prodejně STUL
        public bool AdditinalInfoVisible
        {
            // Always the inverse of BasicInfoVisible, whose setter raises the change for both
            // properties.
            get => !BasicInfoVisible;
        }

        public bool BasicInfoVisible
        {
            get => basicInfoVisible;
            set
            {
                SetProperty(ref basicInfoVisible, value);
                OnPropertyChanged(nameof(AdditinalInfoVisible));
            }
        }
        private bool basicInfoVisible;

        //Prodejně STUL
        public Color StulBackgroundColor
        {
            // A locked table always shows red, but the stored colour is kept, so it reappears when
            // Zamek becomes false. Setting a colour while the table is locked stores the colour
            // without changing what is shown.
            get => Zamek ? Color.Red : stulBackgroundColor;
            set => SetProperty(ref stulBackgroundColor, value);
        }
        private Color stulBackgroundColor;

        /// <summary>
        /// Kopie všech položek + Nově příchozí
        ///
        /// Prodejně STULPOLOZKA
        /// </summary>
        public List<StulPolozka> StulPolozky_WorkCopy { get; set; } = new(64);

        #endregion

        #region class & Enum
        /// <summary>
        /// Only BorderColor raises change notification, so a highlight can be repainted; IdSkupina,
        /// Nazev and BackgroundColor are plain auto-properties.
        /// </summary>
        public class OrderSkupina : BaseViewModel
        {
            public int IdSkupina { get; set; }
            public string Nazev { get; set; }
            public Color BackgroundColor { get; set; }
            public Color BorderColor
            {
                get => borderColor;
                set => SetProperty(ref borderColor, value); 
            }
            private Color borderColor;
        }

        public class OrderPodskupina : BaseViewModel
        {
            public int IdSkupina { get; set; }
            public int IdPodskupina { get; set; }
            public string Nazev { get; set; }
            public Color BackgroundColor { get; set; }
            public Color BorderColor
            {
                get => borderColor;
                set => SetProperty(ref borderColor, value);
            }
            private Color borderColor;
        }

        /// <summary>
        /// Uses the same BorderColor notification as OrderSkupina; JeAktivni feeds only
        /// TextDecoration here.
        /// </summary>
        public class OrderKod : BaseViewModel
        {
            public int IdKod { get; set; }
            public int IdSkupina { get; set; }
            public int IdPodskupina { get; set; }
            public string Kod { get; set; }
            public string Nazev { get; set; }
            public decimal Cena { get; set; }
            public bool JeAktivni { get; set; } //na stolu je všecho na skladě
            /// <summary>
            /// Computed on each read: codes with JeAktivni false are drawn struck through.
            /// </summary>
            public TextDecorations TextDecoration => JeAktivni ? TextDecorations.None : TextDecorations.Strikethrough;
            public int? Radek { get; set; }
            public int? Poradi { get; set; }
            public Color BackgroundColor { get; set; }
            public Color BorderColor
            {
                get => borderColor;
                set => SetProperty(ref borderColor, value);
            }
            private Color borderColor;
        }

        #endregion

        #region MethodCommands
        /// <summary>
        /// Shows the busy overlay while awaiting the preview, then clears it before looking at the
        /// result. A failed response ends silently here. On success, only the Klient and Netisknout
        /// print targets produce an alert, and any other PrintWhere value falls through the switch
        /// with nothing done in this method.
        /// </summary>
        private async void BillOverview(object obj) //provozovna ma zapnuto nahled uctu
        {
            BusyText = "Načítání náhledu";
            IsBusy = true;

            NahledUctenkyRequest request = new()
            {
                IdStul = IdStul
            };

            NahledUctenkyResponse response = await _apiService.NahledUctenky(request);

            BusyText = null;
            IsBusy = false;

            if (!response.IsSuccess)
            {
                return;
            }

            switch (response.PrintWhere)
            {
                case ReportPrintWhereEnum.Klient:
                    await _toastService.ShowAlert("Funkce zatím není podporována");
                    break;
                case ReportPrintWhereEnum.Netisknout:
                    await _toastService.ShowAlert("Náhled účtu není nastavený");
                    break;
            }
        }
        #endregion

        public void CastkaSumaRefresh()
        {
            // Resets first, so each call recomputes the total instead of adding to the old one. It
            // sums the working copy, which starts empty with room for 64 items; that capacity is
            // not a limit, and the list grows past it.
            TotalPrice = 0;
            foreach (StulPolozka item in StulPolozky_WorkCopy)
            {
                // Each line is rounded to whole units before summing, using Math.Round's default
                // midpoint-to-even rule for decimal: 3 × 12.50 = 37.50 gives 38, while 2 × 12.25 =
                // 24.50 gives 24. Each += goes through the TotalPrice setter.
                TotalPrice += Math.Round(item.DerMnozstviPolozkaPlusObj * item.CenaMJSleva);
            }
        }

        /// <summary>
        /// Read from the shared app configuration on every access; this view model raises no change
        /// for it, so a binding picks it up when bound.
        /// </summary>
        public RunEnvironment Environment => AppPropRuntime.AppConfig.Environment;
        /// <summary>
        /// True only for the RC and Test environments.
        /// </summary>
        public bool EnvironmentLabelVisible => Environment.EnvironmentItem == EnvironmentEnum.RC || Environment.EnvironmentItem == EnvironmentEnum.Test;

        #region ctor
        public TableDetailViewModel()
        {
            _toastService = DependencyService.Resolve<IToast>();
            _apiService = DependencyService.Resolve<IApiService>();
        }
        #endregion


    }
}
