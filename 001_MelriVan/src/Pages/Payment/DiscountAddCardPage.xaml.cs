using System;
using System.Threading.Tasks;
using MelriVan.Services;
using MelriVan.Services.Interface;
using SkiaSharp;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZXing.Common;
using ZXing.Mobile;

namespace MelriVan.Pages.Payment
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DiscountAddCardPage : ContentPage
    {
        /// <summary>
        /// Bound as the page's BindingContext, so the Entry's text and any scanned value meet in
        /// ViewModel.Ean, which the opener reads once the task completes.
        /// </summary>
        public AddEanViewModel ViewModel { get; private set; }
        /// <summary>
        /// Owned by the opener and completed exactly once per page; a second SetResult on the same
        /// source throws InvalidOperationException.
        /// </summary>
        private TaskCompletionSource<bool> taskCompletion;

        internal IToast _toastService { get; }

        public DiscountAddCardPage(TaskCompletionSource<bool> taskCompletion)
        {
            InitializeComponent();
            BindingContext = ViewModel = new AddEanViewModel();
            _toastService = DependencyService.Resolve<IToast>();
            this.taskCompletion = taskCompletion;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Subscribed only while the page is shown and removed in OnDisappearing, so a hardware
            // scan reaches this page only while it is visible.
            BarCodeReceiver.BarCodeReceivedEvent += EANReceived;
            EanEntry.Focus();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            BarCodeReceiver.BarCodeReceivedEvent -= EANReceived;
        }

        private async void EANReceived(object sender, BarCodeReceiver.BarCodeReceivedEventArgs e)
        {
            EanEntry.Unfocus();
            // Ean is set before the pop, so the value is in place by the time the opener resumes
            // on the true result.
            ViewModel.Ean = e.EAN.ToString();
            await Navigation.PopModalAsync();
            taskCompletion.SetResult(true);
        }

        private async void ScanEanButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                var scanner = new MobileBarcodeScanner();
                var scanResult = await scanner.Scan();
                if (scanResult != null)
                {
                    // A null result means the camera scan ended without a code; the page then
                    // stays open.
                    ViewModel.Ean = scanResult.Text.Trim();
                    await Navigation.PopModalAsync();
                    taskCompletion.SetResult(true);
                }
            }
            catch (Exception ex)
            {
                await _toastService.ShowAlert(ex.Message);
            }
        }

        private async void ScanBarCode_OnScanResult(object sender, EventArgs e)
        {
            if (sender is ZXing.Result result)
            {
                ViewModel.Ean = result.Text;
            }

            await Navigation.PopModalAsync();
            taskCompletion.SetResult(true);
        }

        private async void BackButton_Clicked(object sender, EventArgs e)
        {
            await Navigation.PopModalAsync();
            // False tells the opener the card was not added.
            taskCompletion.SetResult(false);
        }

        private async void AddButton_Clicked(object sender, EventArgs e)
        {
            await Navigation.PopModalAsync();
            taskCompletion.SetResult(true);
        }
    }
}
