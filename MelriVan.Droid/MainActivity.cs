using Android.App;
using Android.Content;
using Android.OS;
using MelriVan.Services;
using MelriVan.Services.Interface;

namespace MelriVan.Droid
{
    [Activity(Label = "MelriVan", MainLauncher = true)]
    public class MainActivity : Xamarin.Forms.Platform.Android.FormsAppCompatActivity
    {
        CardPaymentService cardPayment;
        ApplicationUpdateService applicationUpdate;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            Xamarin.Essentials.Platform.Init(this, savedInstanceState);
            Xamarin.Forms.Forms.Init(this, savedInstanceState);

            // App() resolves these at once, so the container is built before the app is created.
            App.RegisterType<IToast, ToastService>();
            App.RegisterType<IApiService, ApiService>();
            App.RegisterType<IProfileService, ProfileService>();
            App.RegisterType<IPrintService, PrintService>();
            App.BuildContainer();

            // MessagingCenter keeps its subscribers weakly, so the activity holds the card payment and update handlers.
            cardPayment = new CardPaymentService(this);
            applicationUpdate = new ApplicationUpdateService(this);
            RegisterReceiver(new BarCodeBroadcastReceiver(), new IntentFilter(BarCodeBroadcastReceiver.ScanAction));

            LoadApplication(new App());
        }
    }
}
