/*
 * Wraps a Java object that implements cn/nexgo/smartconnect/listener/IInquireResultListener so
 * managed code can call it through the IInquireResultListener interface. The constructor checks
 * the handle against the interface and keeps a global reference to the object's runtime class.
 * Outgoing calls look up their Java method ID on that class the first time and reuse it after
 * that. The static n_ methods handle the reverse direction: Java calls them through delegates from
 * the Get…Handler methods, and they forward to the managed implementation.
 */
using System;
using Android.Runtime;

namespace CN.Nexgo.Smartconnect.Listener
{
	[global::Android.Runtime.Register ("cn/nexgo/smartconnect/listener/IInquireResultListener", DoNotGenerateAcw=true)]
	internal class IInquireResultListenerInvoker : global::Java.Lang.Object, global::CN.Nexgo.Smartconnect.Listener.IInquireResultListener {

		/// <summary>
		/// Member table keyed by the Java interface name. java_class_ref reads the interface's
		/// class handle from it for Validate.
		/// </summary>
		static readonly global::Java.Interop.JniPeerMembers _members = new global::Android.Runtime.XAPeerMembers ("cn/nexgo/smartconnect/listener/IInquireResultListener", typeof (IInquireResultListenerInvoker));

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
		/// Global reference to the wrapped object's runtime class. The constructor sets it, Dispose
		/// clears it, and every method ID here is resolved against it.
		/// </summary>
		IntPtr class_ref;

		static Delegate? cb_asBinder;
		IntPtr id_asBinder;

		/// <summary>
		/// Runs inside the base-constructor argument, so a wrong handle throws before the wrapper
		/// holds any state. For example, a handle to a java.lang.String produces a message naming
		/// 'java.lang.String' and the listener class.
		/// </summary>
		static IntPtr Validate (IntPtr handle)
		{
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
				                                               JNIEnv.GetClassNameFromInstance (handle), "cn.nexgo.smartconnect.listener.IInquireResultListener"));
			return handle;
		}

		/// <summary>
		/// Deletes the class reference and zeroes it, so a repeated Dispose skips the delete. The
		/// base class then releases the object handle.
		/// </summary>
		protected override void Dispose (bool disposing)
		{
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		/// <summary>
		/// GetObjectClass returns a local reference, which is promoted to a global one so it
		/// outlives the current JNI frame. The local copy is then freed.
		/// </summary>
		public IInquireResultListenerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
			this.class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		static Delegate? cb_onInquireResult_Lcn_nexgo_smartconnect_model_InquireResultEntity_;
#pragma warning disable 0169
		/// <summary>
		/// Creates the native-callable delegate on the first request and stores it in the static
		/// field, so later requests get the same delegate.
		/// </summary>
		static Delegate GetOnInquireResult_Lcn_nexgo_smartconnect_model_InquireResultEntity_Handler ()
		{
			if (cb_onInquireResult_Lcn_nexgo_smartconnect_model_InquireResultEntity_ == null)
				cb_onInquireResult_Lcn_nexgo_smartconnect_model_InquireResultEntity_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_OnInquireResult_Lcn_nexgo_smartconnect_model_InquireResultEntity_);
			return cb_onInquireResult_Lcn_nexgo_smartconnect_model_InquireResultEntity_;
		}

		/// <summary>
		/// Runs when Java calls onInquireResult on a managed implementation. DoNotTransfer leaves
		/// both references with the caller, and a zero argument handle becomes a null p0.
		/// </summary>
		static void n_OnInquireResult_Lcn_nexgo_smartconnect_model_InquireResultEntity_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::CN.Nexgo.Smartconnect.Listener.IInquireResultListener __this = global::Java.Lang.Object.GetObject<global::CN.Nexgo.Smartconnect.Listener.IInquireResultListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::CN.Nexgo.Smartconnect.Model.InquireResultEntity? p0 = global::Java.Lang.Object.GetObject<global::CN.Nexgo.Smartconnect.Model.InquireResultEntity> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.OnInquireResult (p0);
		}
#pragma warning restore 0169

		IntPtr id_onInquireResult_Lcn_nexgo_smartconnect_model_InquireResultEntity_;
		/// <summary>
		/// The method ID is cached per instance because it is looked up on this instance's
		/// class_ref. A null p0 is sent as a zero handle, which Java receives as null.
		/// </summary>
		public unsafe void OnInquireResult (global::CN.Nexgo.Smartconnect.Model.InquireResultEntity? p0)
		{
			if (id_onInquireResult_Lcn_nexgo_smartconnect_model_InquireResultEntity_ == IntPtr.Zero)
				id_onInquireResult_Lcn_nexgo_smartconnect_model_InquireResultEntity_ = JNIEnv.GetMethodID (class_ref, "onInquireResult", "(Lcn/nexgo/smartconnect/model/InquireResultEntity;)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue ((p0 == null) ? IntPtr.Zero : p0.Handle);
			JNIEnv.CallVoidMethod (Handle, id_onInquireResult_Lcn_nexgo_smartconnect_model_InquireResultEntity_, __args);
		}

#pragma warning disable 0169
		static Delegate GetAsBinderHandler ()
		{
			if (cb_asBinder == null)
				cb_asBinder = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_AsBinder);
			return cb_asBinder;
		}

		/// <summary>
		/// The managed binder is returned as a new local reference, which the JNI caller then owns.
		/// </summary>
		static IntPtr n_AsBinder (IntPtr jnienv, IntPtr native__this)
		{
			global::CN.Nexgo.Smartconnect.Listener.IInquireResultListener __this = global::Java.Lang.Object.GetObject<global::CN.Nexgo.Smartconnect.Listener.IInquireResultListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.ToLocalJniHandle (__this.AsBinder ());
		}
#pragma warning restore 0169

		/// <summary>
		/// CallObjectMethod returns a local reference, and TransferLocalRef gives ownership of it
		/// to the returned wrapper.
		/// </summary>
		public global::Android.OS.IBinder? AsBinder ()
		{
			if (id_asBinder == IntPtr.Zero)
				id_asBinder = JNIEnv.GetMethodID (class_ref, "asBinder", "()Landroid/os/IBinder;");
			return global::Java.Lang.Object.GetObject<global::Android.OS.IBinder> (JNIEnv.CallObjectMethod (Handle, id_asBinder), JniHandleOwnership.TransferLocalRef)!;
		}
	}
}
