/*
 * Wraps a Java cn/nexgo/smartconnect/listener/ITransactionRegisterListener object as
 * ITransactionRegisterListener, covering two result callbacks plus asBinder. onRegisterResult
 * passes a RegisterResultEntity object reference, and onRegisterV2Result passes a string. The two
 * use different marshalling: the object is passed by its existing handle, while the string needs a
 * temporary Java reference that is freed after the call. The constructor validates the handle and
 * holds the runtime class globally for all method lookups until Dispose.
 */
using System;
using Android.Runtime;

namespace CN.Nexgo.Smartconnect.Listener
{
	[global::Android.Runtime.Register ("cn/nexgo/smartconnect/listener/ITransactionRegisterListener", DoNotGenerateAcw=true)]
	internal class ITransactionRegisterListenerInvoker : global::Java.Lang.Object, global::CN.Nexgo.Smartconnect.Listener.ITransactionRegisterListener {

		/// <summary>
		/// Peer member table keyed by the register listener's Java name. Validate uses its class
		/// handle.
		/// </summary>
		static readonly global::Java.Interop.JniPeerMembers _members = new global::Android.Runtime.XAPeerMembers ("cn/nexgo/smartconnect/listener/ITransactionRegisterListener", typeof (ITransactionRegisterListenerInvoker));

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
		/// Global reference to the object's runtime class. Each method ID field below is resolved
		/// against it and cached per instance.
		/// </summary>
		IntPtr class_ref;

		static Delegate? cb_asBinder;
		IntPtr id_asBinder;

		/// <summary>
		/// A mismatched handle throws InvalidCastException before the base constructor stores it.
		/// The message gives the actual Java class name and the expected interface name.
		/// </summary>
		static IntPtr Validate (IntPtr handle)
		{
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
				                                               JNIEnv.GetClassNameFromInstance (handle), "cn.nexgo.smartconnect.listener.ITransactionRegisterListener"));
			return handle;
		}

		/// <summary>
		/// Deletes the class global reference if one is held, and zeroes the field so a second
		/// Dispose is harmless. The base dispose follows.
		/// </summary>
		protected override void Dispose (bool disposing)
		{
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		/// <summary>
		/// Takes the class of the already-validated Handle. The local reference is swapped for a
		/// global one so it stays valid across later JNI calls.
		/// </summary>
		public ITransactionRegisterListenerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
			this.class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		static Delegate? cb_onRegisterResult_Lcn_nexgo_smartconnect_model_RegisterResultEntity_;
#pragma warning disable 0169
		/// <summary>
		/// Creates the delegate for n_OnRegisterResult on the first request and keeps it static for
		/// reuse.
		/// </summary>
		static Delegate GetOnRegisterResult_Lcn_nexgo_smartconnect_model_RegisterResultEntity_Handler ()
		{
			if (cb_onRegisterResult_Lcn_nexgo_smartconnect_model_RegisterResultEntity_ == null)
				cb_onRegisterResult_Lcn_nexgo_smartconnect_model_RegisterResultEntity_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_OnRegisterResult_Lcn_nexgo_smartconnect_model_RegisterResultEntity_);
			return cb_onRegisterResult_Lcn_nexgo_smartconnect_model_RegisterResultEntity_;
		}

		/// <summary>
		/// Java entry point for onRegisterResult. The receiver and the entity are both looked up
		/// without taking ownership, and a zero entity handle yields null.
		/// </summary>
		static void n_OnRegisterResult_Lcn_nexgo_smartconnect_model_RegisterResultEntity_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::CN.Nexgo.Smartconnect.Listener.ITransactionRegisterListener __this = global::Java.Lang.Object.GetObject<global::CN.Nexgo.Smartconnect.Listener.ITransactionRegisterListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::CN.Nexgo.Smartconnect.Model.RegisterResultEntity? p0 = global::Java.Lang.Object.GetObject<global::CN.Nexgo.Smartconnect.Model.RegisterResultEntity> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.OnRegisterResult (p0);
		}
