using System;
using Android.Runtime;

namespace CN.Nexgo.Smartconnect.Listener {
	[Register ("cn/nexgo/smartconnect/listener/IInquireResultListener", "", "CN.Nexgo.Smartconnect.Listener.IInquireResultListenerInvoker")]
	public partial interface IInquireResultListener : global::Android.OS.IInterface, IJavaObject, IDisposable, IJavaPeerable {
		/// <summary>
		/// The entity may arrive as null. The handler is found by name in
		/// IInquireResultListenerInvoker in MelriVan.Binding, so renaming either breaks
		/// dispatch.
		/// </summary>
		[Register ("onInquireResult", "(Lcn/nexgo/smartconnect/model/InquireResultEntity;)V", "GetOnInquireResult_Lcn_nexgo_smartconnect_model_InquireResultEntity_Handler:CN.Nexgo.Smartconnect.Listener.IInquireResultListenerInvoker, MelriVan.Binding")]
		void OnInquireResult (global::CN.Nexgo.Smartconnect.Model.InquireResultEntity? p0);

	}
}
