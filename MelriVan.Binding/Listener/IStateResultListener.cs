/*
 * Binds a Java listener with a single callback carrying one string, which serves as StateRequest's
 * reply channel.
 */
using System;
using Android.Runtime;

namespace CN.Nexgo.Smartconnect.Listener {
	[Register ("cn/nexgo/smartconnect/listener/IStateResultListener", "", "CN.Nexgo.Smartconnect.Listener.IStateResultListenerInvoker")]
	public partial interface IStateResultListener : global::Android.OS.IInterface, IJavaObject, IDisposable, IJavaPeerable {
		/// <summary>
		/// The string is nullable and may arrive as null.
		/// </summary>
		[Register ("onStateResult", "(Ljava/lang/String;)V", "GetOnStateResult_Ljava_lang_String_Handler:CN.Nexgo.Smartconnect.Listener.IStateResultListenerInvoker, MelriVan.Binding")]
		void OnStateResult (string? p0);

	}
}
