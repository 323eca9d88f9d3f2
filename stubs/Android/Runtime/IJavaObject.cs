// Stands in for Mono.Android's IJavaObject (no Java VM here): a managed object with a Java reference.
using System;

namespace Android.Runtime
{
    public interface IJavaObject : IDisposable
    {
        IntPtr Handle { get; }
    }
}
