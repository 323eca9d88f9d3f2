/*
 * Makes a Java cn/nexgo/smartconnect/listener/IStateResultListener object callable as
 * IStateResultListener and routes Java calls into managed implementations. The single callback
 * carries a string, so each direction converts between Java and managed strings. Outgoing calls
 * create a temporary Java string and delete it once the call returns. The class reference taken in
 * the constructor serves all method lookups until Dispose releases it.
 */
using System;
using Android.Runtime;

namespace CN.Nexgo.Smartconnect.Listener
{
	[global::Android.Runtime.Register ("cn/nexgo/smartconnect/listener/IStateResultListener", DoNotGenerateAcw=true)]
	internal class IStateResultListenerInvoker : global::Java.Lang.Object, global::CN.Nexgo.Smartconnect.Listener.IStateResultListener {

		/// <summary>
		/// Member table for the state listener interface. java_class_ref reads the class handle
		/// from it.
		/// </summary>
		static readonly global::Java.Interop.JniPeerMembers _members = new global::Android.Runtime.XAPeerMembers ("cn/nexgo/smartconnect/listener/IStateResultListener", typeof (IStateResultListenerInvoker));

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
		/// Global class reference for this instance, created in the constructor and deleted in
		/// Dispose.
		/// </summary>
		IntPtr class_ref;

		static Delegate? cb_asBinder;
		IntPtr id_asBinder;

		/// <summary>
		/// Guards the constructor: if the handle is not an instance of the interface, it throws
		/// with both class names in the message.
		/// </summary>
		static IntPtr Validate (IntPtr handle)
		{
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
				                                               JNIEnv.GetClassNameFromInstance (handle), "cn.nexgo.smartconnect.listener.IStateResultListener"));
			return handle;
		}

		/// <summary>
		/// Frees the global class reference before the base dispose, then sets the field to zero so
		/// the delete cannot repeat.
		/// </summary>
		protected override void Dispose (bool disposing)
		{
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		/// <summary>
		/// The object's class comes back as a local reference. It is copied to a global reference
		/// and the local one is deleted.
		/// </summary>
		public IStateResultListenerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
			this.class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		static Delegate? cb_onStateResult_Ljava_lang_String_;
#pragma warning disable 0169
		/// <summary>
		/// Stores the wrapped n_OnStateResult delegate on first use and returns the same one after
		/// that.
		/// </summary>
		static Delegate GetOnStateResult_Ljava_lang_String_Handler ()
		{
			if (cb_onStateResult_Ljava_lang_String_ == null)
				cb_onStateResult_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_OnStateResult_Ljava_lang_String_);
			return cb_onStateResult_Ljava_lang_String_;
		}

		/// <summary>
		/// JNIEnv.GetString copies the Java string into a managed string and leaves the Java
		/// reference with the caller because of DoNotTransfer.
		/// </summary>
		static void n_OnStateResult_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::CN.Nexgo.Smartconnect.Listener.IStateResultListener __this = global::Java.Lang.Object.GetObject<global::CN.Nexgo.Smartconnect.Listener.IStateResultListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			string? p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.OnStateResult (p0);
		}
#pragma warning restore 0169

		IntPtr id_onStateResult_Ljava_lang_String_;
		/// <summary>
		/// NewString makes a local Java string reference for the argument. It is deleted right
		/// after the call so repeated calls do not pile up local references in the current frame.
		/// </summary>
		public unsafe void OnStateResult (string? p0)
		{
			if (id_onStateResult_Ljava_lang_String_ == IntPtr.Zero)
				id_onStateResult_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "onStateResult", "(Ljava/lang/String;)V");
			IntPtr native_p0 = JNIEnv.NewString (p0);
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (native_p0);
			JNIEnv.CallVoidMethod (Handle, id_onStateResult_Ljava_lang_String_, __args);
			JNIEnv.DeleteLocalRef (native_p0);
		}

#pragma warning disable 0169
		/// <summary>
		/// Lazily creates the shared asBinder delegate.
		/// </summary>
		static Delegate GetAsBinderHandler ()
		{
			if (cb_asBinder == null)
				cb_asBinder = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_AsBinder);
			return cb_asBinder;
		}

		/// <summary>
		/// Forwards asBinder to the managed implementation and returns a local handle that the JNI
		/// caller owns.
		/// </summary>
		static IntPtr n_AsBinder (IntPtr jnienv, IntPtr native__this)
		{
			global::CN.Nexgo.Smartconnect.Listener.IStateResultListener __this = global::Java.Lang.Object.GetObject<global::CN.Nexgo.Smartconnect.Listener.IStateResultListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.ToLocalJniHandle (__this.AsBinder ());
		}
#pragma warning restore 0169

		/// <summary>
		/// The wrapper returned takes over the local reference from CallObjectMethod.
		/// </summary>
		public global::Android.OS.IBinder? AsBinder ()
		{
			if (id_asBinder == IntPtr.Zero)
				id_asBinder = JNIEnv.GetMethodID (class_ref, "asBinder", "()Landroid/os/IBinder;");
			return global::Java.Lang.Object.GetObject<global::Android.OS.IBinder> (JNIEnv.CallObjectMethod (Handle, id_asBinder), JniHandleOwnership.TransferLocalRef)!;
		}
	}
}
