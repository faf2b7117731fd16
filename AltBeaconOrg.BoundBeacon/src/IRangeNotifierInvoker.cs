/*
 * Wraps a Java object that implements the RangeNotifier interface so managed code can use it as
 * IRangeNotifier, with calls in both directions. The constructor validates the handle and keeps a
 * global reference to the object's class for method lookups. DidRangeBeaconsInRegion turns the
 * managed collection into a Java collection handle, calls the Java method through JNI, then
 * deletes that handle. The static n_ method wraps a Java-side call's collection and Region and
 * passes them to the managed interface. Dispose frees the class reference.
 */
using System;
using Android.Runtime;

namespace AltBeaconOrg.BoundBeacon {

	[global::Android.Runtime.Register ("org/altbeacon/beacon/RangeNotifier", DoNotGenerateAcw=true)]
	internal class IRangeNotifierInvoker : global::Java.Lang.Object, IRangeNotifier {
		/// <summary>
		/// Resolved once per type and used by Validate to check that incoming handles implement
		/// RangeNotifier.
		/// </summary>
		static IntPtr java_class_ref = JNIEnv.FindClass ("org/altbeacon/beacon/RangeNotifier");

		IntPtr class_ref;

		public IRangeNotifierInvoker (IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// The local class reference is promoted to a global one so it outlives this JNI frame,
			// then the local one is deleted.
			var lref = JNIEnv.GetObjectClass (Handle);
			class_ref = JNIEnv.NewGlobalRef (lref);
			JNIEnv.DeleteLocalRef (lref);
		}

		public static new global::AltBeaconOrg.BoundBeacon.IRangeNotifier GetObject (IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<global::AltBeaconOrg.BoundBeacon.IRangeNotifier> (handle, transfer);
		}

		static IntPtr Validate (IntPtr handle)
		{
			// Any handle whose Java object does not implement RangeNotifier is rejected with
			// InvalidCastException before the base constructor runs.
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (handle), "org.altbeacon.beacon.RangeNotifier"));
			return handle;
		}

		protected override void Dispose (bool disposing)
		{
			// Zeroing after the delete keeps a second Dispose from freeing the same global
			// reference twice.
			if (class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (class_ref);
			class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (IRangeNotifierInvoker); }
		}

		static Delegate cb_didRangeBeaconsInRegion_Ljava_util_Collection_Lorg_altbeacon_beacon_Region_;
#pragma warning disable 0169
		static Delegate GetDidRangeBeaconsInRegion_Ljava_util_Collection_Lorg_altbeacon_beacon_Region_Handler ()
		{
			// Built once on first request and reused through the static field.
			if (cb_didRangeBeaconsInRegion_Ljava_util_Collection_Lorg_altbeacon_beacon_Region_ == null)
				cb_didRangeBeaconsInRegion_Ljava_util_Collection_Lorg_altbeacon_beacon_Region_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr>) n_DidRangeBeaconsInRegion_Ljava_util_Collection_Lorg_altbeacon_beacon_Region_);
			return cb_didRangeBeaconsInRegion_Ljava_util_Collection_Lorg_altbeacon_beacon_Region_;
		}

		static void n_DidRangeBeaconsInRegion_Ljava_util_Collection_Lorg_altbeacon_beacon_Region_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			global::AltBeaconOrg.BoundBeacon.IRangeNotifier __this = global::Java.Lang.Object.GetObject<global::AltBeaconOrg.BoundBeacon.IRangeNotifier> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The Java collection is wrapped as an ICollection of Beacon without taking ownership
			// of its reference.
			global::System.Collections.Generic.ICollection<global::AltBeaconOrg.BoundBeacon.Beacon> p0 = global::Android.Runtime.JavaCollection<global::AltBeaconOrg.BoundBeacon.Beacon>.FromJniHandle (native_p0, JniHandleOwnership.DoNotTransfer);
			global::AltBeaconOrg.BoundBeacon.Region p1 = global::Java.Lang.Object.GetObject<global::AltBeaconOrg.BoundBeacon.Region> (native_p1, JniHandleOwnership.DoNotTransfer);
			__this.DidRangeBeaconsInRegion (p0, p1);
		}
#pragma warning restore 0169

		IntPtr id_didRangeBeaconsInRegion_Ljava_util_Collection_Lorg_altbeacon_beacon_Region_;
		public void DidRangeBeaconsInRegion (global::System.Collections.Generic.ICollection<global::AltBeaconOrg.BoundBeacon.Beacon> p0, global::AltBeaconOrg.BoundBeacon.Region p1)
		{
			if (id_didRangeBeaconsInRegion_Ljava_util_Collection_Lorg_altbeacon_beacon_Region_ == IntPtr.Zero)
				id_didRangeBeaconsInRegion_Ljava_util_Collection_Lorg_altbeacon_beacon_Region_ = JNIEnv.GetMethodID (class_ref, "didRangeBeaconsInRegion", "(Ljava/util/Collection;Lorg/altbeacon/beacon/Region;)V");
			// The managed collection is turned into a local JNI reference to a Java collection,
			// since the Java method expects a java.util.Collection.
			IntPtr native_p0 = global::Android.Runtime.JavaCollection<global::AltBeaconOrg.BoundBeacon.Beacon>.ToLocalJniHandle (p0);
			JNIEnv.CallVoidMethod  (Handle, id_didRangeBeaconsInRegion_Ljava_util_Collection_Lorg_altbeacon_beacon_Region_, new JValue (native_p0), new JValue (p1));
			// That local reference was created here, so it is deleted after the call rather than
			// left for the JNI frame to hold.
			JNIEnv.DeleteLocalRef (native_p0);
		}

	}
}
