// Stand-in for Android's Bundle: the saved state handed to OnCreate (always null here, as on a first start).
namespace Android.OS
{
    public sealed class Bundle
    {
    }
}
