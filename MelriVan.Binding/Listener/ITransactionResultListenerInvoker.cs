/*
 * Wraps a Java object implementing ITransactionResultListener so managed code can call it, and
 * supplies the static handlers that route Java calls into a managed implementation. Going outward,
 * the constructor checks the handle against the interface and keeps a global reference to the
 * object's own class. Each method then looks up its Java method ID on that class once, caches it
 * per instance and calls it through JNI. Going inward, a Get...Handler builds a delegate once, and
 * its n_ method finds the managed peer and forwards the arguments.
 */
using System;
using Android.Runtime;

namespace CN.Nexgo.Smartconnect.Listener
{
	/// <summary>
	/// DoNotGenerateAcw stops the build from creating a Java wrapper class for this type, which
	/// binds to the existing Java interface name instead.
	/// </summary>
	[global::Android.Runtime.Register ("cn/nexgo/smartconnect/listener/ITransactionResultListener", DoNotGenerateAcw=true)]
	internal class ITransactionResultListenerInvoker : global::Java.Lang.Object, global::CN.Nexgo.Smartconnect.Listener.ITransactionResultListener {

		/// <summary>
		/// Shared by all instances and keyed on the interface name, so JniPeerType resolves to the
		/// interface class and not to an implementing class.
		/// </summary>
		static readonly global::Java.Interop.JniPeerMembers _members = new global::Android.Runtime.XAPeerMembers ("cn/nexgo/smartconnect/listener/ITransactionResultListener", typeof (ITransactionResultListenerInvoker));

		/// <summary>
		/// Used only by Validate, whose instance-of test must run against the interface.
		/// </summary>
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
		/// Holds a global reference to the wrapped object's runtime class. It is created in the
		/// constructor and deleted in Dispose, and every outbound method ID is looked up on it.
		/// </summary>
		IntPtr class_ref;

		/// <summary>
		/// The delegate is shared across instances, while id_asBinder is cached per instance
		/// because it belongs to that instance's class_ref.
		/// </summary>
		static Delegate? cb_asBinder;
		IntPtr id_asBinder;
		public static global::CN.Nexgo.Smartconnect.Listener.ITransactionResultListener? GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<global::CN.Nexgo.Smartconnect.Listener.ITransactionResultListener> (handle, transfer);
		}

		/// <summary>
		/// Runs as the argument to the base constructor. A handle whose object does not implement
		/// the Java interface therefore throws InvalidCastException before any wrapper is set up,
		/// and the message names the object's actual Java class.
		/// </summary>
		static IntPtr Validate (IntPtr handle)
		{
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
				                                               JNIEnv.GetClassNameFromInstance (handle), "cn.nexgo.smartconnect.listener.ITransactionResultListener"));
			return handle;
		}

		/// <summary>
		/// Setting class_ref to zero after the delete makes a second Dispose skip DeleteGlobalRef
		/// rather than free the reference twice.
		/// </summary>
		protected override void Dispose (bool disposing)
		{
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		/// <summary>
		/// GetObjectClass returns a local reference that is valid only in the current JNI frame. It
		/// is promoted to a global reference for class_ref, and the local one is freed at once.
		/// </summary>
		public ITransactionResultListenerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
			this.class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		static Delegate? cb_onTransactionResult_Lcn_nexgo_smartconnect_model_TransactionResultEntity_;
#pragma warning disable 0169
		/// <summary>
		/// Found by name through the Register entry on ITransactionResultListener. The delegate is
		/// built on the first request and reused after that, and _JniMarshal_PPL_V matches (env,
		/// this, object) returning void.
		/// </summary>
		static Delegate GetOnTransactionResult_Lcn_nexgo_smartconnect_model_TransactionResultEntity_Handler ()
		{
			if (cb_onTransactionResult_Lcn_nexgo_smartconnect_model_TransactionResultEntity_ == null)
				cb_onTransactionResult_Lcn_nexgo_smartconnect_model_TransactionResultEntity_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_OnTransactionResult_Lcn_nexgo_smartconnect_model_TransactionResultEntity_);
			return cb_onTransactionResult_Lcn_nexgo_smartconnect_model_TransactionResultEntity_;
		}

		/// <summary>
		/// DoNotTransfer is used because the Java caller owns both references. A zero native_p0
		/// yields a null entity, which is passed on unchanged.
		/// </summary>
		static void n_OnTransactionResult_Lcn_nexgo_smartconnect_model_TransactionResultEntity_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::CN.Nexgo.Smartconnect.Listener.ITransactionResultListener __this = global::Java.Lang.Object.GetObject<global::CN.Nexgo.Smartconnect.Listener.ITransactionResultListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::CN.Nexgo.Smartconnect.Model.TransactionResultEntity? p0 = global::Java.Lang.Object.GetObject<global::CN.Nexgo.Smartconnect.Model.TransactionResultEntity> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.OnTransactionResult (p0);
		}
