// Stands in for Java.Interop's peer types (no Java VM here): lookups of Java classes and methods say so.
using System;

namespace Java.Interop
{
    public interface IJavaPeerable : IDisposable
    {
        JniPeerMembers JniPeerMembers { get; }
    }

    public class JniPeerMembers
    {
        readonly string jniPeerTypeName;

        public JniPeerMembers(string jniPeerTypeName, Type managedPeerType)
        {
            this.jniPeerTypeName = jniPeerTypeName;
            ManagedPeerType = managedPeerType;
            InstanceMethods = new JniInstanceMethods(jniPeerTypeName);
        }

        public Type ManagedPeerType { get; }

        public JniInstanceMethods InstanceMethods { get; }

        /// <summary>The Java class; finding it needs a Java VM.</summary>
        public JniType JniPeerType => throw new NotSupportedException("There is no Java VM here: class " + jniPeerTypeName + " can't be found.");
    }

    public sealed class JniType
    {
        JniType()
        {
        }

        public JniObjectReference PeerReference => default;
    }

    public sealed unsafe class JniInstanceMethods
    {
        readonly string jniPeerTypeName;

        internal JniInstanceMethods(string jniPeerTypeName)
        {
            this.jniPeerTypeName = jniPeerTypeName;
        }

        /// <summary>
        /// Each of these throws in this stub, where Java.Interop would call the Java constructor or
        /// method through JNI.
        /// </summary>
        public JniObjectReference StartCreateInstance(string constructorSignature, Type declaringType, JniArgumentValue* parameters) => throw NoJavaVM(".ctor" + constructorSignature);

        public void FinishCreateInstance(string constructorSignature, IJavaPeerable self, JniArgumentValue* parameters) => throw NoJavaVM(".ctor" + constructorSignature);

        public JniObjectReference InvokeVirtualObjectMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => throw NoJavaVM(encodedMember);

        public void InvokeVirtualVoidMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => throw NoJavaVM(encodedMember);

        NotSupportedException NoJavaVM(string member) => new NotSupportedException("There is no Java VM here: " + jniPeerTypeName + "." + member + " can't be called.");
    }

    public readonly struct JniObjectReference
    {
        public IntPtr Handle { get; }
    }

    public readonly struct JniArgumentValue
    {
        readonly IntPtr l;

        public JniArgumentValue(IntPtr value)
        {
            l = value;
        }
    }
}
