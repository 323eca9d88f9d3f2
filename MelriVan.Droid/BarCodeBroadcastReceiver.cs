using Android.Content;
using MelriVan.Services;

namespace MelriVan.Droid
{
    /// <summary>
    /// The hardware scanner's broadcast (its intent output, set to this action): the scanned code goes to
    /// BarCodeReceiver, which raises it for EAN-13 codes. Android delivers broadcasts on the main thread.
    /// </summary>
    public class BarCodeBroadcastReceiver : BroadcastReceiver
    {
        public const string ScanAction = "cz.vellanor.melrivan.SCAN";
        public const string ScanExtra = "barcode";

        public override void OnReceive(Context context, Intent intent)
        {
            BarCodeReceiver.BarCodeProcess(intent.GetStringExtra(ScanExtra));
        }
    }
}