#pragma warning restore 0169

		IntPtr id_onRegisterResult_Lcn_nexgo_smartconnect_model_RegisterResultEntity_;
		/// <summary>
		/// Passes the entity's existing handle, or zero when p0 is null, so no reference is created
		/// or freed here.
		/// </summary>
		public unsafe void OnRegisterResult (global::CN.Nexgo.Smartconnect.Model.RegisterResultEntity? p0)
		{
			if (id_onRegisterResult_Lcn_nexgo_smartconnect_model_RegisterResultEntity_ == IntPtr.Zero)
				id_onRegisterResult_Lcn_nexgo_smartconnect_model_RegisterResultEntity_ = JNIEnv.GetMethodID (class_ref, "onRegisterResult", "(Lcn/nexgo/smartconnect/model/RegisterResultEntity;)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue ((p0 == null) ? IntPtr.Zero : p0.Handle);
			JNIEnv.CallVoidMethod (Handle, id_onRegisterResult_Lcn_nexgo_smartconnect_model_RegisterResultEntity_, __args);
		}

		static Delegate? cb_onRegisterV2Result_Ljava_lang_String_;
#pragma warning disable 0169
		/// <summary>
		/// Same lazy pattern as the handler above, but wrapping the string callback.
		/// </summary>
		static Delegate GetOnRegisterV2Result_Ljava_lang_String_Handler ()
		{
			if (cb_onRegisterV2Result_Ljava_lang_String_ == null)
				cb_onRegisterV2Result_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_OnRegisterV2Result_Ljava_lang_String_);
			return cb_onRegisterV2Result_Ljava_lang_String_;
		}

		/// <summary>
		/// The Java string argument is copied into a managed string before it is forwarded. A zero
		/// handle gives a null string.
		/// </summary>
		static void n_OnRegisterV2Result_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::CN.Nexgo.Smartconnect.Listener.ITransactionRegisterListener __this = global::Java.Lang.Object.GetObject<global::CN.Nexgo.Smartconnect.Listener.ITransactionRegisterListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			string? p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.OnRegisterV2Result (p0);
		}
#pragma warning restore 0169

		IntPtr id_onRegisterV2Result_Ljava_lang_String_;
		/// <summary>
		/// Unlike OnRegisterResult, the argument is a new local Java string, so it is deleted after
		/// CallVoidMethod returns.
		/// </summary>
		public unsafe void OnRegisterV2Result (string? p0)
		{
			if (id_onRegisterV2Result_Ljava_lang_String_ == IntPtr.Zero)
				id_onRegisterV2Result_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "onRegisterV2Result", "(Ljava/lang/String;)V");
			IntPtr native_p0 = JNIEnv.NewString (p0);
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (native_p0);
			JNIEnv.CallVoidMethod (Handle, id_onRegisterV2Result_Ljava_lang_String_, __args);
			JNIEnv.DeleteLocalRef (native_p0);
		}

#pragma warning disable 0169
		/// <summary>
		/// Builds the asBinder delegate once and shares it across instances.
		/// </summary>
		static Delegate GetAsBinderHandler ()
		{
			if (cb_asBinder == null)
				cb_asBinder = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_AsBinder);
			return cb_asBinder;
		}

		/// <summary>
		/// Returns the managed binder as a local handle owned by the JNI caller.
		/// </summary>
		static IntPtr n_AsBinder (IntPtr jnienv, IntPtr native__this)
		{
			global::CN.Nexgo.Smartconnect.Listener.ITransactionRegisterListener __this = global::Java.Lang.Object.GetObject<global::CN.Nexgo.Smartconnect.Listener.ITransactionRegisterListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.ToLocalJniHandle (__this.AsBinder ());
		}
#pragma warning restore 0169

		/// <summary>
		/// Resolves asBinder on first use. TransferLocalRef makes the returned wrapper responsible
		/// for the local reference.
		/// </summary>
		public global::Android.OS.IBinder? AsBinder ()
		{
			if (id_asBinder == IntPtr.Zero)
				id_asBinder = JNIEnv.GetMethodID (class_ref, "asBinder", "()Landroid/os/IBinder;");
			return global::Java.Lang.Object.GetObject<global::Android.OS.IBinder> (JNIEnv.CallObjectMethod (Handle, id_asBinder), JniHandleOwnership.TransferLocalRef)!;
		}
	}
}
