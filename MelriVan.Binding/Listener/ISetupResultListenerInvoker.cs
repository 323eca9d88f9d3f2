/*
 * Lets managed code call a Java cn/nexgo/smartconnect/listener/ISetupResultListener object as
 * ISetupResultListener, and lets Java call managed implementations through the static n_ entry
 * points. The constructor validates the handle and keeps the runtime class as a global reference.
 * Each outgoing call resolves its method ID once and then reuses it.
 */
using System;
using Android.Runtime;

namespace CN.Nexgo.Smartconnect.Listener
{
	[global::Android.Runtime.Register ("cn/nexgo/smartconnect/listener/ISetupResultListener", DoNotGenerateAcw=true)]
	internal class ISetupResultListenerInvoker : global::Java.Lang.Object, global::CN.Nexgo.Smartconnect.Listener.ISetupResultListener {

		/// <summary>
		/// Peer members for the setup listener interface. The Validate check uses the class handle
		/// taken from here.
		/// </summary>
		static readonly global::Java.Interop.JniPeerMembers _members = new global::Android.Runtime.XAPeerMembers ("cn/nexgo/smartconnect/listener/ISetupResultListener", typeof (ISetupResultListenerInvoker));

		static IntPtr java_class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Runtime class of this particular object, held globally until Dispose. onSetupResult and
		/// asBinder are looked up on it.
		/// </summary>
		IntPtr class_ref;

		static Delegate? cb_asBinder;
		IntPtr id_asBinder;

		/// <summary>
		/// Rejects any handle whose object does not implement the interface, throwing
		/// InvalidCastException with the actual Java class name. Nothing is wrapped in that case.
		/// </summary>
		static IntPtr Validate (IntPtr handle)
		{
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
				                                               JNIEnv.GetClassNameFromInstance (handle), "cn.nexgo.smartconnect.listener.ISetupResultListener"));
			return handle;
		}

		/// <summary>
		/// Releases only the class reference owned by this wrapper. Zeroing it keeps a second call
		/// from deleting it twice.
		/// </summary>
		protected override void Dispose (bool disposing)
		{
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		/// <summary>
		/// Validate runs before the base constructor takes the handle. The constructor body then
		/// swaps the local class reference for a global one.
		/// </summary>
		public ISetupResultListenerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
			this.class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		static Delegate? cb_onSetupResult_I;
#pragma warning disable 0169
		/// <summary>
		/// The delegate is built once and kept in a static field, so all instances of this type
		/// share it.
		/// </summary>
		static Delegate GetOnSetupResult_IHandler ()
		{
			if (cb_onSetupResult_I == null)
				cb_onSetupResult_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_V) n_OnSetupResult_I);
			return cb_onSetupResult_I;
		}

		/// <summary>
		/// The int arrives as a plain value, so only the receiver needs mapping to its managed peer
		/// before the call is forwarded.
		/// </summary>
		static void n_OnSetupResult_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::CN.Nexgo.Smartconnect.Listener.ISetupResultListener __this = global::Java.Lang.Object.GetObject<global::CN.Nexgo.Smartconnect.Listener.ISetupResultListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.OnSetupResult (p0);
		}
#pragma warning restore 0169

		IntPtr id_onSetupResult_I;
		/// <summary>
		/// An int fits directly in a JValue, so this call creates and frees no argument references,
		/// unlike the object and string variants.
		/// </summary>
		public unsafe void OnSetupResult (int p0)
		{
			if (id_onSetupResult_I == IntPtr.Zero)
				id_onSetupResult_I = JNIEnv.GetMethodID (class_ref, "onSetupResult", "(I)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			JNIEnv.CallVoidMethod (Handle, id_onSetupResult_I, __args);
		}

#pragma warning disable 0169
		static Delegate GetAsBinderHandler ()
		{
			if (cb_asBinder == null)
				cb_asBinder = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_AsBinder);
			return cb_asBinder;
		}

		/// <summary>
		/// Converts the managed binder back into a local JNI handle for the Java caller.
		/// </summary>
		static IntPtr n_AsBinder (IntPtr jnienv, IntPtr native__this)
		{
			global::CN.Nexgo.Smartconnect.Listener.ISetupResultListener __this = global::Java.Lang.Object.GetObject<global::CN.Nexgo.Smartconnect.Listener.ISetupResultListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.ToLocalJniHandle (__this.AsBinder ());
		}
#pragma warning restore 0169

		/// <summary>
		/// The first call fills id_asBinder, and later calls skip the lookup. The local reference
		/// returned is owned by the new wrapper.
		/// </summary>
		public global::Android.OS.IBinder? AsBinder ()
		{
			if (id_asBinder == IntPtr.Zero)
				id_asBinder = JNIEnv.GetMethodID (class_ref, "asBinder", "()Landroid/os/IBinder;");
			return global::Java.Lang.Object.GetObject<global::Android.OS.IBinder> (JNIEnv.CallObjectMethod (Handle, id_asBinder), JniHandleOwnership.TransferLocalRef)!;
		}
	}
}
