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
        /// Owned by the opener and completed once per page: the first of Add, Back or a scan
        /// completes it and closes the page, a later one (a second tap, a scan while the page is
        /// closing) does nothing.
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
            // A scan while the page is closing leaves the Ean the opener is about to read.
            if (taskCompletion.Task.IsCompleted)
                return;
            EanEntry.Unfocus();
            // Ean is set before the task completes, so the value is in place by the time the
            // opener resumes on the true result.
            ViewModel.Ean = e.EAN.ToString();
            if (!taskCompletion.TrySetResult(true))
                return;
            await Navigation.PopModalAsync();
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
                    if (!taskCompletion.TrySetResult(true))
                        return;
                    await Navigation.PopModalAsync();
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

            if (!taskCompletion.TrySetResult(true))
                return;
            await Navigation.PopModalAsync();
        }

        private async void BackButton_Clicked(object sender, EventArgs e)
        {
            // False tells the opener the card was not added.
            if (!taskCompletion.TrySetResult(false))
                return;
            await Navigation.PopModalAsync();
        }

        private async void AddButton_Clicked(object sender, EventArgs e)
        {
            if (!taskCompletion.TrySetResult(true))
                return;
            await Navigation.PopModalAsync();
        }
    }
}
