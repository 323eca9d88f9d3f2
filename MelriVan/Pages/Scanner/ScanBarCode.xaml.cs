/*
 * Scanner page that raises OnScanResult when a barcode result arrives and then pops itself off the
 * navigation stack.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZXing.Net.Mobile.Forms;

namespace MelriVan.Pages.Scanner
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ScanBarCode : ContentPage
    {
        public event EventHandler OnScanResult;

        public ScanBarCode()
        {
            this.InitializeComponent();
        }

        //this method will be called when we got a result

        public void Handle_OnScanResult(ZXing.Result result)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                // The ZXing result travels as the sender with null event args, so subscribers must
                // cast sender to read it.
                OnScanResult?.Invoke(result, null);
                await Navigation.PopAsync();

            });
        }
    }
}
