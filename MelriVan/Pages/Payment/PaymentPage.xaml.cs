/*
 * Shows the payment screen for a table bill and reports the outcome through the
 * TaskCompletionSource the caller passes: true when the view model raises OnPaymentCompleted,
 * false when it raises OnPaymentCanceled. The constructor chain builds the controls in code,
 * creates the PaymentViewModel as binding context and seeds it with the amounts and the session's
 * receipt-print setting. Event handlers mostly forward taps, entry completions and scanned codes
 * to view model commands and methods. Before a command runs, the handlers fill the view model
 * fields LoadedEan and IdKupon, which the commands then read as their input. The barcode handler
 * is attached only between OnAppearing and OnDisappearing.
 */
using System;
using System.Threading.Tasks;
using Xamarin.CommunityToolkit.Effects;
using MelriVan.Services;
using MelriVan.Services.Interface;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace MelriVan.Pages.Payment
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PaymentPage : ContentPage
    {
        /// <summary>
        /// Resolved only in the constructor that takes a TaskCompletionSource; the parameterless
        /// constructor leaves it unset.
        /// </summary>
        private IToast _toastService { get; }
        /// <summary>
        /// Also the page's BindingContext, so every binding set up in InitializeComponent resolves
        /// against it. It is null while InitializeComponent runs, which is why
        /// SlevaProcento_TextChanged checks it.
        /// </summary>
        internal PaymentViewModel viewModel;
        /// <summary>
        /// Owned by the caller, who awaits its Task. The view model events are the only places that
        /// complete it.
        /// </summary>
        private TaskCompletionSource<bool> taskCompletion;

        /// <summary>
        /// Constructor.
        /// </summary>
        public PaymentPage()
        {
            // Builds the controls only: no view model, binding context, toast service or result
            // task is set up.
            InitializeComponent();
        }

        /// <summary>
        /// The five-argument constructor chains to this one, so everything here runs before the
        /// amounts are assigned.
        /// </summary>
        public PaymentPage(
            TaskCompletionSource<bool> taskCompletion)
        {
            // The controls are created before BindingContext is assigned, so their bindings pick
            // up the view model when that assignment happens.
            InitializeComponent();

            this._toastService = DependencyService.Resolve<IToast>();
            this.taskCompletion = taskCompletion;

            // Creating the view model here ties its lifetime to the page, so the event handlers
            // attached below are never removed.
            this.BindingContext = viewModel = new PaymentViewModel();
            // Starts empty so the loaded-cards list has a source before any card is scanned or
            // added.
            viewModel.PaymentCardList = new System.Collections.ObjectModel.ObservableCollection<PaymentViewModel.PaymentCard>();

            // Zero is only the start value; the five-argument constructor overwrites it with the
            // amount before discounts.
            viewModel.Platba = default(decimal);

            // Maps the session's receipt-print setting to the toggle's start value and visibility.
            // Any unlisted value hides the toggle and does not print.
            if (ClientCoreBase.This.CisnikAppSessionInfo.PlatbaUctenkaTisk == Models.Network.Contracts.JXCisnikSessionInfo.PlatbaUctenkaTiskEnum.UctenkyTiskVychoziNetisknout)
            {
                viewModel.NetisknoutUctenku = true; viewModel.TiskUctenkyVisible = true;
            }
            else if(ClientCoreBase.This.CisnikAppSessionInfo.PlatbaUctenkaTisk == Models.Network.Contracts.JXCisnikSessionInfo.PlatbaUctenkaTiskEnum.UctenkyTiskVychoziTisknout)
            {
                viewModel.NetisknoutUctenku = false; viewModel.TiskUctenkyVisible = true;
            }
            else if (ClientCoreBase.This.CisnikAppSessionInfo.PlatbaUctenkaTisk == Models.Network.Contracts.JXCisnikSessionInfo.PlatbaUctenkaTiskEnum.UctenkyTiskZakazat)
            {
                viewModel.NetisknoutUctenku = true; viewModel.TiskUctenkyVisible = false;
            }
            else
            {
                viewModel.NetisknoutUctenku = true; viewModel.TiskUctenkyVisible = false;
            }

            // Both parts of the split start at zero. The five-argument constructor then recomputes
            // them from the amount to pay.
            viewModel.PlatbaKarta = default(decimal);
            viewModel.PlatbaHotovost = default(decimal);

            // These two handlers are the only paths that complete taskCompletion.
            viewModel.OnPaymentCompleted += this.PaymentCompleted;
            viewModel.OnPaymentCanceled += this.PaymentCanceled;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Subscribed only while the page is shown and removed in OnDisappearing, so scanned
            // codes reach only the visible page and the handler is never added twice.
            BarCodeReceiver.BarCodeReceivedEvent += this.EANReceived;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            BarCodeReceiver.BarCodeReceivedEvent -= this.EANReceived;
        }

        /// <summary>
        /// Receives the bill amounts. For example, castkaBezSlev 123.40 and platbaCastkaZaok 123.00
        /// give Platba = CenaZaPolozky = 123.40 and KUhrade = Uhrada = 123.00, and the split then
        /// puts the 123.00 into cash.
        /// </summary>
        public PaymentPage(
            int? idStul,
            decimal castkaBezSlev,
            decimal platbaCastkaZaok,
            bool castecnaPlatba,
            TaskCompletionSource<bool> taskCompletion) : this(taskCompletion)
        {
            // Null is passed through unchanged.
            viewModel.IdStul = idStul;
            viewModel.CastecnaPlatba = castecnaPlatba;
            viewModel.Platba = castkaBezSlev;
            viewModel.KUhrade = platbaCastkaZaok;

            viewModel.CenaZaPolozky = castkaBezSlev;
            // The amount to pay starts equal to the rounded amount due. The item price stays the
            // amount before discounts.
            viewModel.Uhrada = viewModel.KUhrade;

            // Recomputes the cash/card split once the amounts are set, treating the remainder as
            // cash.
            viewModel.CalculateHotoveKartou(true);
            this.taskCompletion = taskCompletion;
        }

        private void PaymentCompleted(object sender, EventArgs e)
        {
            // SetResult throws if the task is already completed, so only one of completion or
            // cancellation may fire, and only once per page.
            taskCompletion.SetResult(true);
        }
        /// <summary>
        /// A false result tells the awaiting caller that no payment was made.
        /// </summary>
        private void PaymentCanceled(object sender, EventArgs e)
        {
            taskCompletion.SetResult(false);
        }

        /// <summary>
        /// The on-screen back button cancels the same way as the hardware back button.
        /// </summary>
        private void BackButton_Clicked(object sender, EventArgs e)
        {
            viewModel.ZrusitPlatbu.Execute(null);
        }


        /// <summary>
        /// Takeaway and on-site payment share ZaplatitCommand and differ only in the
        /// PaymentTypeEnum value passed as the parameter.
        /// </summary>
        private void PlatbaSSebouButton_Clicked(object sender, EventArgs e)
        {
            viewModel.ZaplatitCommand.Execute(Models.Core.PaymentTypeEnum.PlatbaSSebou);
        }

        private void PlatbaNaMisteButton_Clicked(object sender, EventArgs e)
        {
            viewModel.ZaplatitCommand.Execute(Models.Core.PaymentTypeEnum.PlatbaNaMiste);
        }

        /// <summary>
        /// Tapping the cash label makes cash the selected part of the split; PlatbaHotovostBgColor
        /// and PlatbaKartouBgColor color the two labels.
        /// </summary>
        private void PlatbaHotovostClicked(object sender, EventArgs e)
        {
            viewModel.CalculateHotoveKartou(bNewHotovoSelected: true);
        }

        /// <summary>
        /// Tapping the card label passes false, which selects card as the part of the split.
        /// </summary>
        private void PlatbaKartouClicked(object sender, EventArgs e)
        {
            viewModel.CalculateHotoveKartou(bNewHotovoSelected: false);
        }


        private void TiskUctenkyButton_Clicked(object sender, EventArgs e)
        {
            // Only flips the flag. Nothing is printed here; the flag's value is read when the
            // payment is made.
            viewModel.NetisknoutUctenku = !viewModel.NetisknoutUctenku;
        }


        /// <summary>
        /// Completed fires when the user confirms the entry, and by then the typed amount has
        /// reached SlevaCastka through the entry's two-way Text binding.
        /// </summary>
        private void CustomDiscountCastka_Completed(object sender, EventArgs e)
        {
            // The amount discount is marked with Ean "-2", the percentage discount with "-1".
            // IdKupon 0 means the discount has no coupon.
            viewModel.ApplyDiscountCommand.Execute(
                new PaymentViewModel.Discount { Hodnota = viewModel.SlevaCastka, IdKupon = 0, Ean = "-2" }
                );
        }
        /// <summary>
        /// SlevaProcento has already been clamped to 0–100 by the TextChanged handler by the time
        /// this runs.
        /// </summary>
        private void CustomDiscountProcento_Completed(object sender, EventArgs e)
        {
            viewModel.ApplyDiscountCommand.Execute(
                new PaymentViewModel.Discount { Hodnota = viewModel.SlevaProcento, IdKupon = 0, Ean = "-1" }
                );
        }

        /// <summary>
        /// The preset buttons send a percentage discount ("-1"), so this one takes off 100 percent.
        /// </summary>
        private void Discount100_Clicked(object sender, EventArgs e)
        {
            viewModel.ApplyDiscountCommand.Execute(new PaymentViewModel.Discount { Hodnota = 100, IdKupon = 0, Ean = "-1" });
        }

        private void Discount50_Clicked(object sender, EventArgs e)
        {
            // Same as the 100 percent button, with 50 as the value.
            viewModel.ApplyDiscountCommand.Execute(new PaymentViewModel.Discount { Hodnota = 50, IdKupon = 0, Ean = "-1" });
        }

        private void Discount33_Clicked(object sender, EventArgs e)
        {
            // Takes off 33 percent, not a third: a bill of 300.00 loses 99.00 rather than 100.00.
            viewModel.ApplyDiscountCommand.Execute(new PaymentViewModel.Discount { Hodnota = 33, IdKupon = 0, Ean = "-1" });
        }

        private void DiscountCancel_Clicked(object sender, EventArgs e)
        {
            // Zrusit set to true asks the command to remove the discount, so Hodnota is left
            // unset.
            viewModel.ApplyDiscountCommand.Execute(new PaymentViewModel.Discount { IdKupon = 0, Zrusit = true });
        }

        /// <summary>
        /// Declared async void as an event handler, so an exception thrown by the command cannot be
        /// caught by the code that raised the scan event.
        /// </summary>
        private async void EANReceived(object sender, BarCodeReceiver.BarCodeReceivedEventArgs e)
        {
            // The command runs half a second after LoadedEan is set and reads it from the view
            // model rather than from the event.
            viewModel.LoadedEan = e.EAN.ToString();
            // A second scan within this delay overwrites LoadedEan, so both pending runs of the
            // command read the later code.
            await Task.Delay(500);
            viewModel.AddEanCommand.Execute(null);
        }

        /// <summary>
        /// Manual alternative to scanning. The code typed on the modal page takes the same path
        /// through LoadedEan and AddEanCommand.
        /// </summary>
        private async void AddEan_Clicked(object sender, EventArgs e)
        {
            TaskCompletionSource<bool> tcs =
                new TaskCompletionSource<bool>();
            DiscountAddCardPage addEandPage =
                new DiscountAddCardPage(tcs);

            // PushModalAsync returns once the page is shown, not when it closes. Waiting for the
            // close is done by awaiting tcs.
            await this.Navigation.PushModalAsync(addEandPage);

            // Waits until the modal page completes tcs. A false result means nothing was entered,
            // so no card is added.
            var result =
                await tcs.Task;

            if (result)
            {
                // Read from the modal page's view model after it has completed tcs with true.
                viewModel.LoadedEan = addEandPage.ViewModel.Ean;
                viewModel.AddEanCommand.Execute(null);
            }
        }

        /// <summary>
        /// Deletion goes by coupon id: the selected row's Id is copied into IdKupon, and LoadedEan
        /// is cleared so no code is passed along with it.
        /// </summary>
        private async void DeleteEan_Clicked(object sender, EventArgs e)
        {
            if (viewModel.EanSelected == null)
            {
                // Returns without touching IdKupon when no row is selected.
                await _toastService.ShowAlert("Vyberte řádek");
                return;
            }
            else
                viewModel.IdKupon = viewModel.EanSelected.Id;

            viewModel.LoadedEan = null;
            viewModel.DeleteEanCommand.Execute(null);
        }
        
        private async void DeleteLoyaltyCard_Clicked(object sender, EventArgs e)
        {
            // IdKupon having a value is taken as "a loyalty card is loaded". Without it, nothing
            // is deleted.
            if (viewModel.IdKupon.HasValue)
            {
                viewModel.LoadedEan = null;
                viewModel.DeleteEanCommand.Execute(null);
            }
            else
            {
                await _toastService.ShowAlert("Není načtena věrnostní karta");
            }
        }

        /// <summary>
        /// Each *_Completed handler tells the view model that the user set that amount, after the
        /// two-way binding has already stored the typed text in UhradaString, PlatbaHotovostString
        /// or PlatbaKartaString.
        /// </summary>
        private void Uhrada_Completed(object sender, EventArgs e)
        {
            viewModel.UhradaUserSet();
        }

        private void PlatbaHotovost_Completed(object sender, EventArgs e)
        {
            viewModel.PlatbaHotovostUserSet();
        }

        private void PlatbaKarta_Completed(object sender, EventArgs e)
        {
            viewModel.PlatbaKartaUserSet();
        }

        private void SlevaProcento_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (viewModel != null) // in case if this occur before ctor complete
            {
                // Clamps the percentage to 0–100, so 120 becomes 100 and -5 becomes 0.
                if (viewModel.SlevaProcento < 0)
                    viewModel.SlevaProcento = 0;
                if (viewModel.SlevaProcento > 100)
                    viewModel.SlevaProcento = 100;
            }
        }

        /// <summary>
        /// Cancelling goes through the view model's cancel command, which can raise
        /// OnPaymentCanceled so the caller's task ends with false.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            viewModel.ZrusitPlatbu.Execute(null);
            return true;    //pokud vrátí false, nadřízený kontejner si myslí že máme stisknuto tlačítko back
        }


        private void Uhrada_Focused(object sender, FocusEventArgs e)
        {
            ClientCore.This.SelectAllText(sender);
        }

        private void PlatbaHotovost_Focused(object sender, FocusEventArgs e)
        {
            ClientCore.This.SelectAllText(sender);
        }

        private void PlatbaKarta_Focused(object sender, FocusEventArgs e)
        {
            ClientCore.This.SelectAllText(sender);
        }

        private void CustomDiscountCastka_Focused(object sender, FocusEventArgs e)
        {
            ClientCore.This.SelectAllText(sender);
        }
        private void CustomDiscountProcento_Focused(object sender, FocusEventArgs e)
        {
            ClientCore.This.SelectAllText(sender);
        }

        private async void BtnAkceUplatnitAdd_Click(object sender, EventArgs e)
        {
            // Blocks a second point redemption while one is still awaited, so rapid taps cannot
            // redeem twice.
            if (!viewModel.UplatnitBodyEnabled)
                return;

            try
            {
                // The sender must be a StackLayout whose BindingContext is a ResultPlatbaAkce.
                // Otherwise the cast throws and the catch shows the message.
                var akce = (Models.Core.ResultPlatbaAkce)((StackLayout)sender).BindingContext;
                viewModel.UplatnitBodyEnabled = false;
                await viewModel.UplatnitBodyAkce(akce, add: true);
                viewModel.UplatnitBodyEnabled = true;
            }
            catch (Exception ex)
            {
                await _toastService.ShowAlert(ex.Message);
                // Re-enabled after a failure as well, so an error does not lock the buttons.
                viewModel.UplatnitBodyEnabled = true;
            }
        }

        /// <summary>
        /// Mirror of the plus handler with add set to false. It checks the same UplatnitBodyEnabled
        /// flag, so a minus tap and a plus tap cannot overlap.
        /// </summary>
        private async void BtnAkceUplatnitSub_Click(object sender, EventArgs e)
        {
            if (!viewModel.UplatnitBodyEnabled)
                return;

            try
            {
                var akce = (Models.Core.ResultPlatbaAkce)((StackLayout)sender).BindingContext;
                viewModel.UplatnitBodyEnabled = false;
                await viewModel.UplatnitBodyAkce(akce, add: false);
                viewModel.UplatnitBodyEnabled = true;
            }
            catch (Exception ex)
            {
                await _toastService.ShowAlert(ex.Message);
                viewModel.UplatnitBodyEnabled = true;
            }
        }

        /// <summary>
        /// Assigned in InitializeComponent. The entries show the amounts formatted with two
        /// decimals, such as 123.4 as "123.40".
        /// </summary>
        private Entry TableEntry;
        private Entry SumaSlevEntry;
        private Entry KUhradeEntry;
        private Entry UhradaEntry;
        /// <summary>
        /// Gets its ItemTemplate at the end of InitializeComponent; it binds its items to
        /// PaymentCardList and its selection to EanSelected, which DeleteEan_Clicked reads.
        /// </summary>
        private ListView SlevyKartyListControl;

        /// <summary>
        /// Builds the whole page in code; the cards and promotions lists get their item templates
        /// last, after every layout exists.
        /// </summary>
        private void InitializeComponent()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            ControlTemplate = (ControlTemplate)Application.Current.Resources["TemplateActivityIndicatorView"];
            SetValue(Xamarin.Forms.PlatformConfiguration.AndroidSpecific.TabbedPage.IsSwipePagingEnabledProperty, false);

            var normalTextColor = (Color)Application.Current.Resources["NormalTextColor"];
            var panelColor = Color.FromRgb(244, 244, 244);
            var barColor = Color.FromRgb(80, 80, 80);
            var barTextColor = Color.FromRgb(253, 253, 253);

            Label CreateEnvironmentLabel()
            {
                var label = new Label
                {
                    HorizontalOptions = LayoutOptions.End,
                    FontSize = 12,
                    TextColor = Color.Green,
                    Padding = new Thickness(0, 0, 10, 0)
                };
                label.SetBinding(Label.TextProperty, "Environment.EnvironmentName");
                label.SetBinding(VisualElement.IsVisibleProperty, "EnvironmentLabelVisible");
                return label;
            }

            Label CreateSummaryLabel(string text) => new Label
            {
                Text = text,
                TextColor = normalTextColor,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.EndAndExpand
            };

            Entry CreateReadOnlyEntry(string placeholder, string path) 
            {
                var entry = new Entry
                {
                    Placeholder = placeholder,
                    IsReadOnly = true,
                    TextColor = Color.DarkGray
                };
                entry.SetBinding(Entry.TextProperty, path);
                return entry;
            }

            Label CreatePanelLabel(string text) => new Label
            {
                Text = text,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };

            Frame CreatePanelFrame() => new Frame
            {
                Margin = new Thickness(10),
                BackgroundColor = panelColor
            };

            Button CreateSmallButton(string text, EventHandler clicked)
            {
                var button = new Button
                {
                    Text = text,
                    FontSize = 12
                };
                button.Clicked += clicked;
                return button;
            }

            Label CreateBarLabel() => new Label
            {
                FontSize = 11,
                TextColor = barTextColor,
                Padding = new Thickness(0, 0, 0, 5),
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand
            };

            StackLayout CreateBarItem(string imageSource, EventHandler tapped, Label label)
            {
                var item = new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    BackgroundColor = barColor
                };
                item.SetValue(TouchEffect.NativeAnimationProperty, true);
                var tap = new TapGestureRecognizer();
                tap.Tapped += tapped;
                item.GestureRecognizers.Add(tap);
                item.Children.Add(new Image
                {
                    Source = ImageSource.FromFile(imageSource),
                    Aspect = Aspect.AspectFit,
                    HeightRequest = 25,
                    WidthRequest = 25,
                    Margin = new Thickness(0, 5, 0, 0),
                    VerticalOptions = LayoutOptions.CenterAndExpand
                });
                item.Children.Add(label);
                return item;
            }

            // Summary and payment split
            var summaryGrid = new Grid
            {
                Padding = new Thickness(10),
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(150) },
                    new ColumnDefinition { Width = GridLength.Star }
                }
            };

            summaryGrid.Children.Add(CreateSummaryLabel("Cena za položky:"), 0, 0);
            TableEntry = new Entry { Placeholder = "Cena za položky", IsReadOnly = true, StyleId = "TableEntry" };
            TableEntry.SetBinding(Entry.TextProperty, new Binding("CenaZaPolozky", stringFormat: "{0:0.00}"));
            summaryGrid.Children.Add(TableEntry, 1, 0);

            summaryGrid.Children.Add(CreateSummaryLabel("Suma slev:"), 0, 1);
            SumaSlevEntry = new Entry { Placeholder = "Suma slev", IsReadOnly = true, StyleId = "SumaSlevEntry" };
            SumaSlevEntry.SetBinding(Entry.TextProperty, new Binding("SumaSlev", stringFormat: "{0:0.00}"));
            summaryGrid.Children.Add(SumaSlevEntry, 1, 1);

            summaryGrid.Children.Add(CreateSummaryLabel("K úhradě:"), 0, 2);
            KUhradeEntry = new Entry { Placeholder = "K úhradě", IsReadOnly = true, StyleId = "KUhradeEntry" };
            KUhradeEntry.SetBinding(Entry.TextProperty, new Binding("KUhrade", stringFormat: "{0:0.00}"));
            summaryGrid.Children.Add(KUhradeEntry, 1, 2);

            summaryGrid.Children.Add(CreateSummaryLabel("Úhrada:"), 0, 3);
            UhradaEntry = new Entry { Placeholder = "Úhrada", Keyboard = Keyboard.Numeric, StyleId = "UhradaEntry" };
            UhradaEntry.SetBinding(Entry.TextProperty, "UhradaString", BindingMode.TwoWay);
            UhradaEntry.Completed += Uhrada_Completed;
            UhradaEntry.Focused += Uhrada_Focused;
            summaryGrid.Children.Add(UhradaEntry, 1, 3);

            var cashLayout = new StackLayout();
            cashLayout.SetBinding(VisualElement.BackgroundColorProperty, "PlatbaHotovostBgColor");
            var cashTap = new TapGestureRecognizer();
            cashTap.Tapped += PlatbaHotovostClicked;
            cashLayout.GestureRecognizers.Add(cashTap);
            cashLayout.Children.Add(CreateSummaryLabel("Hotově:"));
            summaryGrid.Children.Add(cashLayout, 0, 4);

            var cashEntry = new Entry { Placeholder = "Hotově", Keyboard = Keyboard.Numeric };
            cashEntry.SetBinding(Entry.TextProperty, "PlatbaHotovostString", BindingMode.TwoWay);
            cashEntry.Completed += PlatbaHotovost_Completed;
            cashEntry.Focused += PlatbaHotovost_Focused;
            summaryGrid.Children.Add(cashEntry, 1, 4);

            var cardLayout = new StackLayout();
            cardLayout.SetBinding(VisualElement.BackgroundColorProperty, "PlatbaKartouBgColor");
            cardLayout.SetValue(TouchEffect.NativeAnimationProperty, true);
            var cardTap = new TapGestureRecognizer();
            cardTap.Tapped += PlatbaKartouClicked;
            cardLayout.GestureRecognizers.Add(cardTap);
            cardLayout.Children.Add(CreateSummaryLabel("Kartou:"));
            summaryGrid.Children.Add(cardLayout, 0, 5);

            var cardEntry = new Entry { Placeholder = "Kartou", Keyboard = Keyboard.Numeric };
            cardEntry.SetBinding(Entry.TextProperty, "PlatbaKartaString", BindingMode.TwoWay);
            cardEntry.Completed += PlatbaKarta_Completed;
            cardEntry.Focused += PlatbaKarta_Focused;
            summaryGrid.Children.Add(cardEntry, 1, 5);

            // Custom discount
            var customDiscountRow = new StackLayout { Orientation = StackOrientation.Horizontal };
            customDiscountRow.Children.Add(CreatePanelLabel("Volná sleva:"));

            var discountAmountEntry = new Entry { Placeholder = "Volná sleva", WidthRequest = 80, Keyboard = Keyboard.Numeric };
            discountAmountEntry.SetBinding(Entry.TextProperty, "SlevaCastka");
            discountAmountEntry.Completed += CustomDiscountCastka_Completed;
            discountAmountEntry.Focused += CustomDiscountCastka_Focused;
            customDiscountRow.Children.Add(discountAmountEntry);

            var discountPercentEntry = new Entry { Placeholder = "Volná sleva %", WidthRequest = 60, Keyboard = Keyboard.Numeric };
            discountPercentEntry.SetBinding(Entry.TextProperty, "SlevaProcento");
            discountPercentEntry.TextChanged += SlevaProcento_TextChanged;
            discountPercentEntry.Completed += CustomDiscountProcento_Completed;
            discountPercentEntry.Focused += CustomDiscountProcento_Focused;
            customDiscountRow.Children.Add(discountPercentEntry);

            customDiscountRow.Children.Add(new Label
            {
                Text = "%",
                FontSize = 16,
                VerticalOptions = LayoutOptions.CenterAndExpand
            });

            var discountButtonsGrid = new Grid
            {
                RowDefinitions = { new RowDefinition { Height = new GridLength(50) } },
                ColumnDefinitions =
                {
                    new ColumnDefinition(),
                    new ColumnDefinition(),
                    new ColumnDefinition(),
                    new ColumnDefinition()
                }
            };
            discountButtonsGrid.Children.Add(CreateSmallButton("Sleva 100%", Discount100_Clicked), 0, 0);
            discountButtonsGrid.Children.Add(CreateSmallButton("Sleva 50%", Discount50_Clicked), 1, 0);
            discountButtonsGrid.Children.Add(CreateSmallButton("Sleva 33%", Discount33_Clicked), 2, 0);
            discountButtonsGrid.Children.Add(CreateSmallButton("Zrušit slevu", DiscountCancel_Clicked), 3, 0);

            var customDiscountLayout = new StackLayout();
            customDiscountLayout.Children.Add(customDiscountRow);
            customDiscountLayout.Children.Add(discountButtonsGrid);

            var customDiscountFrame = CreatePanelFrame();
            customDiscountFrame.SetBinding(VisualElement.IsVisibleProperty, "VolneSlevyPanelVisible");
            customDiscountFrame.Content = customDiscountLayout;

            // Discount cards
            var discountCardsRow = new StackLayout { Orientation = StackOrientation.Horizontal };
            discountCardsRow.Children.Add(CreatePanelLabel("Slevové karty:"));
            discountCardsRow.Children.Add(CreateReadOnlyEntry("Slevové karty", "SlevovaKartaCastka"));
            var discountCardsFrame = CreatePanelFrame();
            discountCardsFrame.IsVisible = false;
            discountCardsFrame.Content = discountCardsRow;

            // Loyalty card
            var loyaltyCardRow = new StackLayout { Orientation = StackOrientation.Horizontal };
            loyaltyCardRow.Children.Add(CreatePanelLabel("Věrnostní karta:"));
            loyaltyCardRow.Children.Add(CreateReadOnlyEntry("Věrnostní karta", "VernostniKartaCastka"));
            var loyaltyCardFrame = CreatePanelFrame();
            loyaltyCardFrame.IsVisible = false;
            loyaltyCardFrame.Content = loyaltyCardRow;

            // Points
            var pointsGrid = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = new GridLength(50) },
                    new RowDefinition { Height = new GridLength(50) },
                    new RowDefinition { Height = new GridLength(50) },
                    new RowDefinition { Height = new GridLength(50) }
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(100) },
                    new ColumnDefinition()
                }
            };
            pointsGrid.Children.Add(CreatePanelLabel("Sleva za body:"), 0, 0);
            pointsGrid.Children.Add(CreateReadOnlyEntry("Sleva za body", "SlevaZaBodyCastka"), 1, 0);
            pointsGrid.Children.Add(CreatePanelLabel("Bodů na kartě:"), 0, 1);
            pointsGrid.Children.Add(CreateReadOnlyEntry("Bodů na kartě", "SlevaZaBodyCastka"), 1, 1);
            pointsGrid.Children.Add(CreatePanelLabel("Maximum:"), 0, 2);
            pointsGrid.Children.Add(CreateReadOnlyEntry("Maximum", "SlevaZaBodyCastka"), 1, 2);
            pointsGrid.Children.Add(CreatePanelLabel("Uplatnit bodů:"), 0, 3);
            pointsGrid.Children.Add(CreateReadOnlyEntry("Uplatnit bodů", "SlevaZaBodyCastka"), 1, 3);
            var pointsFrame = CreatePanelFrame();
            pointsFrame.IsVisible = false;
            pointsFrame.Content = pointsGrid;

            // Loaded cards
            var cardsLayout = new StackLayout
            {
                Margin = new Thickness(10),
                HeightRequest = 200
            };
            cardsLayout.Children.Add(new Label { Text = "Načtené karty" });

            var cardsButtonsGrid = new Grid
            {
                RowDefinitions = { new RowDefinition { Height = new GridLength(50) } },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Star }
                }
            };
            var addCardButton = CreateSmallButton("Přidat", AddEan_Clicked);
            addCardButton.WidthRequest = 150;
            cardsButtonsGrid.Children.Add(addCardButton, 0, 0);
            var deleteCardButton = CreateSmallButton("Odebrat", DeleteEan_Clicked);
            deleteCardButton.WidthRequest = 150;
            cardsButtonsGrid.Children.Add(deleteCardButton, 1, 0);
            cardsLayout.Children.Add(cardsButtonsGrid);

            SlevyKartyListControl = new ListView
            {
                HasUnevenRows = true,
                SeparatorVisibility = SeparatorVisibility.Default,
                VerticalOptions = LayoutOptions.FillAndExpand,
                StyleId = "SlevyKartyListControl"
            };
            SlevyKartyListControl.SetBinding(ListView.SelectedItemProperty, "EanSelected");
            SlevyKartyListControl.SetBinding(ListView.ItemsSourceProperty, "PaymentCardList");
            cardsLayout.Children.Add(SlevyKartyListControl);

            var cardsFrame = new Frame
            {
                Margin = new Thickness(10),
                Padding = new Thickness(0),
                BackgroundColor = panelColor,
                Content = cardsLayout
            };

            var discountsPanel = new StackLayout();
            discountsPanel.SetBinding(VisualElement.IsVisibleProperty, "SlevyPanelVisible");
            discountsPanel.Children.Add(CreateEnvironmentLabel());
            discountsPanel.Children.Add(customDiscountFrame);
            discountsPanel.Children.Add(discountCardsFrame);
            discountsPanel.Children.Add(loyaltyCardFrame);
            discountsPanel.Children.Add(pointsFrame);
            discountsPanel.Children.Add(cardsFrame);

            // Loyalty panel
            var loyaltyPanel = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            loyaltyPanel.SetBinding(VisualElement.IsVisibleProperty, "VernostniPanelVisible");
            loyaltyPanel.Children.Add(new Label { Text = "Věrnostní karta" });
            var deleteLoyaltyCardButton = new Button { Text = "Odebrat" };
            deleteLoyaltyCardButton.Clicked += DeleteLoyaltyCard_Clicked;
            loyaltyPanel.Children.Add(deleteLoyaltyCardButton);
            loyaltyPanel.Children.Add(new Label { Text = "Akce" });

            var akceList = new ListView
            {
                HasUnevenRows = true,
                SelectionMode = ListViewSelectionMode.None
            };
            akceList.SetBinding(ListView.ItemsSourceProperty, "Akce");
            loyaltyPanel.Children.Add(akceList);

            var contentLayout = new StackLayout
            {
                Margin = new Thickness(5),
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            contentLayout.Children.Add(discountsPanel);
            contentLayout.Children.Add(loyaltyPanel);

            var contentWrapper = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            contentWrapper.Children.Add(contentLayout);

            var mainLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            mainLayout.Children.Add(CreateEnvironmentLabel());
            mainLayout.Children.Add(summaryGrid);
            mainLayout.Children.Add(contentWrapper);

            var scrollView = new ScrollView
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                Content = mainLayout
            };

            // Bottom bar
            var backLabel = CreateBarLabel();
            backLabel.Text = "Zpět";
            var backItem = CreateBarItem("Cancel_48.png", BackButton_Clicked, backLabel);

            var printLabel = CreateBarLabel();
            printLabel.SetBinding(Label.TextProperty, "TiskUctenkyText");
            var printItem = CreateBarItem("Printer_48.png", TiskUctenkyButton_Clicked, printLabel);
            printItem.SetBinding(VisualElement.IsVisibleProperty, "TiskUctenkyVisible");

            var takeawayLabel = CreateBarLabel();
            takeawayLabel.SetBinding(Label.TextProperty, "PlatbaSsebouText");
            var takeawayItem = CreateBarItem("Payment_1_32.png", PlatbaSSebouButton_Clicked, takeawayLabel);

            var onSiteLabel = CreateBarLabel();
            onSiteLabel.SetBinding(Label.TextProperty, "PlatbaNaMisteText");
            var onSiteItem = CreateBarItem("Payment_2_32.png", PlatbaNaMisteButton_Clicked, onSiteLabel);

            var barGrid = new Grid
            {
                VerticalOptions = LayoutOptions.EndAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                RowDefinitions = { new RowDefinition { Height = GridLength.Auto } }
            };
            barGrid.Children.Add(backItem, 0, 0);
            barGrid.Children.Add(printItem, 1, 0);
            barGrid.Children.Add(takeawayItem, 2, 0);
            barGrid.Children.Add(onSiteItem, 3, 0);

            var barLayout = new StackLayout
            {
                BackgroundColor = barColor,
                VerticalOptions = LayoutOptions.End,
                HorizontalOptions = LayoutOptions.End,
                HeightRequest = 57
            };
            barLayout.Children.Add(barGrid);

            var rootLayout = new StackLayout { Orientation = StackOrientation.Vertical };
            rootLayout.Children.Add(scrollView);
            rootLayout.Children.Add(barLayout);

            // Item templates
            SlevyKartyListControl.ItemTemplate = CreateCaptionItemTemplate();
            akceList.ItemTemplate = new DataTemplate(CreateUplatnitCell);

            Content = rootLayout;
        }

        /// <summary>
        /// Item template of the loaded-cards list. Each row shows only the card's Caption, at font
        /// size 26, with 10 units of padding above it.
        /// </summary>
        private DataTemplate CreateCaptionItemTemplate()
        {
            // The factory runs once per created cell, so each row gets its own label and resolves
            // the text color at that moment.
            return new DataTemplate(() =>
            {
                var captionLabel = new Label
                {
                    FontSize = 26,
                    TextColor = FindNormalTextColor()
                };
                // Binds to the Caption property of each row's binding context.
                captionLabel.SetBinding(Label.TextProperty, "Caption");

                var layout = new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    Padding = new Thickness(0, 10, 0, 0)
                };
                layout.Children.Add(captionLabel);

                return new ViewCell { View = layout };
            });
        }

        /// <summary>
        /// Same lookup as GetResourceColor, with the key fixed to "NormalTextColor".
        /// </summary>
        private Color FindNormalTextColor()
        {
            // Page resources take precedence over application resources. The application lookup
            // uses the indexer, so a missing "NormalTextColor" key throws rather than falling
            // back, and a value that isn't a Color fails the cast.
            if (Resources != null && Resources.TryGetValue("NormalTextColor", out var pageValue))
                return (Color)pageValue;
            return (Color)Application.Current.Resources["NormalTextColor"];
        }

        /// <summary>
        /// Creates the list cell of an item whose points can be applied.
        /// </summary>
        private ViewCell CreateUplatnitCell()
        {
            // Cell of the promotions list: name, points gained and a minus/count/plus row. The
            // list's selection mode is None, so the buttons are the only interaction.
            ViewCell cell = new ViewCell();
            // The bottom padding of 10 separates consecutive items in the list.
            StackLayout layout = new StackLayout
            {
                Padding = new Thickness(0, 0, 0, 10)
            };

            // Tail truncation keeps a long promotion name on one line, ending in an ellipsis.
            Label nazevLabel = new Label
            {
                LineBreakMode = LineBreakMode.TailTruncation,
                FontSize = 18,
                TextColor = GetResourceColor("NormalTextColor")
            };
            nazevLabel.SetBinding(Label.TextProperty, "Nazev");
            layout.Children.Add(nazevLabel);

            Label ziskLabel = new Label
            {
                LineBreakMode = LineBreakMode.TailTruncation,
                FontSize = 18,
                TextColor = GetResourceColor("NormalTextColor")
            };
            // The format "{0:0}" rounds the points to a whole number, so 12.6 shows as "Zisk za
            // nákup je 13".
            ziskLabel.SetBinding(Label.TextProperty, new Binding("BodyPlatbaZisk", stringFormat: "Zisk za nákup je {0:0}"));
            layout.Children.Add(ziskLabel);

            Grid grid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            // One auto-height row holds minus, count and plus in columns 0 to 2; the columns are
            // created implicitly with equal star widths.
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            StackLayout subLayout = CreateUplatnitButton("Minus_36.png", BtnAkceUplatnitSub_Click);
            Grid.SetRow(subLayout, 0);
            Grid.SetColumn(subLayout, 0);
            grid.Children.Add(subLayout);

            // Shows the item's PlatbaPolozekUplatnit, centered between the two buttons.
            Label pocetLabel = new Label
            {
                FontSize = 18,
                TextColor = GetResourceColor("NormalTextColor"),
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetRow(pocetLabel, 0);
            Grid.SetColumn(pocetLabel, 1);
            pocetLabel.SetBinding(Label.TextProperty, "PlatbaPolozekUplatnit");
            grid.Children.Add(pocetLabel);

            // The plus button is the only child in column 2, so the three columns split the width
            // into equal thirds.
            StackLayout addLayout = CreateUplatnitButton("Add_New_35.png", BtnAkceUplatnitAdd_Click);
            Grid.SetRow(addLayout, 0);
            Grid.SetColumn(addLayout, 2);
            grid.Children.Add(addLayout);

            layout.Children.Add(grid);
            cell.View = layout;
            return cell;
        }

        /// <summary>
        /// Creates a tappable button with an image for changing the applied count.
        /// </summary>
        private StackLayout CreateUplatnitButton(string imageSource, EventHandler tapped)
        {
            // Same gray as the bottom bar items, so the buttons match the bar.
            StackLayout buttonLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.FromRgb(80, 80, 80)
            };
            // Both buttons share one enabled flag from the bound item, so minus and plus are never
            // enabled separately, and no limit on the count is enforced in this cell.
            buttonLayout.SetBinding(VisualElement.IsEnabledProperty, "UplatnitBodyEnabled");
            // Gives visual feedback when the layout is tapped, as the bar items get through the
            // same property.
            TouchEffect.SetNativeAnimation(buttonLayout, true);

            TapGestureRecognizer tapGesture = new TapGestureRecognizer();
            // The handler receives the tapped StackLayout as sender, and its BindingContext
            // identifies the item to change.
            tapGesture.Tapped += tapped;
            buttonLayout.GestureRecognizers.Add(tapGesture);

            // A 30-unit image plus 7 units of margin above and below makes each button 44 units
            // tall.
            Image image = new Image
            {
                Source = ImageSource.FromFile(imageSource),
                Aspect = Aspect.AspectFit,
                HeightRequest = 30,
                WidthRequest = 30,
                Margin = new Thickness(0, 7, 0, 7),
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            buttonLayout.Children.Add(image);

            return buttonLayout;
        }

        /// <summary>
        /// Looks up a color resource on the page, then in the application.
        /// </summary>
        private Color GetResourceColor(string key)
        {
            // A page-level resource overrides an application resource with the same key. The cast
            // throws if the found value is not a Color.
            if (Resources != null && Resources.TryGetValue(key, out object value))
                return (Color)value;

            // The indexer throws if the key is missing from the application resources too.
            return (Color)Application.Current.Resources[key];
        }
    }

}
