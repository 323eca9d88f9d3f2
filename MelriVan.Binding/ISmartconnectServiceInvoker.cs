/*
 * Lets managed code use a Java object that implements the Java interface named in the Register
 * attribute, by wrapping its JNI handle and forwarding each interface method to the Java side.
 * Outgoing calls go through the public methods: each looks up a Java method ID once against the
 * object's own runtime class, packs the arguments into a JValue array, and calls CallVoidMethod or
 * CallObjectMethod on Handle. Calls coming in from Java take the reverse path. A static
 * Get...Handler builds and caches a delegate around an n_ method, which turns the raw handles back
 * into managed values and calls the same interface method on the managed peer. The constructor
 * must run Validate and capture class_ref before any method ID lookup, and Dispose releases that
 * class reference.
 */
using System;
using Java.Interop;
using Android.OS;
using Android.Runtime;
using System.Runtime.CompilerServices;

namespace CN.Nexgo.Smartconnect {
    /// <summary>
    /// DoNotGenerateAcw means no Java callable wrapper is produced for this type; its only
    /// constructor builds it around a handle to an object that already exists on the Java side.
    /// </summary>
    [global::Android.Runtime.Register ("cn/nexgo/smartconnect/ISmartconnectService", DoNotGenerateAcw=true)]
    internal class ISmartconnectServiceInvoker : global::Java.Lang.Object, global::CN.Nexgo.Smartconnect.ISmartconnectService {
        /// <summary>
        /// Global reference to the runtime Java class of the wrapped object, set in the
        /// constructor. Every GetMethodID lookup here uses it, so it must stay valid until Dispose
        /// deletes it and resets it to zero.
        /// </summary>
        IntPtr class_ref;        

        /// <summary>
        /// Each cb_ field caches, across all instances, the delegate through which a Java call to
        /// that method is routed. Each id_ field caches, per instance, the JNI method ID for the
        /// outgoing call, with IntPtr.Zero meaning it has not been looked up yet.
        /// </summary>
        static global::System.Delegate? cb_transactionInquire_Ljava_lang_String_Lcn_nexgo_smartconnect_listener_IInquireResultListener_;
	/// <summary>
	/// Kept per instance to match the per-instance class_ref it is looked up against.
	/// </summary>
	IntPtr id_transactionInquire_Ljava_lang_String_Lcn_nexgo_smartconnect_listener_IInquireResultListener_;

        static global::System.Delegate? cb_setup_ILcn_nexgo_smartconnect_model_SetupParamsEntity_Lcn_nexgo_smartconnect_listener_ISetupResultListener_;
	IntPtr id_setup_ILcn_nexgo_smartconnect_model_SetupParamsEntity_Lcn_nexgo_smartconnect_listener_ISetupResultListener_;

        static global::System.Delegate? cb_stateRequest_Ljava_lang_String_Lcn_nexgo_smartconnect_listener_IStateResultListener_;
	IntPtr id_stateRequest_Ljava_lang_String_Lcn_nexgo_smartconnect_listener_IStateResultListener_;

        static global::System.Delegate? cb_transactionRegister_Lcn_nexgo_smartconnect_listener_ITransactionRegisterListener_;
	IntPtr id_transactionRegister_Lcn_nexgo_smartconnect_listener_ITransactionRegisterListener_;

        static global::System.Delegate? cb_transactionRegisterV2_Ljava_lang_String_Lcn_nexgo_smartconnect_listener_ITransactionRegisterListener_;
	IntPtr id_transactionRegisterV2_Ljava_lang_String_Lcn_nexgo_smartconnect_listener_ITransactionRegisterListener_;

        static global::System.Delegate? cb_transactionRequest_Lcn_nexgo_smartconnect_model_TransactionRequestEntity_Lcn_nexgo_smartconnect_listener_ITransactionResultListener_;
	IntPtr id_transactionRequest_Lcn_nexgo_smartconnect_model_TransactionRequestEntity_Lcn_nexgo_smartconnect_listener_ITransactionResultListener_;

