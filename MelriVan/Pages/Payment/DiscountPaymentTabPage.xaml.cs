/*
 * Discount tab of the payment flow: it turns button taps, entry completions and scanned barcodes
 * into commands on a PaymentViewModel it borrows from its parent PaymentPage. The view model is
 * fetched the first time the page appears, so every handler except the percentage TextChanged one
 * assumes OnAppearing has already run. While the page is visible it listens for barcode events,
 * and each scan or added EAN code is passed to AddEanCommand through LoadedEan. Percentage
 * discounts are sent with Ean "-1" and the custom amount with Ean "-2".
 */
using System.Threading.Tasks;
using MelriVan.Services;
using MelriVan.Services.Interface;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace MelriVan.Pages.Payment
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DiscountPaymentTabPage : ContentPage
    {
        /// <summary>
        /// Shared with the parent PaymentPage, not created here; stays null until the first
        /// OnAppearing.
        /// </summary>
        private PaymentViewModel viewModel;

        private IToast _toastService { get; }

        public DiscountPaymentTabPage()
        {
            InitializeComponent();

            _toastService = DependencyService.Resolve<IToast>();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();


            if (viewModel == null)
            {
                // Throws InvalidCastException unless the page's direct Parent is a PaymentPage.
                viewModel = (((PaymentPage)Parent)).viewModel;
            }

            // Paired with the removal in OnDisappearing so repeated appearances keep at most one
            // subscription and scans are ignored while the page is hidden.
            BarCodeReceiver.BarCodeReceivedEvent += EANReceived;
        }

        protected override void OnDisappearing()
        {
            BarCodeReceiver.BarCodeReceivedEvent -= EANReceived;

            base.OnDisappearing();
        }

        private async void EANReceived(object sender, BarCodeReceiver.BarCodeReceivedEventArgs e)
        {
            // The scanned code goes through LoadedEan, the same path the manual add uses.
            viewModel.LoadedEan = e.EAN.ToString();

            viewModel.AddEanCommand.Execute(null);

            await Navigation.PopAsync();

        }

        void CustomDiscountCastka_Completed(object sender, System.EventArgs e)
        {

            // Uses the custom amount from SlevaCastka and marks it with Ean "-2", unlike the
            // percentage handlers.
            viewModel.ApplyDiscountCommand.Execute(new PaymentViewModel.Discount() { Hodnota = viewModel.SlevaCastka, IdKupon = 0, Ean = "-2"});
        }
        void CustomDiscountProcento_Completed(object sender, System.EventArgs e)
        {

            viewModel.ApplyDiscountCommand.Execute(new PaymentViewModel.Discount() { Hodnota = viewModel.SlevaProcento, IdKupon = 0, Ean = "-1" });
        }

        void Discount100_Clicked(object sender, System.EventArgs e)
        {
            int percenta = 100;
            viewModel.ApplyDiscountCommand.Execute(new PaymentViewModel.Discount() { Hodnota = percenta, IdKupon = 0, Ean = "-1" });
        }
        void Discount50_Clicked(object sender, System.EventArgs e)
        {
            int percenta = 50;
            viewModel.ApplyDiscountCommand.Execute(new PaymentViewModel.Discount() { Hodnota = percenta, IdKupon = 0, Ean = "-1" });
        }
        void Discount33_Clicked(object sender, System.EventArgs e)
        {
            int percenta = 33;
            viewModel.ApplyDiscountCommand.Execute(new PaymentViewModel.Discount() { Hodnota = percenta, IdKupon = 0, Ean = "-1" });
        }

        void DiscountCancel_Clicked(object sender, System.EventArgs e)
        {
            // Sets only Zrusit and leaves Hodnota unset.
            viewModel.ApplyDiscountCommand.Execute(new PaymentViewModel.Discount() { IdKupon = 0, Zrusit = true });
        }

        async void AddEan_Clicked(object sender, System.EventArgs e)
        {
            var taskCompletionSource = new TaskCompletionSource<bool>();
            var addEandPage = new DiscountAddCardPage(taskCompletionSource);
            await Navigation.PushModalAsync(addEandPage);

            // Suspends until DiscountAddCardPage completes the source; the EAN is applied only
            // when it reports true.
            var result = await taskCompletionSource.Task;

            if (result)
            {
                viewModel.LoadedEan = addEandPage.ViewModel.Ean;
                viewModel.AddEanCommand.Execute(null);
            }
        }

        async void DeleteEan_Clicked(object sender, System.EventArgs e)
        {
            // EanSelected must be set, because its Id tells DeleteEanCommand which coupon to
            // remove through IdKupon.
            if (viewModel.EanSelected == null)
            {
                await _toastService.ShowAlert("Vyberte řádek");
                return;
            }

            viewModel.IdKupon = viewModel.EanSelected.Id;
            viewModel.LoadedEan = null;
            viewModel.DeleteEanCommand.Execute(null);
        }

        async void DeleteLoyaltyCard_Clicked(object sender, System.EventArgs e)
        {
            // Unlike DeleteEan_Clicked, this uses whatever IdKupon is already on the view model
            // instead of a selected row.
            if (viewModel.IdKupon != null)
            {
                viewModel.LoadedEan = null;

                viewModel.DeleteEanCommand.Execute(null);
            } else
            {
                await _toastService.ShowAlert("Není načtena věrnostní karta");
            }
        }

        void SlevaProcento_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Checked because this handler can run while the view model is still null.
            if (viewModel != null)
            {
                // Clamps the percentage to 0–100, so 150 becomes 100 and -5 becomes 0.
                if (viewModel.SlevaProcento < 0)
                    viewModel.SlevaProcento = 0;

                if (viewModel.SlevaProcento > 100)
                    viewModel.SlevaProcento = 100;
            }
        }
    }
}
