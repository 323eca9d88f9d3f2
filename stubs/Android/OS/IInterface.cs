// Stands in for Mono.Android's Android.OS.IInterface and IBinder (no Java VM here): a service interface and its binder.
using System;
using Android.Runtime;
using Java.Interop;

namespace Android.OS
{
    public interface IBinder : IJavaObject, IDisposable, IJavaPeerable
    {
    }

    public interface IInterface : IJavaObject, IDisposable, IJavaPeerable
    {
        IBinder AsBinder();
    }
}