        static global::System.Delegate? cb_transactionRequestV2_Ljava_lang_String_Lcn_nexgo_smartconnect_listener_ITransactionResultListener_;
	IntPtr id_transactionRequestV2_Ljava_lang_String_Lcn_nexgo_smartconnect_listener_ITransactionResultListener_;

        /// <summary>
        /// asBinder is the only method here whose Java form returns a value, so its delegate and
        /// call path differ from the void methods above.
        /// </summary>
        static global::System.Delegate? cb_asBinder;
	IntPtr id_asBinder;

		/// <summary>
		/// Class of the Java interface itself, taken from _members, as opposed to class_ref, which
		/// is the object's concrete class; only Validate reads it. Although _members is declared
		/// further down, C# static field rules initialize it before this first read.
		/// </summary>
		static IntPtr java_class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			// Hands the base Java.Lang.Object the member table that all instances share, built
			// from the registered Java name and this type.
			get { return _members; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			// Reports the wrapped object's runtime class, not the interface class, to the base
			// class as the threshold class.
			get { return class_ref; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			// The threshold type comes from _members and is therefore the same for every instance.
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Returns the managed peer for a handle, with transfer deciding whether the caller's JNI
		/// reference is taken over. The ! adds no runtime check, so any null from GetObject is
		/// passed through unchanged.
		/// </summary>
		public static global::CN.Nexgo.Smartconnect.ISmartconnectService GetObject (IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<global::CN.Nexgo.Smartconnect.ISmartconnectService> (handle, transfer)!;
		}

		static IntPtr Validate (IntPtr handle)
		{
			// Runs inside the constructor's base call, before the handle is stored. A handle to an
			// object that does not implement the interface is rejected with an
			// InvalidCastException that names its actual Java class. A valid handle is returned
			// untouched.
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (handle), "cn.nexgo.smartconnect.ISmartconnectService"));
			return handle;
		}

		protected override void Dispose (bool disposing)
		{
			// On a repeated Dispose, class_ref is already zero, so the global reference is deleted
			// only once.
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			// Base disposal runs last, after the class reference owned by this wrapper has been
			// released.
			base.Dispose (disposing);
		}

