/*
 * Binds the Java listener that TransactionRequest and TransactionRequestV2 both accept. Calls in
 * both directions go through ITransactionResultListenerInvoker, whose handler method names must
 * match the Register strings below.
 */
using System;
using Android.Runtime;

namespace CN.Nexgo.Smartconnect.Listener {
	[Register ("cn/nexgo/smartconnect/listener/ITransactionResultListener", "", "CN.Nexgo.Smartconnect.Listener.ITransactionResultListenerInvoker")]
	public partial interface ITransactionResultListener : global::Android.OS.IInterface, IJavaObject, IDisposable, IJavaPeerable {

		/// <summary>
		/// The handler named here must exist in ITransactionResultListenerInvoker in
		/// MelriVan.Binding, or calls from Java cannot be routed.
		/// </summary>
		[Register ("onTransactionResult", "(Lcn/nexgo/smartconnect/model/TransactionResultEntity;)V", "GetOnTransactionResult_Lcn_nexgo_smartconnect_model_TransactionResultEntity_Handler:CN.Nexgo.Smartconnect.Listener.ITransactionResultListenerInvoker, MelriVan.Binding")]
		void OnTransactionResult (global::CN.Nexgo.Smartconnect.Model.TransactionResultEntity? p0);

		/// <summary>
		/// Java calls are routed through GetOnTransactionV2Result_Ljava_lang_String_Handler, which
		/// turns the Java string into a managed string before this method runs.
		/// </summary>
		[Register ("onTransactionV2Result", "(Ljava/lang/String;)V", "GetOnTransactionV2Result_Ljava_lang_String_Handler:CN.Nexgo.Smartconnect.Listener.ITransactionResultListenerInvoker, MelriVan.Binding")]
		void OnTransactionV2Result (string? p0);

	}
}
