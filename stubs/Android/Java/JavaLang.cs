// Stands in for Mono.Android's Java.Lang: Object (the managed peer of a Java object, also the
// plain base class of the Android framework stand-ins), Exception, RuntimeException, Integer and
// Long. There is no Java VM here, so a peer's handle stays zero and a handle wraps to null.
namespace Java.Lang
{
    using System;
    using Android.Runtime;

    public partial class Object : IJavaObject
    {
        public Object()
        {
        }

        protected Object(IntPtr handle, JniHandleOwnership transfer)
        {
            Handle = handle;
        }

        public IntPtr Handle { get; private set; }

        protected virtual IntPtr ThresholdClass
        {
            get { return IntPtr.Zero; }
        }

        protected virtual Type ThresholdType
        {
            get { return typeof(Object); }
        }

        protected void SetHandle(IntPtr value, JniHandleOwnership transfer)
        {
            Handle = value;
        }

        protected virtual void Dispose(bool disposing)
        {
        }

        /// <summary>The managed peer of a Java handle: every handle here is zero, Java's null.</summary>
        public static T GetObject<T>(IntPtr handle, JniHandleOwnership transfer) where T : class, IJavaObject
        {
            return null;
        }

        public static T GetObject<T>(IntPtr jnienv, IntPtr handle, JniHandleOwnership transfer) where T : class, IJavaObject
        {
            return GetObject<T>(handle, transfer);
        }
    }

    public partial class Exception : System.Exception, IJavaObject
    {
        public Exception()
        {
        }

        protected Exception(IntPtr handle, JniHandleOwnership transfer)
        {
            Handle = handle;
        }

        public IntPtr Handle { get; private set; }

        protected virtual IntPtr ThresholdClass
        {
            get { return IntPtr.Zero; }
        }

        protected virtual Type ThresholdType
        {
            get { return typeof(Exception); }
        }

        protected void SetHandle(IntPtr value, JniHandleOwnership transfer)
        {
            Handle = value;
        }
    }

    public partial class RuntimeException : Exception
    {
        public RuntimeException()
        {
        }

        protected RuntimeException(IntPtr handle, JniHandleOwnership transfer)
            : base(handle, transfer)
        {
        }
    }

    public sealed partial class Integer : Object
    {
    }

    public sealed partial class Long : Object
    {
    }
}
