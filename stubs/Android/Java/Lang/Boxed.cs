// Stands in for Mono.Android's boxed java.lang types (no Java VM here): only the types that 003 names.

namespace Java.Lang
{
    public sealed class Long : Object
    {
    }

    public sealed class Integer : Object
    {
    }

    public sealed class Boolean : Object
    {
    }
}