#pragma warning restore 0169

		IntPtr id_onTransactionResult_Lcn_nexgo_smartconnect_model_TransactionResultEntity_;
		/// <summary>
		/// A null p0 is sent as IntPtr.Zero, which Java sees as null. The one-slot argument array
		/// lives on the stack only for this call.
		/// </summary>
		public unsafe void OnTransactionResult (global::CN.Nexgo.Smartconnect.Model.TransactionResultEntity? p0)
		{
			if (id_onTransactionResult_Lcn_nexgo_smartconnect_model_TransactionResultEntity_ == IntPtr.Zero)
				id_onTransactionResult_Lcn_nexgo_smartconnect_model_TransactionResultEntity_ = JNIEnv.GetMethodID (class_ref, "onTransactionResult", "(Lcn/nexgo/smartconnect/model/TransactionResultEntity;)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue ((p0 == null) ? IntPtr.Zero : p0.Handle);
			JNIEnv.CallVoidMethod (Handle, id_onTransactionResult_Lcn_nexgo_smartconnect_model_TransactionResultEntity_, __args);
		}

		static Delegate? cb_onTransactionV2Result_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetOnTransactionV2Result_Ljava_lang_String_Handler ()
		{
			if (cb_onTransactionV2Result_Ljava_lang_String_ == null)
				cb_onTransactionV2Result_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_OnTransactionV2Result_Ljava_lang_String_);
			return cb_onTransactionV2Result_Ljava_lang_String_;
		}

		/// <summary>
		/// GetString copies the Java string into a managed one without taking ownership of
		/// native_p0.
		/// </summary>
		static void n_OnTransactionV2Result_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::CN.Nexgo.Smartconnect.Listener.ITransactionResultListener __this = global::Java.Lang.Object.GetObject<global::CN.Nexgo.Smartconnect.Listener.ITransactionResultListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			string? p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.OnTransactionV2Result (p0);
		}
#pragma warning restore 0169

		IntPtr id_onTransactionV2Result_Ljava_lang_String_;
		/// <summary>
		/// NewString creates a local reference, which is deleted once CallVoidMethod returns
		/// because the Java call no longer needs it.
		/// </summary>
		public unsafe void OnTransactionV2Result (string? p0)
		{
			if (id_onTransactionV2Result_Ljava_lang_String_ == IntPtr.Zero)
				id_onTransactionV2Result_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "onTransactionV2Result", "(Ljava/lang/String;)V");
			IntPtr native_p0 = JNIEnv.NewString (p0);
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (native_p0);
			JNIEnv.CallVoidMethod (Handle, id_onTransactionV2Result_Ljava_lang_String_, __args);
			JNIEnv.DeleteLocalRef (native_p0);
		}

#pragma warning disable 0169
		static Delegate GetAsBinderHandler ()
		{
			if (cb_asBinder == null)
				cb_asBinder = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_AsBinder);
			return cb_asBinder;
		}

		/// <summary>
		/// ToLocalJniHandle turns the managed IBinder into a local JNI reference that is returned
		/// to the Java caller.
		/// </summary>
		static IntPtr n_AsBinder (IntPtr jnienv, IntPtr native__this)
		{
			global::CN.Nexgo.Smartconnect.Listener.ITransactionResultListener __this = global::Java.Lang.Object.GetObject<global::CN.Nexgo.Smartconnect.Listener.ITransactionResultListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.ToLocalJniHandle (__this.AsBinder ());
		}
#pragma warning restore 0169

		/// <summary>
		/// CallObjectMethod returns a local reference. TransferLocalRef hands it to the managed
		/// wrapper, which then becomes responsible for releasing it.
		/// </summary>
		public global::Android.OS.IBinder? AsBinder ()
		{
			if (id_asBinder == IntPtr.Zero)
				id_asBinder = JNIEnv.GetMethodID (class_ref, "asBinder", "()Landroid/os/IBinder;");
			return global::Java.Lang.Object.GetObject<global::Android.OS.IBinder> (JNIEnv.CallObjectMethod (Handle, id_asBinder), JniHandleOwnership.TransferLocalRef)!;
		}
	}
}
