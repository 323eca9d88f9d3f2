// Stand-in for Xamarin.CommunityToolkit's TouchEffect and XCT.Init (the package is not served here):
// the NativeAnimation attached property is kept; there is no native animation to run.
using Xamarin.Forms;

namespace Xamarin.CommunityToolkit.Effects
{
    public static class TouchEffect
    {
        public static readonly BindableProperty NativeAnimationProperty =
            BindableProperty.CreateAttached("NativeAnimation", typeof(bool), typeof(TouchEffect), false);

        public static bool GetNativeAnimation(BindableObject bindable) => (bool)bindable.GetValue(NativeAnimationProperty);

        public static void SetNativeAnimation(BindableObject bindable, bool value) => bindable.SetValue(NativeAnimationProperty, value);
    }
}

namespace Xamarin.CommunityToolkit.Helpers
{
    public static class XCT
    {
        public static void Init()
        {
        }
    }
}
