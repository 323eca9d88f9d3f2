/*
 * Binds the Java listener accepted by both TransactionRegister and TransactionRegisterV2. It has
 * two callbacks: one carries a RegisterResultEntity and one carries a string.
 */
using System;
using Android.Runtime;

namespace CN.Nexgo.Smartconnect.Listener {
	[Register ("cn/nexgo/smartconnect/listener/ITransactionRegisterListener", "", "CN.Nexgo.Smartconnect.Listener.ITransactionRegisterListenerInvoker")]
	public partial interface ITransactionRegisterListener : global::Android.OS.IInterface, IJavaObject, IDisposable, IJavaPeerable {
		/// <summary>
		/// The entity is nullable and arrives as a Java object reference.
		/// </summary>
		[Register ("onRegisterResult", "(Lcn/nexgo/smartconnect/model/RegisterResultEntity;)V", "GetOnRegisterResult_Lcn_nexgo_smartconnect_model_RegisterResultEntity_Handler:CN.Nexgo.Smartconnect.Listener.ITransactionRegisterListenerInvoker, MelriVan.Binding")]
		void OnRegisterResult (global::CN.Nexgo.Smartconnect.Model.RegisterResultEntity? p0);

		/// <summary>
		/// Takes a single nullable Java string and returns nothing.
		/// </summary>
		[Register ("onRegisterV2Result", "(Ljava/lang/String;)V", "GetOnRegisterV2Result_Ljava_lang_String_Handler:CN.Nexgo.Smartconnect.Listener.ITransactionRegisterListenerInvoker, MelriVan.Binding")]
		void OnRegisterV2Result (string? p0);

	}
}