		public ISmartconnectServiceInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// Handle is already set by the base constructor here. GetObjectClass returns a local
			// reference that is valid only in the current JNI frame, so it is promoted to a global
			// reference for later calls. The local reference is then deleted at once, so it does
			// not occupy a slot in the local reference table.
			IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
			class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		/// <summary>
		/// Builds the delegate on the first request and reuses it afterwards. The cast to the
		/// marshal delegate type fixes the native signature, which must match the parameter list of
		/// the n_ method it wraps. The static field keeps the delegate reachable after it is handed
		/// out.
		/// </summary>
		static Delegate GetTransactionInquire_Ljava_lang_String_Lcn_nexgo_smartconnect_listener_IInquireResultListener_Handler ()
		{
			if (cb_transactionInquire_Ljava_lang_String_Lcn_nexgo_smartconnect_listener_IInquireResultListener_ == null)
				cb_transactionInquire_Ljava_lang_String_Lcn_nexgo_smartconnect_listener_IInquireResultListener_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_V) n_TransactionInquire_Ljava_lang_String_Lcn_nexgo_smartconnect_listener_IInquireResultListener_);
			return cb_transactionInquire_Ljava_lang_String_Lcn_nexgo_smartconnect_listener_IInquireResultListener_;
		}

		/// <summary>
		/// Entry point for a call made from Java. native__this becomes its managed peer, and the
		/// Java string and listener become managed values. All of this uses DoNotTransfer, because
		/// the references belong to the calling JNI frame and are not deleted here. The ! operators
		/// add no checks, so a Java null reaches TransactionInquire as null.
		/// </summary>
		static void n_TransactionInquire_Ljava_lang_String_Lcn_nexgo_smartconnect_listener_IInquireResultListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			global::CN.Nexgo.Smartconnect.ISmartconnectService __this = global::Java.Lang.Object.GetObject<global::CN.Nexgo.Smartconnect.ISmartconnectService> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			string? p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			global::CN.Nexgo.Smartconnect.Listener.IInquireResultListener? p1 = global::Java.Lang.Object.GetObject<global::CN.Nexgo.Smartconnect.Listener.IInquireResultListener> (native_p1, JniHandleOwnership.DoNotTransfer)!;
			__this.TransactionInquire (p0!, p1!);
		}

		public unsafe void TransactionInquire (string? p0, global::CN.Nexgo.Smartconnect.Listener.IInquireResultListener? p1)
		{
			// The name and the signature string must match the Java declaration exactly, or
			// GetMethodID fails.
			if (id_transactionInquire_Ljava_lang_String_Lcn_nexgo_smartconnect_listener_IInquireResultListener_ == IntPtr.Zero)
				id_transactionInquire_Ljava_lang_String_Lcn_nexgo_smartconnect_listener_IInquireResultListener_ = JNIEnv.GetMethodID (class_ref, "transactionInquire", "(Ljava/lang/String;Lcn/nexgo/smartconnect/listener/IInquireResultListener;)V");
			// NewString creates a local reference that this method owns. It is deleted once
			// CallVoidMethod returns, because nothing here needs it afterwards.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			// The argument array lives on the stack for this call only. Its order must match the
			// signature string: the string first, then the listener.
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue (native_p0);
			// The listener is passed as a managed peer whose existing handle fills the slot, so no
			// reference is created or freed for it here.
			__args [1] = new JValue (p1);
			JNIEnv.CallVoidMethod (Handle, id_transactionInquire_Ljava_lang_String_Lcn_nexgo_smartconnect_listener_IInquireResultListener_, __args);
			JNIEnv.DeleteLocalRef (native_p0);
		}

		/// <summary>
		/// Same caching pattern as the other handlers, but with a marshal delegate type that also
		/// carries the leading int argument.
		/// </summary>
		static Delegate GetSetup_ILcn_nexgo_smartconnect_model_SetupParamsEntity_Lcn_nexgo_smartconnect_listener_ISetupResultListener_Handler ()
		{
			if (cb_setup_ILcn_nexgo_smartconnect_model_SetupParamsEntity_Lcn_nexgo_smartconnect_listener_ISetupResultListener_ == null)
				cb_setup_ILcn_nexgo_smartconnect_model_SetupParamsEntity_Lcn_nexgo_smartconnect_listener_ISetupResultListener_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPILL_V) n_Setup_ILcn_nexgo_smartconnect_model_SetupParamsEntity_Lcn_nexgo_smartconnect_listener_ISetupResultListener_);
			return cb_setup_ILcn_nexgo_smartconnect_model_SetupParamsEntity_Lcn_nexgo_smartconnect_listener_ISetupResultListener_;
		}

		/// <summary>
		/// The int arrives as a plain value and needs no conversion. Only the entity and listener
		/// handles are mapped to managed peers.
		/// </summary>
		static void n_Setup_ILcn_nexgo_smartconnect_model_SetupParamsEntity_Lcn_nexgo_smartconnect_listener_ISetupResultListener_ (IntPtr jnienv, IntPtr native__this, int p0, IntPtr native_p1, IntPtr native_p2)
		{
			global::CN.Nexgo.Smartconnect.ISmartconnectService __this = global::Java.Lang.Object.GetObject<global::CN.Nexgo.Smartconnect.ISmartconnectService> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::CN.Nexgo.Smartconnect.Model.SetupParamsEntity? p1 = global::Java.Lang.Object.GetObject<global::CN.Nexgo.Smartconnect.Model.SetupParamsEntity> (native_p1, JniHandleOwnership.DoNotTransfer)!;
			global::CN.Nexgo.Smartconnect.Listener.ISetupResultListener? p2 = global::Java.Lang.Object.GetObject<global::CN.Nexgo.Smartconnect.Listener.ISetupResultListener> (native_p2, JniHandleOwnership.DoNotTransfer)!;
			__this.Setup (p0, p1!, p2!);
		}

		public unsafe void Setup (int p0, global::CN.Nexgo.Smartconnect.Model.SetupParamsEntity? p1, global::CN.Nexgo.Smartconnect.Listener.ISetupResultListener? p2)
		{
			if (id_setup_ILcn_nexgo_smartconnect_model_SetupParamsEntity_Lcn_nexgo_smartconnect_listener_ISetupResultListener_ == IntPtr.Zero)
				id_setup_ILcn_nexgo_smartconnect_model_SetupParamsEntity_Lcn_nexgo_smartconnect_listener_ISetupResultListener_ = JNIEnv.GetMethodID (class_ref, "setup", "(ILcn/nexgo/smartconnect/model/SetupParamsEntity;Lcn/nexgo/smartconnect/listener/ISetupResultListener;)V");
			// Setup has no string argument, so it creates no local references and has nothing to
			// delete after the call.
			JValue* __args = stackalloc JValue [3];
			__args [0] = new JValue (p0);
			__args [1] = new JValue (p1);
			__args [2] = new JValue (p2);
			JNIEnv.CallVoidMethod (Handle, id_setup_ILcn_nexgo_smartconnect_model_SetupParamsEntity_Lcn_nexgo_smartconnect_listener_ISetupResultListener_, __args);
		}

		static Delegate GetStateRequest_Ljava_lang_String_Lcn_nexgo_smartconnect_listener_IStateResultListener_Handler ()
		{
			if (cb_stateRequest_Ljava_lang_String_Lcn_nexgo_smartconnect_listener_IStateResultListener_ == null)
				cb_stateRequest_Ljava_lang_String_Lcn_nexgo_smartconnect_listener_IStateResultListener_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_V) n_StateRequest_Ljava_lang_String_Lcn_nexgo_smartconnect_listener_IStateResultListener_);
			return cb_stateRequest_Ljava_lang_String_Lcn_nexgo_smartconnect_listener_IStateResultListener_;
		}

		static void n_StateRequest_Ljava_lang_String_Lcn_nexgo_smartconnect_listener_IStateResultListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			global::CN.Nexgo.Smartconnect.ISmartconnectService __this = global::Java.Lang.Object.GetObject<global::CN.Nexgo.Smartconnect.ISmartconnectService> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			string? p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			global::CN.Nexgo.Smartconnect.Listener.IStateResultListener? p1 = global::Java.Lang.Object.GetObject<global::CN.Nexgo.Smartconnect.Listener.IStateResultListener> (native_p1, JniHandleOwnership.DoNotTransfer)!;
			__this.StateRequest (p0!, p1!);
		}

		public unsafe void StateRequest (string? p0, global::CN.Nexgo.Smartconnect.Listener.IStateResultListener? p1)
		{
			if (id_stateRequest_Ljava_lang_String_Lcn_nexgo_smartconnect_listener_IStateResultListener_ == IntPtr.Zero)
				id_stateRequest_Ljava_lang_String_Lcn_nexgo_smartconnect_listener_IStateResultListener_ = JNIEnv.GetMethodID (class_ref, "stateRequest", "(Ljava/lang/String;Lcn/nexgo/smartconnect/listener/IStateResultListener;)V");
			// Same string handling as TransactionInquire: a local reference is created here and
			// deleted after the call.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue (native_p0);
			__args [1] = new JValue (p1);
			JNIEnv.CallVoidMethod (Handle, id_stateRequest_Ljava_lang_String_Lcn_nexgo_smartconnect_listener_IStateResultListener_, __args);
			JNIEnv.DeleteLocalRef (native_p0);
		}

		/// <summary>
		/// Single-argument variant. Its marshal delegate type differs from those of the
		/// two-argument handlers, so the cast must change together with the parameter list of
		/// n_TransactionRegister.
		/// </summary>
		static Delegate GetTransactionRegister_Lcn_nexgo_smartconnect_listener_ITransactionRegisterListener_Handler ()
		{
			if (cb_transactionRegister_Lcn_nexgo_smartconnect_listener_ITransactionRegisterListener_ == null)
				cb_transactionRegister_Lcn_nexgo_smartconnect_listener_ITransactionRegisterListener_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_TransactionRegister_Lcn_nexgo_smartconnect_listener_ITransactionRegisterListener_);
			return cb_transactionRegister_Lcn_nexgo_smartconnect_listener_ITransactionRegisterListener_;
		}

		/// <summary>
		/// Only one Java object arrives besides the receiver, so there is no string conversion.
		/// </summary>
		static void n_TransactionRegister_Lcn_nexgo_smartconnect_listener_ITransactionRegisterListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::CN.Nexgo.Smartconnect.ISmartconnectService __this = global::Java.Lang.Object.GetObject<global::CN.Nexgo.Smartconnect.ISmartconnectService> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::CN.Nexgo.Smartconnect.Listener.ITransactionRegisterListener? p0 = global::Java.Lang.Object.GetObject<global::CN.Nexgo.Smartconnect.Listener.ITransactionRegisterListener> (native_p0, JniHandleOwnership.DoNotTransfer)!;
			__this.TransactionRegister (p0!);
		}

		public unsafe void TransactionRegister (global::CN.Nexgo.Smartconnect.Listener.ITransactionRegisterListener? p0)
		{
			if (id_transactionRegister_Lcn_nexgo_smartconnect_listener_ITransactionRegisterListener_ == IntPtr.Zero)
				id_transactionRegister_Lcn_nexgo_smartconnect_listener_ITransactionRegisterListener_ = JNIEnv.GetMethodID (class_ref, "transactionRegister", "(Lcn/nexgo/smartconnect/listener/ITransactionRegisterListener;)V");
			// One slot only, matching the single listener parameter in the signature.
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			JNIEnv.CallVoidMethod (Handle, id_transactionRegister_Lcn_nexgo_smartconnect_listener_ITransactionRegisterListener_, __args);
		}

		static Delegate GetTransactionRegisterV2_Ljava_lang_String_Lcn_nexgo_smartconnect_listener_ITransactionRegisterListener_Handler ()
		{
			if (cb_transactionRegisterV2_Ljava_lang_String_Lcn_nexgo_smartconnect_listener_ITransactionRegisterListener_ == null)
				cb_transactionRegisterV2_Ljava_lang_String_Lcn_nexgo_smartconnect_listener_ITransactionRegisterListener_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_V) n_TransactionRegisterV2_Ljava_lang_String_Lcn_nexgo_smartconnect_listener_ITransactionRegisterListener_);
			return cb_transactionRegisterV2_Ljava_lang_String_Lcn_nexgo_smartconnect_listener_ITransactionRegisterListener_;
		}

		static void n_TransactionRegisterV2_Ljava_lang_String_Lcn_nexgo_smartconnect_listener_ITransactionRegisterListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			global::CN.Nexgo.Smartconnect.ISmartconnectService __this = global::Java.Lang.Object.GetObject<global::CN.Nexgo.Smartconnect.ISmartconnectService> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			string? p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			global::CN.Nexgo.Smartconnect.Listener.ITransactionRegisterListener? p1 = global::Java.Lang.Object.GetObject<global::CN.Nexgo.Smartconnect.Listener.ITransactionRegisterListener> (native_p1, JniHandleOwnership.DoNotTransfer)!;
			__this.TransactionRegisterV2 (p0!, p1!);
		}

		public unsafe void TransactionRegisterV2 (string? p0, global::CN.Nexgo.Smartconnect.Listener.ITransactionRegisterListener? p1)
		{
			if (id_transactionRegisterV2_Ljava_lang_String_Lcn_nexgo_smartconnect_listener_ITransactionRegisterListener_ == IntPtr.Zero)
				id_transactionRegisterV2_Ljava_lang_String_Lcn_nexgo_smartconnect_listener_ITransactionRegisterListener_ = JNIEnv.GetMethodID (class_ref, "transactionRegisterV2", "(Ljava/lang/String;Lcn/nexgo/smartconnect/listener/ITransactionRegisterListener;)V");
			// A string precedes the listener here, which is why this method follows the NewString
			// and DeleteLocalRef pattern while TransactionRegister does not.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue (native_p0);
			__args [1] = new JValue (p1);
			JNIEnv.CallVoidMethod (Handle, id_transactionRegisterV2_Ljava_lang_String_Lcn_nexgo_smartconnect_listener_ITransactionRegisterListener_, __args);
			JNIEnv.DeleteLocalRef (native_p0);
		}

		static Delegate GetTransactionRequest_Lcn_nexgo_smartconnect_model_TransactionRequestEntity_Lcn_nexgo_smartconnect_listener_ITransactionResultListener_Handler ()
		{
			if (cb_transactionRequest_Lcn_nexgo_smartconnect_model_TransactionRequestEntity_Lcn_nexgo_smartconnect_listener_ITransactionResultListener_ == null)
				cb_transactionRequest_Lcn_nexgo_smartconnect_model_TransactionRequestEntity_Lcn_nexgo_smartconnect_listener_ITransactionResultListener_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_V) n_TransactionRequest_Lcn_nexgo_smartconnect_model_TransactionRequestEntity_Lcn_nexgo_smartconnect_listener_ITransactionResultListener_);
			return cb_transactionRequest_Lcn_nexgo_smartconnect_model_TransactionRequestEntity_Lcn_nexgo_smartconnect_listener_ITransactionResultListener_;
		}

		/// <summary>
		/// Both arguments are Java objects, so both go through GetObject and no string conversion
		/// is needed.
		/// </summary>
		static void n_TransactionRequest_Lcn_nexgo_smartconnect_model_TransactionRequestEntity_Lcn_nexgo_smartconnect_listener_ITransactionResultListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			global::CN.Nexgo.Smartconnect.ISmartconnectService __this = global::Java.Lang.Object.GetObject<global::CN.Nexgo.Smartconnect.ISmartconnectService> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::CN.Nexgo.Smartconnect.Model.TransactionRequestEntity? p0 = global::Java.Lang.Object.GetObject<global::CN.Nexgo.Smartconnect.Model.TransactionRequestEntity> (native_p0, JniHandleOwnership.DoNotTransfer)!;
			global::CN.Nexgo.Smartconnect.Listener.ITransactionResultListener? p1 = global::Java.Lang.Object.GetObject<global::CN.Nexgo.Smartconnect.Listener.ITransactionResultListener> (native_p1, JniHandleOwnership.DoNotTransfer)!;
			__this.TransactionRequest (p0!, p1!);
		}

		public unsafe void TransactionRequest (global::CN.Nexgo.Smartconnect.Model.TransactionRequestEntity? p0, global::CN.Nexgo.Smartconnect.Listener.ITransactionResultListener? p1)
		{
			if (id_transactionRequest_Lcn_nexgo_smartconnect_model_TransactionRequestEntity_Lcn_nexgo_smartconnect_listener_ITransactionResultListener_ == IntPtr.Zero)
				id_transactionRequest_Lcn_nexgo_smartconnect_model_TransactionRequestEntity_Lcn_nexgo_smartconnect_listener_ITransactionResultListener_ = JNIEnv.GetMethodID (class_ref, "transactionRequest", "(Lcn/nexgo/smartconnect/model/TransactionRequestEntity;Lcn/nexgo/smartconnect/listener/ITransactionResultListener;)V");
			// No local references are created, so nothing needs deleting after the call.
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue (p0);
			__args [1] = new JValue (p1);
			JNIEnv.CallVoidMethod (Handle, id_transactionRequest_Lcn_nexgo_smartconnect_model_TransactionRequestEntity_Lcn_nexgo_smartconnect_listener_ITransactionResultListener_, __args);
		}

		static Delegate GetTransactionRequestV2_Ljava_lang_String_Lcn_nexgo_smartconnect_listener_ITransactionResultListener_Handler ()
		{
			if (cb_transactionRequestV2_Ljava_lang_String_Lcn_nexgo_smartconnect_listener_ITransactionResultListener_ == null)
				cb_transactionRequestV2_Ljava_lang_String_Lcn_nexgo_smartconnect_listener_ITransactionResultListener_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_V) n_TransactionRequestV2_Ljava_lang_String_Lcn_nexgo_smartconnect_listener_ITransactionResultListener_);
			return cb_transactionRequestV2_Ljava_lang_String_Lcn_nexgo_smartconnect_listener_ITransactionResultListener_;
		}

		static void n_TransactionRequestV2_Ljava_lang_String_Lcn_nexgo_smartconnect_listener_ITransactionResultListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			global::CN.Nexgo.Smartconnect.ISmartconnectService __this = global::Java.Lang.Object.GetObject<global::CN.Nexgo.Smartconnect.ISmartconnectService> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			string? p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			global::CN.Nexgo.Smartconnect.Listener.ITransactionResultListener? p1 = global::Java.Lang.Object.GetObject<global::CN.Nexgo.Smartconnect.Listener.ITransactionResultListener> (native_p1, JniHandleOwnership.DoNotTransfer)!;
			__this.TransactionRequestV2 (p0!, p1!);
		}

		public unsafe void TransactionRequestV2 (string? p0, global::CN.Nexgo.Smartconnect.Listener.ITransactionResultListener? p1)
		{
			if (id_transactionRequestV2_Ljava_lang_String_Lcn_nexgo_smartconnect_listener_ITransactionResultListener_ == IntPtr.Zero)
				id_transactionRequestV2_Ljava_lang_String_Lcn_nexgo_smartconnect_listener_ITransactionResultListener_ = JNIEnv.GetMethodID (class_ref, "transactionRequestV2", "(Ljava/lang/String;Lcn/nexgo/smartconnect/listener/ITransactionResultListener;)V");
			// Like the other string-taking methods, the string's local reference is owned here and
			// released after the call.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue (native_p0);
			__args [1] = new JValue (p1);
			JNIEnv.CallVoidMethod (Handle, id_transactionRequestV2_Ljava_lang_String_Lcn_nexgo_smartconnect_listener_ITransactionResultListener_, __args);
			JNIEnv.DeleteLocalRef (native_p0);
		}

		/// <summary>
		/// Wraps n_AsBinder in a marshal delegate type for a method with no arguments besides the
		/// receiver and with an object result.
		/// </summary>
		static Delegate GetAsBinderHandler ()
		{
			if (cb_asBinder == null)
				cb_asBinder = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_AsBinder);
			return cb_asBinder;
		}

		/// <summary>
		/// The only incoming method that returns a value. The managed IBinder is converted by
		/// ToLocalJniHandle into a local reference, which the JNI caller receives as the result.
		/// </summary>
		static IntPtr n_AsBinder (IntPtr jnienv, IntPtr native__this)
		{
			global::CN.Nexgo.Smartconnect.ISmartconnectService __this = global::Java.Lang.Object.GetObject<global::CN.Nexgo.Smartconnect.ISmartconnectService> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.ToLocalJniHandle (__this.AsBinder ());
		}

		/// <summary>
		/// Shared by all instances and built from the Java interface name and this type.
		/// java_class_ref, JniPeerMembers and ThresholdType all read it.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("cn/nexgo/smartconnect/ISmartconnectService", typeof (ISmartconnectServiceInvoker));

		public global::Android.OS.IBinder? AsBinder ()
		{
			if (id_asBinder == IntPtr.Zero)
				id_asBinder = JNIEnv.GetMethodID (class_ref, "asBinder", "()Landroid/os/IBinder;");
			// CallObjectMethod returns a new local reference. TransferLocalRef hands ownership of
			// it to GetObject, so this method does not delete it itself.
			return global::Java.Lang.Object.GetObject<global::Android.OS.IBinder> (JNIEnv.CallObjectMethod (Handle, id_asBinder), JniHandleOwnership.TransferLocalRef);
		}

	}
}
