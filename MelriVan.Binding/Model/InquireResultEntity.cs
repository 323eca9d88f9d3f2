/*
 * Managed wrapper for Java cn/nexgo/smartconnect/model/InquireResultEntity objects, which the
 * inquire listener passes to OnInquireResult. Apart from the runtime's peer plumbing it has no
 * members.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace CN.Nexgo.Smartconnect.Model
{
	/// <java-name>cn/nexgo/smartconnect/model/InquireResultEntity</java-name>
	[global::Android.Runtime.Register ("cn/nexgo/smartconnect/model/InquireResultEntity", DoNotGenerateAcw=true)]
	public class InquireResultEntity : global::Java.Lang.Object {
	/// <summary>
	/// Member table bound to the Java class name. It supplies the peer type and the class handle
	/// for the overrides below.
	/// </summary>
	static readonly JniPeerMembers _members = new XAPeerMembers ("cn/nexgo/smartconnect/model/InquireResultEntity", typeof (InquireResultEntity));
	[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
	[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
	public override global::Java.Interop.JniPeerMembers JniPeerMembers {
		get { return _members; }
	}

	[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
	[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
	protected override IntPtr ThresholdClass {
		// Returns the static class handle from the member table, so this value is the same for
		// every instance.
		get { return _members.JniPeerType.PeerReference.Handle; }
	}

	[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
	[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
	protected override global::System.Type ThresholdType {
		get { return _members.ManagedPeerType; }
	}

	/// <summary>
	/// Runs when the runtime maps an existing Java object, for example the entity in
	/// n_OnInquireResult. No constructor here creates a new Java object.
	/// </summary>
	protected InquireResultEntity (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

	}
}
