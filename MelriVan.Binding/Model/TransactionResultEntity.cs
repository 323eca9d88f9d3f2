/*
 * Wraps the Java class cn/nexgo/smartconnect/model/TransactionResultEntity as a .NET peer with no
 * members of its own, so instances only come from existing Java handles. Here it appears only as
 * the argument of ResultListener.OnTransactionResult in CardPaymentService, which ignores it.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace CN.Nexgo.Smartconnect.Model
{
	/// <java-name>cn/nexgo/smartconnect/model/TransactionResultEntity</java-name>
	[global::Android.Runtime.Register ("cn/nexgo/smartconnect/model/TransactionResultEntity", DoNotGenerateAcw=true)]
	public class TransactionResultEntity : global::Java.Lang.Object {
	/// <summary>
	/// Ties the registered Java class name to this managed type; the three overrides below all read
	/// from this one lookup object.
	/// </summary>
	static readonly JniPeerMembers _members = new XAPeerMembers ("cn/nexgo/smartconnect/model/TransactionResultEntity", typeof (TransactionResultEntity));
	[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
	[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
	public override global::Java.Interop.JniPeerMembers JniPeerMembers {
		get { return _members; }
	}

	[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
	[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
	protected override IntPtr ThresholdClass {
		get { return _members.JniPeerType.PeerReference.Handle; }
	}

	[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
	[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
	protected override global::System.Type ThresholdType {
		get { return _members.ManagedPeerType; }
	}

	/// <summary>
	/// Runs when a Java reference is wrapped; transfer says whether the wrapper takes over the JNI
	/// handle.
	/// </summary>
	protected TransactionResultEntity (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

	}
}
