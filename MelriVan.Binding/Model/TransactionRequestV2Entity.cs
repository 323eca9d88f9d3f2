/*
 * Exposes a Java transaction-request object to C# as a set of properties, each of which forwards
 * to a Java getter or setter over JNI instead of storing anything in managed memory. Reads go
 * through _members.InstanceMethods with a method-name-plus-signature string and wrap the returned
 * local reference. Writes pack one argument into a stack-allocated JniArgumentValue and call the
 * void setter. The static n_ methods and their cached delegates run the other way: the Android
 * runtime binds them by the names given in each Register attribute, so Java calls on a managed
 * subclass reach its overriding property. All state lives on the Java instance, whose handle the
 * public constructor creates or the protected constructor adopts, while _members holds the
 * per-class JNI lookup data that every instance shares.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace CN.Nexgo.Smartconnect.Model
{
	/// <java-name>cn/nexgo/smartconnect/model/TransactionRequestV2Entity</java-name>
	[global::Android.Runtime.Register ("cn/nexgo/smartconnect/model/TransactionRequestV2Entity", DoNotGenerateAcw=true)]
	public class TransactionRequestV2Entity : global::Java.Lang.Object {
	/// <java-name>getAmount</java-name>
	public virtual unsafe global::Java.Lang.Long Amount
	{
		// The third Register argument names the static connector method further down that hands
		// the runtime a delegate for this getter. The runtime looks it up when a managed subclass
		// overrides Amount, so renaming either side without the other breaks Java calls to
		// getAmount on such a subclass.
		[global::Android.Runtime.Register ("getAmount", "()Ljava/lang/Long;", "GetGetAmountHandler")]
		get {
			// The id joins the Java method name and its JNI signature, and _members resolves the
			// Java method from this exact text. A mismatch with the Java declaration, such as a J
			// where Ljava/lang/Long; belongs, fails when the getter first runs, not at build time.
			const string __id = "getAmount.()Ljava/lang/Long;";
			                        // The call is virtual when this object is exactly this type.
			                        // It goes non-virtually to this class's Java method when a
			                        // managed subclass is involved, so an override that calls
			                        // base.Amount does not loop back into itself. The null
			                        // argument pointer matches the getter's empty parameter list.
			                        var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
			// Because the Java type is the boxed java.lang.Long, the result can be a null
			// reference, which is distinct from an amount of zero. TransferLocalRef gives the
			// wrapper ownership of the local reference in __rm, so nothing here deletes it
			// separately.
			return global::Java.Lang.Object.GetObject<global::Java.Lang.Long> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}
		// Pairs the setter with n_SetAmount_Ljava_lang_Long_ through the named connector, so a
		// Java call to setAmount on a managed subclass instance runs the overriding setter.
		[global::Android.Runtime.Register ("setAmount", "(Ljava/lang/Long;)V", "GetSetAmount_Ljava_lang_Long_Handler")]
					set {
			const string __id = "setAmount.(Ljava/lang/Long;)V";
			                        try {
				// One JNI argument slot for the single Long parameter. The stack memory ends when
				// the setter returns, which is why the property is unsafe and why nothing may keep
				// __args.
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null value is sent as IntPtr.Zero, which Java receives as null. Otherwise the
				// wrapper's existing handle is passed directly and no new reference is created.
				// For example, Amount = null reaches Java as setAmount(null), while Amount = new
				// Java.Lang.Long(500) passes that Long's own handle.
				__args [0] = new JniArgumentValue ((value == null) ? IntPtr.Zero : ((global::Java.Lang.Object) value).Handle);
				// Any Java exception thrown by setAmount surfaces here as a managed exception, and
				// the finally block still runs.
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				// KeepAlive keeps the managed wrapper reachable until after the JNI call. Without
				// it, the collector could finalize value and release its Java reference while Java
				// is still reading the raw handle copied into __args.
				global::System.GC.KeepAlive (value);
			}
		}
	}

	/// <java-name>getCancelMode</java-name>
	public virtual unsafe global::Java.Lang.Integer CancelMode
	{
		// Same get/set shape as Amount, with java.lang.Integer in place of Long. The connector
		// names in both Register attributes must match the handler methods defined below.
		[global::Android.Runtime.Register ("getCancelMode", "()Ljava/lang/Integer;", "GetGetCancelModeHandler")]
		get {
			const string __id = "getCancelMode.()Ljava/lang/Integer;";
			                        var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
			// Returns a boxed Integer, so an unset mode can arrive as null rather than 0. Callers
			// converting it to int must handle that case first.
			return global::Java.Lang.Object.GetObject<global::Java.Lang.Integer> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}
		[global::Android.Runtime.Register ("setCancelMode", "(Ljava/lang/Integer;)V", "GetSetCancelMode_Ljava_lang_Integer_Handler")]
					set {
			const string __id = "setCancelMode.(Ljava/lang/Integer;)V";
			                        try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// Passing null clears the mode on the Java side. A non-null Integer is forwarded
				// by its existing handle, just as in the Amount setter.
				__args [0] = new JniArgumentValue ((value == null) ? IntPtr.Zero : ((global::Java.Lang.Object) value).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				global::System.GC.KeepAlive (value);
			}
		}
	}

	/// <java-name>getClientID</java-name>
	public virtual unsafe string ClientID
	{
		// String properties differ from the object ones: the JNI signature uses java/lang/String,
		// and the value crosses as a managed string, not a Java wrapper.
		[global::Android.Runtime.Register ("getClientID", "()Ljava/lang/String;", "GetGetClientIDHandler")]
		get {
			const string __id = "getClientID.()Ljava/lang/String;";
			                        var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
			// GetString copies the Java characters into a new managed string and, because of
			// TransferLocalRef, deletes the local reference afterwards. A Java null becomes a C#
			// null.
			return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}
		[global::Android.Runtime.Register ("setClientID", "(Ljava/lang/String;)V", "GetSetClientID_Ljava_lang_String_Handler")]
		set {
			const string __id = "setClientID.(Ljava/lang/String;)V";
			// A C# string has no Java handle to reuse, so each assignment creates a new
			// java.lang.String local reference. A null value yields IntPtr.Zero, which Java sees
			// as null.
			var native_value = JNIEnv.NewString (value);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_value);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				// The setter owns native_value and deletes it in finally, even when the Java call
				// throws. Without this, each assignment made outside a JNI callback would leave a
				// local reference behind, and a long loop of assignments could fill the thread's
				// local reference table.
				JNIEnv.DeleteLocalRef (native_value);
			}
		}
	}

	/// <java-name>getClientInfo</java-name>
	public virtual unsafe global::CN.Nexgo.Smartconnect.Model.ClientInfoEntity ClientInfo
	{
		// ClientInfo carries another bound model type, so it follows the object pattern with a
		// ClientInfoEntity signature rather than the string pattern.
		[global::Android.Runtime.Register ("getClientInfo", "()Lcn/nexgo/smartconnect/model/ClientInfoEntity;", "GetGetClientInfoHandler")]
		get {
			const string __id = "getClientInfo.()Lcn/nexgo/smartconnect/model/ClientInfoEntity;";
			                        var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
			// GetObject looks up or creates the ClientInfoEntity wrapper for the returned handle
			// and takes over the local reference. A null Java field gives null.
			return global::Java.Lang.Object.GetObject<global::CN.Nexgo.Smartconnect.Model.ClientInfoEntity> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}
		[global::Android.Runtime.Register ("setClientInfo", "(Lcn/nexgo/smartconnect/model/ClientInfoEntity;)V", "GetSetClientInfo_Lcn_nexgo_smartconnect_model_ClientInfoEntity_Handler")]
					set {
			const string __id = "setClientInfo.(Lcn/nexgo/smartconnect/model/ClientInfoEntity;)V";
			                        try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// The cast to Java.Lang.Object reaches the Handle property. The entity's own
				// reference is passed, so this setter allocates nothing that needs releasing.
				__args [0] = new JniArgumentValue ((value == null) ? IntPtr.Zero : ((global::Java.Lang.Object) value).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				global::System.GC.KeepAlive (value);
			}
		}
	}

	/// <java-name>getCurrencyCode</java-name>
	public virtual unsafe string CurrencyCode
	{
		// A plain string property: reading returns a fresh managed copy, and writing creates a
		// temporary Java string that is freed before the setter returns.
		[global::Android.Runtime.Register ("getCurrencyCode", "()Ljava/lang/String;", "GetGetCurrencyCodeHandler")]
		get {
			const string __id = "getCurrencyCode.()Ljava/lang/String;";
			                        var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
			// Each read crosses JNI and copies again, so two reads of CurrencyCode give equal
			// strings that are separate managed objects.
			return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}
		[global::Android.Runtime.Register ("setCurrencyCode", "(Ljava/lang/String;)V", "GetSetCurrencyCode_Ljava_lang_String_Handler")]
		set {
			const string __id = "setCurrencyCode.(Ljava/lang/String;)V";
			// Assigning null sends Java null rather than an empty string. The Java side therefore
			// sees "not set", not "".
			var native_value = JNIEnv.NewString (value);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_value);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				// Deletes only the temporary Java string made above. The Java object may still
				// hold the string it received, since JNI local deletion drops this reference
				// alone.
				JNIEnv.DeleteLocalRef (native_value);
			}
		}
	}

	/// <java-name>getOriginReferenceNum</java-name>
	public virtual unsafe string OriginReferenceNum
	{
		// Same string pattern, under the getOriginReferenceNum/setOriginReferenceNum names. All
		// four strings in this block must stay in step with the Java method names.
		[global::Android.Runtime.Register ("getOriginReferenceNum", "()Ljava/lang/String;", "GetGetOriginReferenceNumHandler")]
		get {
			const string __id = "getOriginReferenceNum.()Ljava/lang/String;";
			                        var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
			// The getter releases the returned local reference through TransferLocalRef once the
			// characters are copied.
			return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}
		[global::Android.Runtime.Register ("setOriginReferenceNum", "(Ljava/lang/String;)V", "GetSetOriginReferenceNum_Ljava_lang_String_Handler")]
		set {
			const string __id = "setOriginReferenceNum.(Ljava/lang/String;)V";
			// A new local Java string is created for each write. It is released in the finally
			// below.
			var native_value = JNIEnv.NewString (value);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_value);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_value);
			}
		}
	}

	/// <java-name>getOriginTransactionID</java-name>
	public virtual unsafe string OriginTransactionID
	{
		// Same string pattern as OriginReferenceNum, under the originTransactionID names.
		[global::Android.Runtime.Register ("getOriginTransactionID", "()Ljava/lang/String;", "GetGetOriginTransactionIDHandler")]
		get {
			const string __id = "getOriginTransactionID.()Ljava/lang/String;";
			                        var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
			// A null Java result becomes a null managed string.
			return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}
		[global::Android.Runtime.Register ("setOriginTransactionID", "(Ljava/lang/String;)V", "GetSetOriginTransactionID_Ljava_lang_String_Handler")]
		set {
			const string __id = "setOriginTransactionID.(Ljava/lang/String;)V";
			// The temporary Java string lives only for the duration of this call.
			var native_value = JNIEnv.NewString (value);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_value);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_value);
			}
		}
	}

	/// <java-name>getPreferableReceiptType</java-name>
	public virtual unsafe global::CN.Nexgo.Smartconnect.Model.ReceiptType PreferableReceiptType
	{
		// ReceiptType is a bound Java class, not a C# enum. Values are wrapper objects compared by
		// reference, and the property can be null.
		[global::Android.Runtime.Register ("getPreferableReceiptType", "()Lcn/nexgo/smartconnect/model/ReceiptType;", "GetGetPreferableReceiptTypeHandler")]
		get {
			const string __id = "getPreferableReceiptType.()Lcn/nexgo/smartconnect/model/ReceiptType;";
			                        var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
			// Wraps whatever ReceiptType instance Java returns, reusing an existing wrapper where
			// the runtime already has one for that object.
			return global::Java.Lang.Object.GetObject<global::CN.Nexgo.Smartconnect.Model.ReceiptType> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}
		[global::Android.Runtime.Register ("setPreferableReceiptType", "(Lcn/nexgo/smartconnect/model/ReceiptType;)V", "GetSetPreferableReceiptType_Lcn_nexgo_smartconnect_model_ReceiptType_Handler")]
					set {
			const string __id = "setPreferableReceiptType.(Lcn/nexgo/smartconnect/model/ReceiptType;)V";
			                        try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null value sends Java null. Otherwise the ReceiptType object's own handle is
				// passed.
				__args [0] = new JniArgumentValue ((value == null) ? IntPtr.Zero : ((global::Java.Lang.Object) value).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				global::System.GC.KeepAlive (value);
			}
		}
	}

	/// <java-name>getPrintByPaymentApp</java-name>
	public virtual unsafe global::Java.Lang.Boolean PrintByPaymentApp
	{
		// java.lang.Boolean is boxed, so this property has three states: true, false and null,
		// where null means no value was set.
		[global::Android.Runtime.Register ("getPrintByPaymentApp", "()Ljava/lang/Boolean;", "GetGetPrintByPaymentAppHandler")]
		get {
			const string __id = "getPrintByPaymentApp.()Ljava/lang/Boolean;";
			                        var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
			// Check for null before reading BooleanValue(); a null result is not the same as
			// false.
			return global::Java.Lang.Object.GetObject<global::Java.Lang.Boolean> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}
		[global::Android.Runtime.Register ("setPrintByPaymentApp", "(Ljava/lang/Boolean;)V", "GetSetPrintByPaymentApp_Ljava_lang_Boolean_Handler")]
					set {
			const string __id = "setPrintByPaymentApp.(Ljava/lang/Boolean;)V";
			                        try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// Assigning null passes IntPtr.Zero, leaving the Java field unset rather than
				// false.
				__args [0] = new JniArgumentValue ((value == null) ? IntPtr.Zero : ((global::Java.Lang.Object) value).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				global::System.GC.KeepAlive (value);
			}
		}
	}

	/// <java-name>getRedirectInfo</java-name>
	public virtual unsafe global::CN.Nexgo.Smartconnect.Model.TransactionRequestRedirectInfoEntity RedirectInfo
	{
		// RedirectInfo carries a nested bound entity, which follows the same object pattern as
		// ClientInfo.
		[global::Android.Runtime.Register ("getRedirectInfo", "()Lcn/nexgo/smartconnect/model/TransactionRequestRedirectInfoEntity;", "GetGetRedirectInfoHandler")]
		get {
			const string __id = "getRedirectInfo.()Lcn/nexgo/smartconnect/model/TransactionRequestRedirectInfoEntity;";
			                        var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
			// Returns the wrapper for the nested entity, or null when Java returns null.
			return global::Java.Lang.Object.GetObject<global::CN.Nexgo.Smartconnect.Model.TransactionRequestRedirectInfoEntity> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}
		[global::Android.Runtime.Register ("setRedirectInfo", "(Lcn/nexgo/smartconnect/model/TransactionRequestRedirectInfoEntity;)V", "GetSetRedirectInfo_Lcn_nexgo_smartconnect_model_TransactionRequestRedirectInfoEntity_Handler")]
					set {
			const string __id = "setRedirectInfo.(Lcn/nexgo/smartconnect/model/TransactionRequestRedirectInfoEntity;)V";
			                        try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// The nested entity is passed by its existing handle, and KeepAlive below keeps it
				// from being collected during the call.
				__args [0] = new JniArgumentValue ((value == null) ? IntPtr.Zero : ((global::Java.Lang.Object) value).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				global::System.GC.KeepAlive (value);
			}
		}
	}

	/// <java-name>getRedirectPackageName</java-name>
	public virtual unsafe string RedirectPackageName
	{
		// String pattern again, under the redirectPackageName names.
		[global::Android.Runtime.Register ("getRedirectPackageName", "()Ljava/lang/String;", "GetGetRedirectPackageNameHandler")]
		get {
			const string __id = "getRedirectPackageName.()Ljava/lang/String;";
			                        var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
			// Copies the Java string and frees its local reference.
			return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}
		[global::Android.Runtime.Register ("setRedirectPackageName", "(Ljava/lang/String;)V", "GetSetRedirectPackageName_Ljava_lang_String_Handler")]
		set {
			const string __id = "setRedirectPackageName.(Ljava/lang/String;)V";
			// The temporary Java string is deleted in the finally block.
			var native_value = JNIEnv.NewString (value);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_value);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_value);
			}
		}
	}

	/// <java-name>getTipAmount</java-name>
	public virtual unsafe global::Java.Lang.Long TipAmount
	{
		// TipAmount mirrors Amount: a boxed Long that can be null, kept separate from a tip of
		// zero.
		[global::Android.Runtime.Register ("getTipAmount", "()Ljava/lang/Long;", "GetGetTipAmountHandler")]
		get {
			const string __id = "getTipAmount.()Ljava/lang/Long;";
			                        var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
			// TransferLocalRef passes ownership of the returned reference to the Long wrapper.
			return global::Java.Lang.Object.GetObject<global::Java.Lang.Long> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}
		[global::Android.Runtime.Register ("setTipAmount", "(Ljava/lang/Long;)V", "GetSetTipAmount_Ljava_lang_Long_Handler")]
					set {
			const string __id = "setTipAmount.(Ljava/lang/Long;)V";
			                        try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// Null clears the tip on the Java side. A Long is passed by its handle.
				__args [0] = new JniArgumentValue ((value == null) ? IntPtr.Zero : ((global::Java.Lang.Object) value).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				global::System.GC.KeepAlive (value);
			}
		}
	}

	/// <java-name>getTipCollect</java-name>
	public virtual unsafe global::Java.Lang.Boolean TipCollect
	{
		// Boxed Boolean like PrintByPaymentApp, with the same three states.
		[global::Android.Runtime.Register ("getTipCollect", "()Ljava/lang/Boolean;", "GetGetTipCollectHandler")]
		get {
			const string __id = "getTipCollect.()Ljava/lang/Boolean;";
			                        var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
			// The result can be null as well as true or false.
			return global::Java.Lang.Object.GetObject<global::Java.Lang.Boolean> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}
		[global::Android.Runtime.Register ("setTipCollect", "(Ljava/lang/Boolean;)V", "GetSetTipCollect_Ljava_lang_Boolean_Handler")]
					set {
			const string __id = "setTipCollect.(Ljava/lang/Boolean;)V";
			                        try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// Null is forwarded as Java null, not as false.
				__args [0] = new JniArgumentValue ((value == null) ? IntPtr.Zero : ((global::Java.Lang.Object) value).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				global::System.GC.KeepAlive (value);
			}
		}
	}

	/// <java-name>getTransactionID</java-name>
	public virtual unsafe string TransactionID
	{
		// String pattern under the transactionID names.
		[global::Android.Runtime.Register ("getTransactionID", "()Ljava/lang/String;", "GetGetTransactionIDHandler")]
		get {
			const string __id = "getTransactionID.()Ljava/lang/String;";
			                        var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
			// A Java null becomes a C# null.
			return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}
		[global::Android.Runtime.Register ("setTransactionID", "(Ljava/lang/String;)V", "GetSetTransactionID_Ljava_lang_String_Handler")]
		set {
			const string __id = "setTransactionID.(Ljava/lang/String;)V";
			// Creates the temporary Java string that the finally block frees.
			var native_value = JNIEnv.NewString (value);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_value);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_value);
			}
		}
	}

	/// <java-name>getTransactionType</java-name>
	public virtual unsafe global::Java.Lang.Integer TransactionType
	{
		// Boxed Integer like CancelMode. The numeric meaning of each type code is defined on the
		// Java side.
		[global::Android.Runtime.Register ("getTransactionType", "()Ljava/lang/Integer;", "GetGetTransactionTypeHandler")]
		get {
			const string __id = "getTransactionType.()Ljava/lang/Integer;";
			                        var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
			// The result can be null, which is distinct from 0.
			return global::Java.Lang.Object.GetObject<global::Java.Lang.Integer> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}
		[global::Android.Runtime.Register ("setTransactionType", "(Ljava/lang/Integer;)V", "GetSetTransactionType_Ljava_lang_Integer_Handler")]
					set {
			const string __id = "setTransactionType.(Ljava/lang/Integer;)V";
			                        try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// Null is passed as IntPtr.Zero. An Integer is passed by its handle.
				__args [0] = new JniArgumentValue ((value == null) ? IntPtr.Zero : ((global::Java.Lang.Object) value).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				global::System.GC.KeepAlive (value);
			}
		}
	}

	/// <java-name>getVersion</java-name>
	public virtual unsafe global::Java.Lang.Integer Version
	{
		// Read-only in this binding: there is no setter, and the connector set further down has
		// only a get handler for Version.
		[global::Android.Runtime.Register ("getVersion", "()Ljava/lang/Integer;", "GetGetVersionHandler")]
		get {
			const string __id = "getVersion.()Ljava/lang/Integer;";
			                        var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
			// Same boxed-Integer read as TransactionType, so callers must allow for null.
			return global::Java.Lang.Object.GetObject<global::Java.Lang.Integer> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}
	}

	/// <summary>
	/// Cached connector delegate for getAmount. It stays null until GetGetAmountHandler first runs
	/// and is reused on every later request.
	/// </summary>
	static Delegate? cb_getAmount;
#pragma warning disable 0169
	static Delegate GetGetAmountHandler ()
	{
		// The first call wraps n_GetAmount with JNINativeWrapper.CreateDelegate, which adds
		// exception marshalling so a managed exception is reported to Java instead of crossing the
		// JNI boundary unhandled.
		if (cb_getAmount is null)
			cb_getAmount = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetAmount);
		return cb_getAmount;
	}

	/// <summary>
	/// Java enters here when getAmount runs on a managed subclass instance. native__this is
	/// borrowed from the caller, hence DoNotTransfer, and the trailing ! assumes a wrapper exists
	/// for it.
	/// </summary>
	static IntPtr n_GetAmount (IntPtr jnienv, IntPtr native__this)
	{
		var __this = global::Java.Lang.Object.GetObject<CN.Nexgo.Smartconnect.Model.TransactionRequestV2Entity> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		// Reading the property dispatches to any override. ToLocalJniHandle returns a new local
		// reference that Java owns after return, and a null Amount becomes IntPtr.Zero.
		return JNIEnv.ToLocalJniHandle (__this.Amount);
	}
#pragma warning restore 0169
	/// <summary>
	/// Cached delegate for the setAmount connector, filled lazily like cb_getAmount.
	/// </summary>
	static Delegate? cb_setAmount_Ljava_lang_Long_;
#pragma warning disable 0169
	/// <summary>
	/// Looked up by the name in the Register attribute on the Amount setter.
	/// </summary>
	static Delegate GetSetAmount_Ljava_lang_Long_Handler ()
	{
		if (cb_setAmount_Ljava_lang_Long_ is null)
			cb_setAmount_Ljava_lang_Long_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetAmount_Ljava_lang_Long_);
		return cb_setAmount_Ljava_lang_Long_;
	}

	/// <summary>
	/// Java enters here when setAmount runs on a managed subclass instance. Both incoming
	/// references belong to Java's call frame.
	/// </summary>
	static void n_SetAmount_Ljava_lang_Long_ (IntPtr jnienv, IntPtr native__this, IntPtr native_amount)
	{
		var __this = global::Java.Lang.Object.GetObject<CN.Nexgo.Smartconnect.Model.TransactionRequestV2Entity> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		// DoNotTransfer because Java releases native_amount when this call returns. A Java null
		// gives a null Long.
		var amount = global::Java.Lang.Object.GetObject<global::Java.Lang.Long> (native_amount, JniHandleOwnership.DoNotTransfer);
		// The assignment goes through the virtual property, so an override sees the value first.
		__this.Amount = amount;
	}
#pragma warning restore 0169

	/// <summary>
	/// Cached getCancelMode connector delegate, created on first use.
	/// </summary>
	static Delegate? cb_getCancelMode;
#pragma warning disable 0169
	/// <summary>
	/// Named by the CancelMode getter's Register attribute.
	/// </summary>
	static Delegate GetGetCancelModeHandler ()
	{
		if (cb_getCancelMode is null)
			cb_getCancelMode = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetCancelMode);
		return cb_getCancelMode;
	}

	/// <summary>
	/// Native entry for getCancelMode on a managed subclass.
	/// </summary>
	static IntPtr n_GetCancelMode (IntPtr jnienv, IntPtr native__this)
	{
		var __this = global::Java.Lang.Object.GetObject<CN.Nexgo.Smartconnect.Model.TransactionRequestV2Entity> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		// Returns a new local reference, or IntPtr.Zero for null.
		return JNIEnv.ToLocalJniHandle (__this.CancelMode);
	}
#pragma warning restore 0169
	/// <summary>
	/// Cached setCancelMode connector delegate.
	/// </summary>
	static Delegate? cb_setCancelMode_Ljava_lang_Integer_;
#pragma warning disable 0169
	/// <summary>
	/// Named by the CancelMode setter's Register attribute.
	/// </summary>
	static Delegate GetSetCancelMode_Ljava_lang_Integer_Handler ()
	{
		if (cb_setCancelMode_Ljava_lang_Integer_ is null)
			cb_setCancelMode_Ljava_lang_Integer_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetCancelMode_Ljava_lang_Integer_);
		return cb_setCancelMode_Ljava_lang_Integer_;
	}

	/// <summary>
	/// Native entry for setCancelMode.
	/// </summary>
	static void n_SetCancelMode_Ljava_lang_Integer_ (IntPtr jnienv, IntPtr native__this, IntPtr native_cancelMode)
	{
		var __this = global::Java.Lang.Object.GetObject<CN.Nexgo.Smartconnect.Model.TransactionRequestV2Entity> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		// Wraps the borrowed Integer reference without taking ownership.
		var cancelMode = global::Java.Lang.Object.GetObject<global::Java.Lang.Integer> (native_cancelMode, JniHandleOwnership.DoNotTransfer);
		// Routes the value through the virtual CancelMode setter.
		__this.CancelMode = cancelMode;
	}
#pragma warning restore 0169

	/// <summary>
	/// Cached getClientID connector delegate.
	/// </summary>
	static Delegate? cb_getClientID;
#pragma warning disable 0169
	/// <summary>
	/// Named by the ClientID getter's Register attribute.
	/// </summary>
	static Delegate GetGetClientIDHandler ()
	{
		if (cb_getClientID is null)
			cb_getClientID = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetClientID);
		return cb_getClientID;
	}

	/// <summary>
	/// Native entry for getClientID.
	/// </summary>
	static IntPtr n_GetClientID (IntPtr jnienv, IntPtr native__this)
	{
		var __this = global::Java.Lang.Object.GetObject<CN.Nexgo.Smartconnect.Model.TransactionRequestV2Entity> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		// Strings return through NewString rather than ToLocalJniHandle. The new local reference
		// is handed to Java, and a null ClientID gives IntPtr.Zero.
		return JNIEnv.NewString (__this.ClientID);
	}
#pragma warning restore 0169
	/// <summary>
	/// Cached setClientID connector delegate.
	/// </summary>
	static Delegate? cb_setClientID_Ljava_lang_String_;
#pragma warning disable 0169
	/// <summary>
	/// Named by the ClientID setter's Register attribute.
	/// </summary>
	static Delegate GetSetClientID_Ljava_lang_String_Handler ()
	{
		if (cb_setClientID_Ljava_lang_String_ is null)
			cb_setClientID_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetClientID_Ljava_lang_String_);
		return cb_setClientID_Ljava_lang_String_;
	}

	/// <summary>
	/// Native entry for setClientID.
	/// </summary>
	static void n_SetClientID_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_clientID)
	{
		var __this = global::Java.Lang.Object.GetObject<CN.Nexgo.Smartconnect.Model.TransactionRequestV2Entity> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		// Copies the borrowed Java string without deleting it. The ! only affects nullability
		// analysis, so a Java null still arrives as null.
		var clientID = JNIEnv.GetString (native_clientID, JniHandleOwnership.DoNotTransfer)!;
		// Dispatches to any override of ClientID.
		__this.ClientID = clientID;
	}
#pragma warning restore 0169

	/// <summary>
	/// Cached getClientInfo connector delegate.
	/// </summary>
	static Delegate? cb_getClientInfo;
#pragma warning disable 0169
	/// <summary>
	/// Named by the ClientInfo getter's Register attribute.
	/// </summary>
	static Delegate GetGetClientInfoHandler ()
	{
		if (cb_getClientInfo is null)
			cb_getClientInfo = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetClientInfo);
		return cb_getClientInfo;
	}

	/// <summary>
	/// Native entry for getClientInfo.
	/// </summary>
	static IntPtr n_GetClientInfo (IntPtr jnienv, IntPtr native__this)
	{
		var __this = global::Java.Lang.Object.GetObject<CN.Nexgo.Smartconnect.Model.TransactionRequestV2Entity> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		// Hands Java a new local reference to the entity.
		return JNIEnv.ToLocalJniHandle (__this.ClientInfo);
	}
#pragma warning restore 0169
	/// <summary>
	/// Cached setClientInfo connector delegate.
	/// </summary>
	static Delegate? cb_setClientInfo_Lcn_nexgo_smartconnect_model_ClientInfoEntity_;
#pragma warning disable 0169
	/// <summary>
	/// Named by the ClientInfo setter's Register attribute.
	/// </summary>
	static Delegate GetSetClientInfo_Lcn_nexgo_smartconnect_model_ClientInfoEntity_Handler ()
	{
		if (cb_setClientInfo_Lcn_nexgo_smartconnect_model_ClientInfoEntity_ is null)
			cb_setClientInfo_Lcn_nexgo_smartconnect_model_ClientInfoEntity_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetClientInfo_Lcn_nexgo_smartconnect_model_ClientInfoEntity_);
		return cb_setClientInfo_Lcn_nexgo_smartconnect_model_ClientInfoEntity_;
	}

	/// <summary>
	/// Native entry for setClientInfo.
	/// </summary>
	static void n_SetClientInfo_Lcn_nexgo_smartconnect_model_ClientInfoEntity_ (IntPtr jnienv, IntPtr native__this, IntPtr native_clientInfo)
	{
		var __this = global::Java.Lang.Object.GetObject<CN.Nexgo.Smartconnect.Model.TransactionRequestV2Entity> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		// Looks up or creates the entity wrapper without taking ownership of the reference.
		var clientInfo = global::Java.Lang.Object.GetObject<CN.Nexgo.Smartconnect.Model.ClientInfoEntity> (native_clientInfo, JniHandleOwnership.DoNotTransfer);
		// Passes through the virtual setter.
		__this.ClientInfo = clientInfo;
	}
#pragma warning restore 0169

	/// <summary>
	/// Cached getCurrencyCode connector delegate.
	/// </summary>
	static Delegate? cb_getCurrencyCode;
#pragma warning disable 0169
	/// <summary>
	/// Named by the CurrencyCode getter's Register attribute.
	/// </summary>
	static Delegate GetGetCurrencyCodeHandler ()
	{
		if (cb_getCurrencyCode is null)
			cb_getCurrencyCode = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetCurrencyCode);
		return cb_getCurrencyCode;
	}

	/// <summary>
	/// Native entry for getCurrencyCode.
	/// </summary>
	static IntPtr n_GetCurrencyCode (IntPtr jnienv, IntPtr native__this)
	{
		var __this = global::Java.Lang.Object.GetObject<CN.Nexgo.Smartconnect.Model.TransactionRequestV2Entity> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		// Builds a Java string for the caller.
		return JNIEnv.NewString (__this.CurrencyCode);
	}
#pragma warning restore 0169
	/// <summary>
	/// Cached setCurrencyCode connector delegate.
	/// </summary>
	static Delegate? cb_setCurrencyCode_Ljava_lang_String_;
#pragma warning disable 0169
	/// <summary>
	/// Named by the CurrencyCode setter's Register attribute.
	/// </summary>
	static Delegate GetSetCurrencyCode_Ljava_lang_String_Handler ()
	{
		if (cb_setCurrencyCode_Ljava_lang_String_ is null)
			cb_setCurrencyCode_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetCurrencyCode_Ljava_lang_String_);
		return cb_setCurrencyCode_Ljava_lang_String_;
	}

	/// <summary>
	/// Native entry for setCurrencyCode.
	/// </summary>
	static void n_SetCurrencyCode_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_currencyCode)
	{
		var __this = global::Java.Lang.Object.GetObject<CN.Nexgo.Smartconnect.Model.TransactionRequestV2Entity> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		// Copies the borrowed string and leaves its reference to Java.
		var currencyCode = JNIEnv.GetString (native_currencyCode, JniHandleOwnership.DoNotTransfer)!;
		// Dispatches to any override.
		__this.CurrencyCode = currencyCode;
	}
#pragma warning restore 0169

	/// <summary>
	/// Cached getOriginReferenceNum connector delegate.
	/// </summary>
	static Delegate? cb_getOriginReferenceNum;
#pragma warning disable 0169
	/// <summary>
	/// Named by the OriginReferenceNum getter's Register attribute.
	/// </summary>
	static Delegate GetGetOriginReferenceNumHandler ()
	{
		if (cb_getOriginReferenceNum is null)
			cb_getOriginReferenceNum = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetOriginReferenceNum);
		return cb_getOriginReferenceNum;
	}

	/// <summary>
	/// Native entry for getOriginReferenceNum.
	/// </summary>
	static IntPtr n_GetOriginReferenceNum (IntPtr jnienv, IntPtr native__this)
	{
		var __this = global::Java.Lang.Object.GetObject<CN.Nexgo.Smartconnect.Model.TransactionRequestV2Entity> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		// Returns a new Java string reference.
		return JNIEnv.NewString (__this.OriginReferenceNum);
	}
#pragma warning restore 0169
	/// <summary>
	/// Cached setOriginReferenceNum connector delegate.
	/// </summary>
	static Delegate? cb_setOriginReferenceNum_Ljava_lang_String_;
#pragma warning disable 0169
	/// <summary>
	/// Named by the OriginReferenceNum setter's Register attribute.
	/// </summary>
	static Delegate GetSetOriginReferenceNum_Ljava_lang_String_Handler ()
	{
		if (cb_setOriginReferenceNum_Ljava_lang_String_ is null)
			cb_setOriginReferenceNum_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetOriginReferenceNum_Ljava_lang_String_);
		return cb_setOriginReferenceNum_Ljava_lang_String_;
	}

	/// <summary>
	/// Native entry for setOriginReferenceNum.
	/// </summary>
	static void n_SetOriginReferenceNum_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_originReferenceNum)
	{
		var __this = global::Java.Lang.Object.GetObject<CN.Nexgo.Smartconnect.Model.TransactionRequestV2Entity> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		// Copies the borrowed string.
		var originReferenceNum = JNIEnv.GetString (native_originReferenceNum, JniHandleOwnership.DoNotTransfer)!;
		// Assigns through the virtual property.
		__this.OriginReferenceNum = originReferenceNum;
	}
#pragma warning restore 0169

	/// <summary>
	/// Cached getOriginTransactionID connector delegate.
	/// </summary>
	static Delegate? cb_getOriginTransactionID;
#pragma warning disable 0169
	/// <summary>
	/// Named by the OriginTransactionID getter's Register attribute.
	/// </summary>
	static Delegate GetGetOriginTransactionIDHandler ()
	{
		if (cb_getOriginTransactionID is null)
			cb_getOriginTransactionID = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetOriginTransactionID);
		return cb_getOriginTransactionID;
	}

	/// <summary>
	/// Native entry for getOriginTransactionID.
	/// </summary>
	static IntPtr n_GetOriginTransactionID (IntPtr jnienv, IntPtr native__this)
	{
		var __this = global::Java.Lang.Object.GetObject<CN.Nexgo.Smartconnect.Model.TransactionRequestV2Entity> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		// Returns a new Java string reference.
		return JNIEnv.NewString (__this.OriginTransactionID);
	}
#pragma warning restore 0169
	/// <summary>
	/// Cached setOriginTransactionID connector delegate.
	/// </summary>
	static Delegate? cb_setOriginTransactionID_Ljava_lang_String_;
#pragma warning disable 0169
	/// <summary>
	/// Named by the OriginTransactionID setter's Register attribute.
	/// </summary>
	static Delegate GetSetOriginTransactionID_Ljava_lang_String_Handler ()
	{
		if (cb_setOriginTransactionID_Ljava_lang_String_ is null)
			cb_setOriginTransactionID_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetOriginTransactionID_Ljava_lang_String_);
		return cb_setOriginTransactionID_Ljava_lang_String_;
	}

	/// <summary>
	/// Native entry for setOriginTransactionID.
	/// </summary>
	static void n_SetOriginTransactionID_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_originTransactionID)
	{
		var __this = global::Java.Lang.Object.GetObject<CN.Nexgo.Smartconnect.Model.TransactionRequestV2Entity> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		// Copies the borrowed string.
		var originTransactionID = JNIEnv.GetString (native_originTransactionID, JniHandleOwnership.DoNotTransfer)!;
		// Assigns through the virtual property.
		__this.OriginTransactionID = originTransactionID;
	}
#pragma warning restore 0169

	/// <summary>
	/// Cached getPreferableReceiptType connector delegate.
	/// </summary>
	static Delegate? cb_getPreferableReceiptType;
#pragma warning disable 0169
	/// <summary>
	/// Named by the PreferableReceiptType getter's Register attribute.
	/// </summary>
	static Delegate GetGetPreferableReceiptTypeHandler ()
	{
		if (cb_getPreferableReceiptType is null)
			cb_getPreferableReceiptType = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetPreferableReceiptType);
		return cb_getPreferableReceiptType;
	}

	/// <summary>
	/// Native entry for getPreferableReceiptType.
	/// </summary>
	static IntPtr n_GetPreferableReceiptType (IntPtr jnienv, IntPtr native__this)
	{
		var __this = global::Java.Lang.Object.GetObject<CN.Nexgo.Smartconnect.Model.TransactionRequestV2Entity> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		// Returns a new local reference, or IntPtr.Zero for null.
		return JNIEnv.ToLocalJniHandle (__this.PreferableReceiptType);
	}
#pragma warning restore 0169
	/// <summary>
	/// Cached setPreferableReceiptType connector delegate.
	/// </summary>
	static Delegate? cb_setPreferableReceiptType_Lcn_nexgo_smartconnect_model_ReceiptType_;
#pragma warning disable 0169
	/// <summary>
	/// Named by the PreferableReceiptType setter's Register attribute.
	/// </summary>
	static Delegate GetSetPreferableReceiptType_Lcn_nexgo_smartconnect_model_ReceiptType_Handler ()
	{
		if (cb_setPreferableReceiptType_Lcn_nexgo_smartconnect_model_ReceiptType_ is null)
			cb_setPreferableReceiptType_Lcn_nexgo_smartconnect_model_ReceiptType_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetPreferableReceiptType_Lcn_nexgo_smartconnect_model_ReceiptType_);
		return cb_setPreferableReceiptType_Lcn_nexgo_smartconnect_model_ReceiptType_;
	}

	/// <summary>
	/// Native entry for setPreferableReceiptType.
	/// </summary>
	static void n_SetPreferableReceiptType_Lcn_nexgo_smartconnect_model_ReceiptType_ (IntPtr jnienv, IntPtr native__this, IntPtr native_preferableReceiptType)
	{
		var __this = global::Java.Lang.Object.GetObject<CN.Nexgo.Smartconnect.Model.TransactionRequestV2Entity> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		// Wraps the borrowed ReceiptType reference.
		var preferableReceiptType = global::Java.Lang.Object.GetObject<CN.Nexgo.Smartconnect.Model.ReceiptType> (native_preferableReceiptType, JniHandleOwnership.DoNotTransfer);
		// Assigns through the virtual property.
		__this.PreferableReceiptType = preferableReceiptType;
	}
#pragma warning restore 0169

	/// <summary>
	/// Cached getPrintByPaymentApp connector delegate.
	/// </summary>
	static Delegate? cb_getPrintByPaymentApp;
#pragma warning disable 0169
	/// <summary>
	/// Named by the PrintByPaymentApp getter's Register attribute.
	/// </summary>
	static Delegate GetGetPrintByPaymentAppHandler ()
	{
		if (cb_getPrintByPaymentApp is null)
			cb_getPrintByPaymentApp = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetPrintByPaymentApp);
		return cb_getPrintByPaymentApp;
	}

	/// <summary>
	/// Native entry for getPrintByPaymentApp.
	/// </summary>
	static IntPtr n_GetPrintByPaymentApp (IntPtr jnienv, IntPtr native__this)
	{
		var __this = global::Java.Lang.Object.GetObject<CN.Nexgo.Smartconnect.Model.TransactionRequestV2Entity> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		// A null Boolean is returned to Java as null.
		return JNIEnv.ToLocalJniHandle (__this.PrintByPaymentApp);
	}
#pragma warning restore 0169
	/// <summary>
	/// Cached setPrintByPaymentApp connector delegate.
	/// </summary>
	static Delegate? cb_setPrintByPaymentApp_Ljava_lang_Boolean_;
#pragma warning disable 0169
	/// <summary>
	/// Named by the PrintByPaymentApp setter's Register attribute.
	/// </summary>
	static Delegate GetSetPrintByPaymentApp_Ljava_lang_Boolean_Handler ()
	{
		if (cb_setPrintByPaymentApp_Ljava_lang_Boolean_ is null)
			cb_setPrintByPaymentApp_Ljava_lang_Boolean_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetPrintByPaymentApp_Ljava_lang_Boolean_);
		return cb_setPrintByPaymentApp_Ljava_lang_Boolean_;
	}

	/// <summary>
	/// Native entry for setPrintByPaymentApp.
	/// </summary>
	static void n_SetPrintByPaymentApp_Ljava_lang_Boolean_ (IntPtr jnienv, IntPtr native__this, IntPtr native_printByPaymentApp)
	{
		var __this = global::Java.Lang.Object.GetObject<CN.Nexgo.Smartconnect.Model.TransactionRequestV2Entity> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		// Wraps the borrowed Boolean reference.
		var printByPaymentApp = global::Java.Lang.Object.GetObject<global::Java.Lang.Boolean> (native_printByPaymentApp, JniHandleOwnership.DoNotTransfer);
		// Assigns through the virtual property.
		__this.PrintByPaymentApp = printByPaymentApp;
	}
#pragma warning restore 0169

	/// <summary>
	/// Cached getRedirectInfo connector delegate.
	/// </summary>
	static Delegate? cb_getRedirectInfo;
#pragma warning disable 0169
	/// <summary>
	/// Named by the RedirectInfo getter's Register attribute.
	/// </summary>
	static Delegate GetGetRedirectInfoHandler ()
	{
		if (cb_getRedirectInfo is null)
			cb_getRedirectInfo = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetRedirectInfo);
		return cb_getRedirectInfo;
	}

	/// <summary>
	/// Native entry for getRedirectInfo.
	/// </summary>
	static IntPtr n_GetRedirectInfo (IntPtr jnienv, IntPtr native__this)
	{
		var __this = global::Java.Lang.Object.GetObject<CN.Nexgo.Smartconnect.Model.TransactionRequestV2Entity> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		// Returns a new local reference.
		return JNIEnv.ToLocalJniHandle (__this.RedirectInfo);
	}
#pragma warning restore 0169
	/// <summary>
	/// Cached setRedirectInfo connector delegate.
	/// </summary>
	static Delegate? cb_setRedirectInfo_Lcn_nexgo_smartconnect_model_TransactionRequestRedirectInfoEntity_;
#pragma warning disable 0169
	/// <summary>
	/// Named by the RedirectInfo setter's Register attribute.
	/// </summary>
	static Delegate GetSetRedirectInfo_Lcn_nexgo_smartconnect_model_TransactionRequestRedirectInfoEntity_Handler ()
	{
		if (cb_setRedirectInfo_Lcn_nexgo_smartconnect_model_TransactionRequestRedirectInfoEntity_ is null)
			cb_setRedirectInfo_Lcn_nexgo_smartconnect_model_TransactionRequestRedirectInfoEntity_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetRedirectInfo_Lcn_nexgo_smartconnect_model_TransactionRequestRedirectInfoEntity_);
		return cb_setRedirectInfo_Lcn_nexgo_smartconnect_model_TransactionRequestRedirectInfoEntity_;
	}

	/// <summary>
	/// Native entry for setRedirectInfo.
	/// </summary>
	static void n_SetRedirectInfo_Lcn_nexgo_smartconnect_model_TransactionRequestRedirectInfoEntity_ (IntPtr jnienv, IntPtr native__this, IntPtr native_redirectInfo)
	{
		var __this = global::Java.Lang.Object.GetObject<CN.Nexgo.Smartconnect.Model.TransactionRequestV2Entity> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		// Wraps the borrowed entity reference.
		var redirectInfo = global::Java.Lang.Object.GetObject<CN.Nexgo.Smartconnect.Model.TransactionRequestRedirectInfoEntity> (native_redirectInfo, JniHandleOwnership.DoNotTransfer);
		// Assigns through the virtual property.
		__this.RedirectInfo = redirectInfo;
	}
#pragma warning restore 0169

	/// <summary>
	/// Cached getRedirectPackageName connector delegate.
	/// </summary>
	static Delegate? cb_getRedirectPackageName;
#pragma warning disable 0169
	/// <summary>
	/// Named by the RedirectPackageName getter's Register attribute.
	/// </summary>
	static Delegate GetGetRedirectPackageNameHandler ()
	{
		if (cb_getRedirectPackageName is null)
			cb_getRedirectPackageName = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetRedirectPackageName);
		return cb_getRedirectPackageName;
	}

	/// <summary>
	/// Native entry for getRedirectPackageName.
	/// </summary>
	static IntPtr n_GetRedirectPackageName (IntPtr jnienv, IntPtr native__this)
	{
		var __this = global::Java.Lang.Object.GetObject<CN.Nexgo.Smartconnect.Model.TransactionRequestV2Entity> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		// Returns a new Java string reference.
		return JNIEnv.NewString (__this.RedirectPackageName);
	}
#pragma warning restore 0169
	/// <summary>
	/// Cached setRedirectPackageName connector delegate.
	/// </summary>
	static Delegate? cb_setRedirectPackageName_Ljava_lang_String_;
#pragma warning disable 0169
	/// <summary>
	/// Named by the RedirectPackageName setter's Register attribute.
	/// </summary>
	static Delegate GetSetRedirectPackageName_Ljava_lang_String_Handler ()
	{
		if (cb_setRedirectPackageName_Ljava_lang_String_ is null)
			cb_setRedirectPackageName_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetRedirectPackageName_Ljava_lang_String_);
		return cb_setRedirectPackageName_Ljava_lang_String_;
	}

	/// <summary>
	/// Native entry for setRedirectPackageName.
	/// </summary>
	static void n_SetRedirectPackageName_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_redirectPackageName)
	{
		var __this = global::Java.Lang.Object.GetObject<CN.Nexgo.Smartconnect.Model.TransactionRequestV2Entity> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		// Copies the borrowed string.
		var redirectPackageName = JNIEnv.GetString (native_redirectPackageName, JniHandleOwnership.DoNotTransfer)!;
		// Assigns through the virtual property.
		__this.RedirectPackageName = redirectPackageName;
	}
#pragma warning restore 0169

	/// <summary>
	/// Cached getTipAmount connector delegate.
	/// </summary>
	static Delegate? cb_getTipAmount;
#pragma warning disable 0169
	/// <summary>
	/// Named by the TipAmount getter's Register attribute.
	/// </summary>
	static Delegate GetGetTipAmountHandler ()
	{
		if (cb_getTipAmount is null)
			cb_getTipAmount = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetTipAmount);
		return cb_getTipAmount;
	}

	/// <summary>
	/// Native entry for getTipAmount.
	/// </summary>
	static IntPtr n_GetTipAmount (IntPtr jnienv, IntPtr native__this)
	{
		var __this = global::Java.Lang.Object.GetObject<CN.Nexgo.Smartconnect.Model.TransactionRequestV2Entity> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		// Returns a new local reference, or IntPtr.Zero for null.
		return JNIEnv.ToLocalJniHandle (__this.TipAmount);
	}
#pragma warning restore 0169
	/// <summary>
	/// Cached setTipAmount connector delegate.
	/// </summary>
	static Delegate? cb_setTipAmount_Ljava_lang_Long_;
#pragma warning disable 0169
	/// <summary>
	/// Named by the TipAmount setter's Register attribute.
	/// </summary>
	static Delegate GetSetTipAmount_Ljava_lang_Long_Handler ()
	{
		if (cb_setTipAmount_Ljava_lang_Long_ is null)
			cb_setTipAmount_Ljava_lang_Long_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetTipAmount_Ljava_lang_Long_);
		return cb_setTipAmount_Ljava_lang_Long_;
	}

	/// <summary>
	/// Native entry for setTipAmount.
	/// </summary>
	static void n_SetTipAmount_Ljava_lang_Long_ (IntPtr jnienv, IntPtr native__this, IntPtr native_tipAmount)
	{
		var __this = global::Java.Lang.Object.GetObject<CN.Nexgo.Smartconnect.Model.TransactionRequestV2Entity> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		// Wraps the borrowed Long reference.
		var tipAmount = global::Java.Lang.Object.GetObject<global::Java.Lang.Long> (native_tipAmount, JniHandleOwnership.DoNotTransfer);
		// Assigns through the virtual property.
		__this.TipAmount = tipAmount;
	}
#pragma warning restore 0169

	/// <summary>
	/// Cached getTipCollect connector delegate.
	/// </summary>
	static Delegate? cb_getTipCollect;
#pragma warning disable 0169
	/// <summary>
	/// Named by the TipCollect getter's Register attribute.
	/// </summary>
	static Delegate GetGetTipCollectHandler ()
	{
		if (cb_getTipCollect is null)
			cb_getTipCollect = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetTipCollect);
		return cb_getTipCollect;
	}

	/// <summary>
	/// Native entry for getTipCollect.
	/// </summary>
	static IntPtr n_GetTipCollect (IntPtr jnienv, IntPtr native__this)
	{
		var __this = global::Java.Lang.Object.GetObject<CN.Nexgo.Smartconnect.Model.TransactionRequestV2Entity> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		// Returns a new local reference.
		return JNIEnv.ToLocalJniHandle (__this.TipCollect);
	}
#pragma warning restore 0169
	/// <summary>
	/// Cached setTipCollect connector delegate.
	/// </summary>
	static Delegate? cb_setTipCollect_Ljava_lang_Boolean_;
#pragma warning disable 0169
	/// <summary>
	/// Named by the TipCollect setter's Register attribute.
	/// </summary>
	static Delegate GetSetTipCollect_Ljava_lang_Boolean_Handler ()
	{
		if (cb_setTipCollect_Ljava_lang_Boolean_ is null)
			cb_setTipCollect_Ljava_lang_Boolean_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetTipCollect_Ljava_lang_Boolean_);
		return cb_setTipCollect_Ljava_lang_Boolean_;
	}

	/// <summary>
	/// Native entry for setTipCollect.
	/// </summary>
	static void n_SetTipCollect_Ljava_lang_Boolean_ (IntPtr jnienv, IntPtr native__this, IntPtr native_tipCollect)
	{
		var __this = global::Java.Lang.Object.GetObject<CN.Nexgo.Smartconnect.Model.TransactionRequestV2Entity> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		// Wraps the borrowed Boolean reference.
		var tipCollect = global::Java.Lang.Object.GetObject<global::Java.Lang.Boolean> (native_tipCollect, JniHandleOwnership.DoNotTransfer);
		// Assigns through the virtual property.
		__this.TipCollect = tipCollect;
	}
#pragma warning restore 0169

	/// <summary>
	/// Cached getTransactionID connector delegate.
	/// </summary>
	static Delegate? cb_getTransactionID;
#pragma warning disable 0169
	/// <summary>
	/// Named by the TransactionID getter's Register attribute.
	/// </summary>
	static Delegate GetGetTransactionIDHandler ()
	{
		if (cb_getTransactionID is null)
			cb_getTransactionID = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetTransactionID);
		return cb_getTransactionID;
	}

	/// <summary>
	/// Native entry for getTransactionID.
	/// </summary>
	static IntPtr n_GetTransactionID (IntPtr jnienv, IntPtr native__this)
	{
		var __this = global::Java.Lang.Object.GetObject<CN.Nexgo.Smartconnect.Model.TransactionRequestV2Entity> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		// Returns a new Java string reference.
		return JNIEnv.NewString (__this.TransactionID);
	}
#pragma warning restore 0169
	/// <summary>
	/// Cached setTransactionID connector delegate.
	/// </summary>
	static Delegate? cb_setTransactionID_Ljava_lang_String_;
#pragma warning disable 0169
	/// <summary>
	/// Named by the TransactionID setter's Register attribute.
	/// </summary>
	static Delegate GetSetTransactionID_Ljava_lang_String_Handler ()
	{
		if (cb_setTransactionID_Ljava_lang_String_ is null)
			cb_setTransactionID_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetTransactionID_Ljava_lang_String_);
		return cb_setTransactionID_Ljava_lang_String_;
	}

	/// <summary>
	/// Native entry for setTransactionID.
	/// </summary>
	static void n_SetTransactionID_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_transactionID)
	{
		var __this = global::Java.Lang.Object.GetObject<CN.Nexgo.Smartconnect.Model.TransactionRequestV2Entity> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		// Copies the borrowed string.
		var transactionID = JNIEnv.GetString (native_transactionID, JniHandleOwnership.DoNotTransfer)!;
		// Assigns through the virtual property.
		__this.TransactionID = transactionID;
	}
#pragma warning restore 0169

	/// <summary>
	/// Cached getTransactionType connector delegate.
	/// </summary>
	static Delegate? cb_getTransactionType;
#pragma warning disable 0169
	/// <summary>
	/// Named by the TransactionType getter's Register attribute.
	/// </summary>
	static Delegate GetGetTransactionTypeHandler ()
	{
		if (cb_getTransactionType is null)
			cb_getTransactionType = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetTransactionType);
		return cb_getTransactionType;
	}

	/// <summary>
	/// Native entry for getTransactionType.
	/// </summary>
	static IntPtr n_GetTransactionType (IntPtr jnienv, IntPtr native__this)
	{
		var __this = global::Java.Lang.Object.GetObject<CN.Nexgo.Smartconnect.Model.TransactionRequestV2Entity> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		// Returns a new local reference.
		return JNIEnv.ToLocalJniHandle (__this.TransactionType);
	}
#pragma warning restore 0169
	/// <summary>
	/// Cached setTransactionType connector delegate.
	/// </summary>
	static Delegate? cb_setTransactionType_Ljava_lang_Integer_;
#pragma warning disable 0169
	/// <summary>
	/// Named by the TransactionType setter's Register attribute.
	/// </summary>
	static Delegate GetSetTransactionType_Ljava_lang_Integer_Handler ()
	{
		if (cb_setTransactionType_Ljava_lang_Integer_ is null)
			cb_setTransactionType_Ljava_lang_Integer_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetTransactionType_Ljava_lang_Integer_);
		return cb_setTransactionType_Ljava_lang_Integer_;
	}

	/// <summary>
	/// Native entry for setTransactionType.
	/// </summary>
	static void n_SetTransactionType_Ljava_lang_Integer_ (IntPtr jnienv, IntPtr native__this, IntPtr native_transactionType)
	{
		var __this = global::Java.Lang.Object.GetObject<CN.Nexgo.Smartconnect.Model.TransactionRequestV2Entity> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		// Wraps the borrowed Integer reference.
		var transactionType = global::Java.Lang.Object.GetObject<global::Java.Lang.Integer> (native_transactionType, JniHandleOwnership.DoNotTransfer);
		// Assigns through the virtual property.
		__this.TransactionType = transactionType;
	}
#pragma warning restore 0169

	/// <summary>
	/// Cached getVersion connector delegate. It has no set counterpart because Version is
	/// read-only.
	/// </summary>
	static Delegate? cb_getVersion;
#pragma warning disable 0169
	/// <summary>
	/// Named by the Version getter's Register attribute.
	/// </summary>
	static Delegate GetGetVersionHandler ()
	{
		if (cb_getVersion is null)
			cb_getVersion = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetVersion);
		return cb_getVersion;
	}

	/// <summary>
	/// Native entry for getVersion on a managed subclass.
	/// </summary>
	static IntPtr n_GetVersion (IntPtr jnienv, IntPtr native__this)
	{
		var __this = global::Java.Lang.Object.GetObject<CN.Nexgo.Smartconnect.Model.TransactionRequestV2Entity> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		// Returns a new local reference, or IntPtr.Zero for null.
		return JNIEnv.ToLocalJniHandle (__this.Version);
	}
#pragma warning restore 0169

	// Metadata.xml XPath constructor reference: path="/api/package[@name='cn.nexgo.smartconnect.model']/class[@name='TransactionRequestV2Entity']/constructor[@name='TransactionRequestV2Entity' and count(parameter)=0]"
	[Register (".ctor", "()V", "")]
	public unsafe TransactionRequestV2Entity () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
	{
		// The handle is already non-zero when Java started construction and the runtime is
		// activating this managed peer for that object. Returning here keeps a second Java
		// instance from being created.
		if (Handle != IntPtr.Zero)
			return;

		try {
			// GetType() rather than a fixed type lets a managed subclass create its own matching
			// Java class. The "()V" signature selects the Java constructor that takes no
			// arguments.
			var __r = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
			// Takes ownership of the new local reference. It must come before
			// FinishCreateInstance, which works on this.Handle: for a subclass the object has only
			// been allocated at this point, and the finish step runs the Java constructor on it.
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
		} finally {
		}
	}

	/// <summary>
	/// The Java class handle resolved by _members. The new modifier hides the base member of the
	/// same name for code that uses this type.
	/// </summary>
	internal static new IntPtr class_ref {
		get {
			return _members.JniPeerType.PeerReference.Handle;
		}
	}

	/// <summary>
	/// One instance per class, shared by all wrappers. It ties the Java class name to this managed
	/// type and resolves every __id string used above. Being static readonly, it is initialized
	/// before any member here first runs.
	/// </summary>
	static readonly JniPeerMembers _members = new XAPeerMembers ("cn/nexgo/smartconnect/model/TransactionRequestV2Entity", typeof (TransactionRequestV2Entity));
	[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
	[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
	public override global::Java.Interop.JniPeerMembers JniPeerMembers {
		// Exposes the shared lookup data so base Java.Lang.Object code resolves methods against
		// this class.
		get { return _members; }
	}

	[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
	[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
	protected override IntPtr ThresholdClass {
		// The Java class the runtime compares against when choosing between virtual and
		// non-virtual calls.
		get { return _members.JniPeerType.PeerReference.Handle; }
	}

	[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
	[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
	protected override global::System.Type ThresholdType {
		// The managed type the runtime compares with the instance's actual type. If they are
		// equal, calls are virtual; for a subclass, calls go non-virtually to this class's Java
		// methods.
		get { return _members.ManagedPeerType; }
	}

	/// <summary>
	/// Used when the runtime wraps a Java object that already exists, for example when GetObject
	/// meets a handle with no wrapper yet. transfer says whether the wrapper takes over
	/// javaReference or leaves it with the caller.
	/// </summary>
	protected TransactionRequestV2Entity (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

	}
}
