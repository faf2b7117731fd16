// Stands in for Mono.Android's Android.Runtime: the attributes, handle types and collection
// wrappers that generated Java binding code (AltBeaconOrg.BoundBeacon) uses. There is no Java VM here; every Java
// handle is zero (Java's null), so a wrapper over a handle is null and a managed value passed to
// Java becomes a zero handle.
namespace Android.Runtime
{
    using System;
    using System.Collections;
    using System.Collections.Generic;

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface | AttributeTargets.Constructor
        | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false)]
    public sealed partial class RegisterAttribute : Attribute
    {
        public RegisterAttribute(string name)
        {
            Name = name;
        }

        public RegisterAttribute(string name, string signature, string connector)
            : this(name)
        {
            Signature = signature;
            Connector = connector;
        }

        public string Name { get; }
        public string Signature { get; }
        public string Connector { get; }
        public bool DoNotGenerateAcw { get; set; }
    }

    public enum JniHandleOwnership
    {
        DoNotTransfer = 0,
        TransferLocalRef = 1,
    }

    /// <summary>A Java object seen from C#: the handle of its Java peer.</summary>
    public partial interface IJavaObject
    {
        IntPtr Handle { get; }
    }

    /// <summary>One argument of a JNI call.</summary>
    public partial struct JValue
    {
        private readonly long _value;

        public JValue(IntPtr value) { _value = (long)value; }
        public JValue(int value) { _value = value; }
        public JValue(long value) { _value = value; }
        public JValue(IJavaObject value) { _value = value == null ? 0 : (long)value.Handle; }
    }

    public static partial class JNINativeWrapper
    {
        /// <summary>The delegate Java would call back; with no Java caller it is handed back as is.</summary>
        public static Delegate CreateDelegate(Delegate dlg)
        {
            return dlg;
        }
    }

    /// <summary>java.util.List seen as an IList.</summary>
    public partial class JavaList
    {
        public static IList FromJniHandle(IntPtr handle, JniHandleOwnership transfer)
        {
            return null;
        }

        public static IntPtr ToLocalJniHandle(IList items)
        {
            return IntPtr.Zero;
        }
    }

    /// <summary>java.util.Collection seen as an ICollection.</summary>
    public partial class JavaCollection<T>
    {
        public static ICollection<T> FromJniHandle(IntPtr handle, JniHandleOwnership transfer)
        {
            return null;
        }

        public static IntPtr ToLocalJniHandle(ICollection<T> items)
        {
            return IntPtr.Zero;
        }
    }
}
