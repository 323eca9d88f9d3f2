// Stand-in for ZXing.Net.Mobile(.Forms) (the package is not served here): the scanner view, its overlay,
// and MobileBarcodeScanner, which decodes with the served ZXing.Net the frame that the device's camera gives.
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using ZXing;

namespace ZXing.Net.Mobile.Forms
{
    public class ZXingScannerView : View
    {
        public delegate void ScanResultDelegate(Result result);

        public static readonly BindableProperty IsScanningProperty =
            BindableProperty.Create(nameof(IsScanning), typeof(bool), typeof(ZXingScannerView), false);

        public event ScanResultDelegate OnScanResult;

        public bool IsScanning
        {
            get => (bool)GetValue(IsScanningProperty);
            set => SetValue(IsScanningProperty, value);
        }
    }

    public class ZXingDefaultOverlay : Grid
    {
        public static readonly BindableProperty TopTextProperty =
            BindableProperty.Create(nameof(TopText), typeof(string), typeof(ZXingDefaultOverlay), string.Empty);

        public string TopText
        {
            get => (string)GetValue(TopTextProperty);
            set => SetValue(TopTextProperty, value);
        }
    }
}

namespace ZXing.Mobile
{
    public class MobileBarcodeScanner
    {
        /// <summary>The device's camera: gives the next frame that it sees. Set by the device.</summary>
        public static Func<Task<LuminanceSource>> Camera { get; set; }

        public async Task<Result> Scan()
        {
            var frame = await Camera();
            return frame == null ? null : new BarcodeReaderGeneric().Decode(frame);
        }
    }
}
