// Stand-in for java.util.UUID: the service record id that an RFCOMM socket connects to.
namespace Java.Util
{
    public sealed class UUID
    {
        UUID()
        {
        }

        public static UUID FromString(string name) => new UUID();
    }
}
