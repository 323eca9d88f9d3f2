using System;
using System.Threading.Tasks;
using MelriVan.Services;
using MelriVan.Services.Interface;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace MelriVan.Pages.Payment
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PaymentPage : ContentPage
    {
        private IToast _toastService { get; }
        internal PaymentViewModel viewModel;
        private TaskCompletionSource<bool> taskCompletion;

        /// <summary>
        /// Constructor.
        /// </summary>
        public PaymentPage()
        {
            InitializeComponent();
        }

        public PaymentPage(
            TaskCompletionSource<bool> taskCompletion)
        {
            InitializeComponent();

            this._toastService = DependencyService.Resolve<IToast>();
            this.taskCompletion = taskCompletion;

            this.BindingContext = viewModel = new PaymentViewModel();
            viewModel.PaymentCardList = new System.Collections.ObjectModel.ObservableCollection<PaymentViewModel.PaymentCard>();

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
                viewModel.NetisknoutUctenku = false; viewModel.TiskUctenkyVisible = false;
            }
            else
            {
                viewModel.NetisknoutUctenku = true; viewModel.TiskUctenkyVisible = false;
            }

            viewModel.PlatbaKarta = default(decimal);
            viewModel.PlatbaHotovost = default(decimal);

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

        public PaymentPage(
            int? idStul,
            decimal castkaBezSlev,
            decimal platbaCastkaZaok,
            bool castecnaPlatba,
            TaskCompletionSource<bool> taskCompletion) : this(taskCompletion)
        {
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


        private void PlatbaSSebouButton_Clicked(object sender, EventArgs e)
        {
            viewModel.ZaplatitCommand.Execute(Models.Core.PaymentTypeEnum.PlatbaSSebou);
        }

        private void PlatbaNaMisteButton_Clicked(object sender, EventArgs e)
        {
            viewModel.ZaplatitCommand.Execute(Models.Core.PaymentTypeEnum.PlatbaNaMiste);
        }

        private void PlatbaHotovostClicked(object sender, EventArgs e)
        {
            viewModel.CalculateHotoveKartou(bNewHotovoSelected: true);
        }

        private void PlatbaKartouClicked(object sender, EventArgs e)
        {
            viewModel.CalculateHotoveKartou(bNewHotovoSelected: false);
        }


        private void TiskUctenkyButton_Clicked(object sender, EventArgs e)
        {
            viewModel.NetisknoutUctenku = !viewModel.NetisknoutUctenku;
        }


        private void CustomDiscountCastka_Completed(object sender, EventArgs e)
        {
            // The amount discount is marked with Ean "-2", the percentage discount with "-1".
            // IdKupon 0 means the discount has no coupon.
            viewModel.ApplyDiscountCommand.Execute(
                new PaymentViewModel.Discount { Hodnota = viewModel.SlevaCastka, IdKupon = 0, Ean = "-2" }
                );
        }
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
            int val = (int)100m;
            viewModel.ApplyDiscountCommand.Execute(new PaymentViewModel.Discount { Hodnota = val, IdKupon = 0, Ean = "-1" });
        }

        private void Discount50_Clicked(object sender, EventArgs e)
        {
            int val = (int)50m;
            viewModel.ApplyDiscountCommand.Execute(new PaymentViewModel.Discount { Hodnota = val, IdKupon = 0, Ean = "-1" });
        }

        private void Discount33_Clicked(object sender, EventArgs e)
        {
            int val = (int)33m;
            viewModel.ApplyDiscountCommand.Execute(new PaymentViewModel.Discount { Hodnota = val, IdKupon = 0, Ean = "-1" });
        }

        private void DiscountCancel_Clicked(object sender, EventArgs e)
        {
            // Zrusit set to true asks the command to remove the discount, so Hodnota is left
            // unset.
            viewModel.ApplyDiscountCommand.Execute(new PaymentViewModel.Discount { IdKupon = 0, Zrusit = true });
        }

        private async void EANReceived(object sender, BarCodeReceiver.BarCodeReceivedEventArgs e)
        {
            // The command runs half a second after LoadedEan is set and reads it from the view
            // model rather than from the event.
            viewModel.LoadedEan = e.EAN.ToString();
            await Task.Delay(500);
            viewModel.AddEanCommand.Execute(null);
        }

        private async void AddEan_Clicked(object sender, EventArgs e)
        {
            TaskCompletionSource<bool> tcs =
                new TaskCompletionSource<bool>();
            DiscountAddCardPage addEandPage =
                new DiscountAddCardPage(tcs);

            await this.Navigation.PushModalAsync(addEandPage);

            // Waits until the modal page completes tcs. A false result means nothing was entered,
            // so no card is added.
            var result =
                await tcs.Task;

            if (result)
            {
                viewModel.LoadedEan = addEandPage.ViewModel.Ean;
                viewModel.AddEanCommand.Execute(null);
            }
        }

        private async void DeleteEan_Clicked(object sender, EventArgs e)
        {
            if (viewModel.EanSelected == null)
            {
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
            // TextChanged can fire during InitializeComponent, before viewModel is assigned.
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
            // Returning true marks the back press as handled. With false, the parent container
            // treats the back button as pressed.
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
                var b = (Models.Core.ResultPlatbaAkce)((StackLayout)sender).BindingContext;
                viewModel.UplatnitBodyEnabled = false;
                await viewModel.UplatnitBodyAkce(b, add: true);
                viewModel.UplatnitBodyEnabled = true;
            }
            catch (Exception ex)
            {
                await _toastService.ShowAlert(ex.Message);
                // Re-enabled after a failure as well, so an error does not lock the buttons.
                viewModel.UplatnitBodyEnabled = true;
            }
        }

        private async void BtnAkceUplatnitSub_Click(object sender, EventArgs e)
        {
            if (!viewModel.UplatnitBodyEnabled)
                return;

            try
            {
                var b = (Models.Core.ResultPlatbaAkce)((StackLayout)sender).BindingContext;
                viewModel.UplatnitBodyEnabled = false;
                await viewModel.UplatnitBodyAkce(b, add: false);
                viewModel.UplatnitBodyEnabled = true;
            }
            catch (Exception ex)
            {
                await _toastService.ShowAlert(ex.Message);
                viewModel.UplatnitBodyEnabled = true;
            }
        }
    }

}
