/*
 * Binds a Java listener with one callback that receives an int, wrapped on the managed side by
 * ISetupResultListenerInvoker.
 */
using System;
using Android.Runtime;

namespace CN.Nexgo.Smartconnect.Listener {
	[Register ("cn/nexgo/smartconnect/listener/ISetupResultListener", "", "CN.Nexgo.Smartconnect.Listener.ISetupResultListenerInvoker")]
	public partial interface ISetupResultListener : global::Android.OS.IInterface, IJavaObject, IDisposable, IJavaPeerable {
		/// <summary>
		/// (I)V means a Java int goes in and nothing comes back.
		/// </summary>
		[Register ("onSetupResult", "(I)V", "GetOnSetupResult_IHandler:CN.Nexgo.Smartconnect.Listener.ISetupResultListenerInvoker, MelriVan.Binding")]
		void OnSetupResult (int p0);

	}
}
