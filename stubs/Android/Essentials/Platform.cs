// Stand-in for the Android part of Xamarin.Essentials (Platform.Init): keeps the activity that Essentials and
// the head use as their context.
using Android.App;
using Android.OS;

namespace Xamarin.Essentials
{
    public static class Platform
    {
        public static Activity CurrentActivity { get; private set; }

        public static void Init(Activity activity, Bundle bundle) => CurrentActivity = activity;
    }
}
