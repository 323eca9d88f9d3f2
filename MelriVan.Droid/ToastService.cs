using System.Threading.Tasks;
using Android.App;
using Android.Widget;
using MelriVan.Services.Interface;
using Xamarin.Forms;

namespace MelriVan.Droid
{
    /// <summary>
    /// Toasts and alert dialogs of the current activity. Callers may be on any thread, so each is shown on the
    /// main thread; the alerts complete when the user answers.
    /// </summary>
    public class ToastService : IToast
    {
        public void Show(string message)
        {
            Device.BeginInvokeOnMainThread(() => Toast.MakeText(Xamarin.Essentials.Platform.CurrentActivity, message, ToastLength.Long).Show());
        }

        public Task ShowAlert(string message)
        {
            var answered = new TaskCompletionSource<bool>();
            Device.BeginInvokeOnMainThread(() => new AlertDialog.Builder(Xamarin.Essentials.Platform.CurrentActivity)
                .SetMessage(message)
                .SetCancelable(false)
                .SetPositiveButton("OK", (s, e) => answered.TrySetResult(true))
                .Show());
            return answered.Task;
        }

        public Task<bool> ShowAlertYesNo(string message, string title)
        {
            var answered = new TaskCompletionSource<bool>();
            Device.BeginInvokeOnMainThread(() => new AlertDialog.Builder(Xamarin.Essentials.Platform.CurrentActivity)
                .SetTitle(title)
                .SetMessage(message)
                .SetCancelable(false)
                .SetPositiveButton("Ano", (s, e) => answered.TrySetResult(true))
                .SetNegativeButton("Ne", (s, e) => answered.TrySetResult(false))
                .Show());
            return answered.Task;
        }
    }
}
