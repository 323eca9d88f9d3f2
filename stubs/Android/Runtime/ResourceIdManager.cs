// Stands in for Mono.Android's ResourceIdManager (no Java VM here): resource ids are fixed at build time, so there is nothing to update.
namespace Android.Runtime
{
    public static class ResourceIdManager
    {
        public static void UpdateIdValues()
        {
        }
    }
}
