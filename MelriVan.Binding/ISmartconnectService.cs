/*
 * Declares the managed form of a Java service interface whose seven methods all return void and
 * all take a listener as their last argument, so any result comes back only through the callbacks
 * declared under the Listener namespace. When a Java object implementing the interface is wrapped,
 * the type-level Register entry names ISmartconnectServiceInvoker to forward the calls.
 */
using System;
using Android.Runtime;

namespace CN.Nexgo.Smartconnect {
	[Register ("cn/nexgo/smartconnect/ISmartconnectService", "", "CN.Nexgo.Smartconnect.ISmartconnectServiceInvoker")]
	public partial interface ISmartconnectService : global::Android.OS.IInterface, IJavaObject, IDisposable, IJavaPeerable {
		/// <summary>
		/// In each Register entry, the first string must match the Java method name exactly. The
		/// second is the JNI signature, and the third names the handler method and assembly.
		/// Changing any of them breaks the call lookup.
		/// </summary>
		[Register ("transactionInquire", "(Ljava/lang/String;Lcn/nexgo/smartconnect/listener/IInquireResultListener;)V", "GetTransactionInquire_Ljava_lang_String_Lcn_nexgo_smartconnect_listener_IInquireResultListener_Handler:CN.Nexgo.Smartconnect.ISmartconnectServiceInvoker, MelriVan.Binding")]
		void TransactionInquire (string? p0, global::CN.Nexgo.Smartconnect.Listener.IInquireResultListener? p1);

		[Register ("setup", "(ILcn/nexgo/smartconnect/model/SetupParamsEntity;Lcn/nexgo/smartconnect/listener/ISetupResultListener;)V", "GetSetup_ILcn_nexgo_smartconnect_model_SetupParamsEntity_Lcn_nexgo_smartconnect_listener_ISetupResultListener_Handler:CN.Nexgo.Smartconnect.ISmartconnectServiceInvoker, MelriVan.Binding")]
		void Setup (int p0, global::CN.Nexgo.Smartconnect.Model.SetupParamsEntity? p1, global::CN.Nexgo.Smartconnect.Listener.ISetupResultListener? p2);

		/// <summary>
		/// The listener's OnStateResult hands back a single string and no entity type.
		/// </summary>
		[Register ("stateRequest", "(Ljava/lang/String;Lcn/nexgo/smartconnect/listener/IStateResultListener;)V", "GetStateRequest_Ljava_lang_String_Lcn_nexgo_smartconnect_listener_IStateResultListener_Handler:CN.Nexgo.Smartconnect.ISmartconnectServiceInvoker, MelriVan.Binding")]
		void StateRequest (string? p0, global::CN.Nexgo.Smartconnect.Listener.IStateResultListener? p1);

		/// <summary>
		/// Takes a listener and no request data. ITransactionRegisterListener is shared with
		/// TransactionRegisterV2 and declares both an entity callback and a string callback.
		/// </summary>
		[Register ("transactionRegister", "(Lcn/nexgo/smartconnect/listener/ITransactionRegisterListener;)V", "GetTransactionRegister_Lcn_nexgo_smartconnect_listener_ITransactionRegisterListener_Handler:CN.Nexgo.Smartconnect.ISmartconnectServiceInvoker, MelriVan.Binding")]
		void TransactionRegister (global::CN.Nexgo.Smartconnect.Listener.ITransactionRegisterListener? p0);

		/// <summary>
		/// Uses the same listener type as TransactionRegister, with a leading Java string added to
		/// the signature.
		/// </summary>
		[Register ("transactionRegisterV2", "(Ljava/lang/String;Lcn/nexgo/smartconnect/listener/ITransactionRegisterListener;)V", "GetTransactionRegisterV2_Ljava_lang_String_Lcn_nexgo_smartconnect_listener_ITransactionRegisterListener_Handler:CN.Nexgo.Smartconnect.ISmartconnectServiceInvoker, MelriVan.Binding")]
		void TransactionRegisterV2 (string? p0, global::CN.Nexgo.Smartconnect.Listener.ITransactionRegisterListener? p1);

		/// <summary>
		/// The request travels as a TransactionRequestEntity object reference. The listener type is
		/// the same one TransactionRequestV2 uses.
		/// </summary>
		[Register ("transactionRequest", "(Lcn/nexgo/smartconnect/model/TransactionRequestEntity;Lcn/nexgo/smartconnect/listener/ITransactionResultListener;)V", "GetTransactionRequest_Lcn_nexgo_smartconnect_model_TransactionRequestEntity_Lcn_nexgo_smartconnect_listener_ITransactionResultListener_Handler:CN.Nexgo.Smartconnect.ISmartconnectServiceInvoker, MelriVan.Binding")]
		void TransactionRequest (global::CN.Nexgo.Smartconnect.Model.TransactionRequestEntity? p0, global::CN.Nexgo.Smartconnect.Listener.ITransactionResultListener? p1);

		/// <summary>
		/// Takes a Java string where TransactionRequest takes a TransactionRequestEntity, and keeps
		/// the same listener type.
		/// </summary>
		[Register ("transactionRequestV2", "(Ljava/lang/String;Lcn/nexgo/smartconnect/listener/ITransactionResultListener;)V", "GetTransactionRequestV2_Ljava_lang_String_Lcn_nexgo_smartconnect_listener_ITransactionResultListener_Handler:CN.Nexgo.Smartconnect.ISmartconnectServiceInvoker, MelriVan.Binding")]
		void TransactionRequestV2 (string? p0, global::CN.Nexgo.Smartconnect.Listener.ITransactionResultListener? p1);

	}
}
