// Stand-in for java.util.UUID: the service record id that an RFCOMM socket connects to.
using System;

namespace Java.Util
{
    public sealed class UUID
    {
        readonly Guid value;

        UUID(Guid value) => this.value = value;

        public static UUID FromString(string name) => new UUID(Guid.Parse(name));

        public override string ToString() => value.ToString();
    }
}
