// Stands in for Mono.Android's JNI layer (no Java VM here): every call into Java says so.
using System;
using System.Runtime.InteropServices;

namespace Android.Runtime
{
    /// <summary>
    /// Mono.Android also has TransferGlobalRef and DoNotRegister; this stub has only these two.
    /// </summary>
    public enum JniHandleOwnership
    {
        DoNotTransfer = 0,
        TransferLocalRef = 1,
    }

    /// <summary>A JNI jvalue: one argument of a Java call.</summary>
    [StructLayout(LayoutKind.Explicit)]
    public struct JValue
    {
        /// <summary>
        /// Only int and reference slots exist here; Mono.Android's JValue also holds bool, byte,
        /// char, short, long, float and double.
        /// </summary>
        [FieldOffset(0)] readonly int i;
        [FieldOffset(0)] readonly IntPtr l;

        public JValue(int value)
        {
            this = default;
            i = value;
        }

        public JValue(IntPtr value)
        {
            this = default;
            l = value;
        }

        public JValue(IJavaObject value)
        {
            this = default;
            l = value == null ? IntPtr.Zero : value.Handle;
        }
    }

    public static class JNINativeWrapper
    {
        /// <summary>The delegate that Java would call back through; it is handed back as it is.</summary>
        public static Delegate CreateDelegate(Delegate dlg) => dlg;
    }

    public static unsafe class JNIEnv
    {
        internal static NotSupportedException NoJavaVM() => new NotSupportedException("There is no Java VM here.");

        public static IntPtr GetMethodID(IntPtr kls, string name, string signature) => throw NoJavaVM();

        public static void CallVoidMethod(IntPtr jobject, IntPtr jmethod, JValue* parms) => throw NoJavaVM();

        public static IntPtr CallObjectMethod(IntPtr jobject, IntPtr jmethod) => throw NoJavaVM();

        public static IntPtr NewString(string text) => throw NoJavaVM();

        public static string GetString(IntPtr value, JniHandleOwnership transfer) => throw NoJavaVM();

        public static IntPtr ToLocalJniHandle(IJavaObject value) => throw NoJavaVM();

        public static void DeleteLocalRef(IntPtr jobject) => throw NoJavaVM();

        public static IntPtr NewGlobalRef(IntPtr jobject) => throw NoJavaVM();

        public static void DeleteGlobalRef(IntPtr jobject) => throw NoJavaVM();

        public static IntPtr GetObjectClass(IntPtr jobject) => throw NoJavaVM();

        public static bool IsInstanceOf(IntPtr obj, IntPtr clazz) => throw NoJavaVM();

        public static string GetClassNameFromInstance(IntPtr jobject) => throw NoJavaVM();
    }
}
