// Stands in for Mono.Android's Android.Runtime.JNIEnv, the calls into the Java VM that generated
// binding code (AltBeaconOrg.BoundBeacon) makes. There is no Java VM here: every class, method, field, object, string
// and array handle it answers is zero (Java's null), calls on it do nothing and return null, and
// null is an instance of every class (as JNI's IsInstanceOf says).
namespace Android.Runtime
{
    using System;

    public static partial class JNIEnv
    {
        /// <summary>
        /// Always gives a zero handle in this stub, while Mono.Android's FindClass looks the class
        /// up in the Java VM and throws when it is missing.
        /// </summary>
        public static IntPtr FindClass(string classname)
        {
            return IntPtr.Zero;
        }

        public static IntPtr FindClass(string classname, ref IntPtr cachedJniClassHandle)
        {
            if (cachedJniClassHandle == IntPtr.Zero)
                cachedJniClassHandle = FindClass(classname);
            return cachedJniClassHandle;
        }

        public static IntPtr GetMethodID(IntPtr kls, string name, string signature) { return IntPtr.Zero; }
        public static IntPtr GetStaticMethodID(IntPtr kls, string name, string signature) { return IntPtr.Zero; }
        public static IntPtr GetFieldID(IntPtr kls, string name, string signature) { return IntPtr.Zero; }

        public static IntPtr GetObjectField(IntPtr jobject, IntPtr jfieldID) { return IntPtr.Zero; }
        public static void SetField(IntPtr jobject, IntPtr jfieldID, IntPtr value) { }

        /// <summary>
        /// Hands back the same handle instead of creating a new JNI global reference.
        /// </summary>
        public static IntPtr NewGlobalRef(IntPtr jobject) { return jobject; }
        public static void DeleteGlobalRef(IntPtr jobject) { }
        public static void DeleteLocalRef(IntPtr jobject) { }

        public static IntPtr GetObjectClass(IntPtr jobject) { return IntPtr.Zero; }

        public static bool IsInstanceOf(IntPtr jobject, IntPtr jclass)
        {
            return jobject == IntPtr.Zero;
        }

        public static string GetClassNameFromInstance(IntPtr jobject) { return null; }

        public static IntPtr StartCreateInstance(Type type, string jniCtorSignature, params JValue[] constructorParameters) { return IntPtr.Zero; }
        public static IntPtr StartCreateInstance(IntPtr jclass, IntPtr constructorId, params JValue[] constructorParameters) { return IntPtr.Zero; }
        public static void FinishCreateInstance(IntPtr instance, string jniCtorSignature, params JValue[] constructorParameters) { }
        public static void FinishCreateInstance(IntPtr instance, IntPtr jclass, IntPtr constructorId, params JValue[] constructorParameters) { }

        public static IntPtr CallObjectMethod(IntPtr jobject, IntPtr jmethod, params JValue[] parms) { return IntPtr.Zero; }
        public static IntPtr CallNonvirtualObjectMethod(IntPtr jobject, IntPtr jclass, IntPtr jmethod, params JValue[] parms) { return IntPtr.Zero; }
        public static IntPtr CallStaticObjectMethod(IntPtr jclass, IntPtr jmethod, params JValue[] parms) { return IntPtr.Zero; }
        public static void CallVoidMethod(IntPtr jobject, IntPtr jmethod, params JValue[] parms) { }

        public static IntPtr NewArray(byte[] array) { return IntPtr.Zero; }
        public static void CopyArray(IntPtr src, byte[] dest) { }
        public static void CopyArray(byte[] src, IntPtr dest) { }
        public static Array GetArray(IntPtr array_ptr, JniHandleOwnership transfer, Type element_type) { return null; }

        /// <summary>
        /// Gives null for any handle, where Mono.Android converts a Java string to a managed
        /// string.
        /// </summary>
        public static string GetString(IntPtr value, JniHandleOwnership transfer) { return null; }
        public static IntPtr NewString(string text) { return IntPtr.Zero; }

        public static IntPtr ToLocalJniHandle(IJavaObject value)
        {
            return value == null ? IntPtr.Zero : value.Handle;
        }
    }
}
