/*
 * Wraps a Java object that implements the BeaconDataNotifier interface so managed code can hold it
 * as IBeaconDataNotifier, and carries calls both ways. The constructor checks the handle's Java
 * type, then keeps a global reference to the object's runtime class. BeaconDataUpdate looks up the
 * Java method on that class once per instance and calls it through JNI. The static n_ method goes
 * the other way: it turns the raw handles of a Java-side call into managed wrappers and calls the
 * managed BeaconDataUpdate. Dispose frees the class reference before the base object is disposed.
 */
using System;
using Android.Runtime;

namespace AltBeaconOrg.BoundBeacon {

	[global::Android.Runtime.Register ("org/altbeacon/beacon/BeaconDataNotifier", DoNotGenerateAcw=true)]
	internal class IBeaconDataNotifierInvoker : global::Java.Lang.Object, IBeaconDataNotifier {
		/// <summary>
		/// Resolved once, when the type is initialised; Validate uses it to check that each
		/// incoming handle implements the Java interface.
		/// </summary>
		static IntPtr java_class_ref = JNIEnv.FindClass ("org/altbeacon/beacon/BeaconDataNotifier");

		/// <summary>
		/// Global reference to the runtime class of the wrapped object, not to the interface;
		/// method IDs are looked up on it, and Dispose must free it.
		/// </summary>
		IntPtr class_ref;

		public IBeaconDataNotifierInvoker (IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// GetObjectClass returns a local reference, valid only in the current JNI frame, so it
			// is promoted to a global one and the local one is then dropped.
			var lref = JNIEnv.GetObjectClass (Handle);
			class_ref = JNIEnv.NewGlobalRef (lref);
			JNIEnv.DeleteLocalRef (lref);
		}

		public static new global::AltBeaconOrg.BoundBeacon.IBeaconDataNotifier GetObject (IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<global::AltBeaconOrg.BoundBeacon.IBeaconDataNotifier> (handle, transfer);
		}

		static IntPtr Validate (IntPtr handle)
		{
			// A handle of any other Java type is rejected before the base constructor takes it,
			// and the message names the handle's actual Java class.
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (handle), "org.altbeacon.beacon.BeaconDataNotifier"));
			return handle;
		}

		protected override void Dispose (bool disposing)
		{
			// Zeroing after the delete means a second Dispose call skips the delete instead of
			// freeing the same global reference twice.
			if (class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (class_ref);
			class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (IBeaconDataNotifierInvoker); }
		}

		static Delegate cb_beaconDataUpdate_Lorg_altbeacon_beacon_Beacon_Lorg_altbeacon_beacon_BeaconData_Lorg_altbeacon_beacon_client_DataProviderException_;
#pragma warning disable 0169
		static Delegate GetBeaconDataUpdate_Lorg_altbeacon_beacon_Beacon_Lorg_altbeacon_beacon_BeaconData_Lorg_altbeacon_beacon_client_DataProviderException_Handler ()
		{
			// Built on the first request and cached in the static field, so every later request
			// returns the same delegate.
			if (cb_beaconDataUpdate_Lorg_altbeacon_beacon_Beacon_Lorg_altbeacon_beacon_BeaconData_Lorg_altbeacon_beacon_client_DataProviderException_ == null)
				cb_beaconDataUpdate_Lorg_altbeacon_beacon_Beacon_Lorg_altbeacon_beacon_BeaconData_Lorg_altbeacon_beacon_client_DataProviderException_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr, IntPtr>) n_BeaconDataUpdate_Lorg_altbeacon_beacon_Beacon_Lorg_altbeacon_beacon_BeaconData_Lorg_altbeacon_beacon_client_DataProviderException_);
			return cb_beaconDataUpdate_Lorg_altbeacon_beacon_Beacon_Lorg_altbeacon_beacon_BeaconData_Lorg_altbeacon_beacon_client_DataProviderException_;
		}

		static void n_BeaconDataUpdate_Lorg_altbeacon_beacon_Beacon_Lorg_altbeacon_beacon_BeaconData_Lorg_altbeacon_beacon_client_DataProviderException_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1, IntPtr native_p2)
		{
			// DoNotTransfer: the references belong to the JNI caller, so the wrappers neither take
			// ownership of them nor free them.
			global::AltBeaconOrg.BoundBeacon.IBeaconDataNotifier __this = global::Java.Lang.Object.GetObject<global::AltBeaconOrg.BoundBeacon.IBeaconDataNotifier> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::AltBeaconOrg.BoundBeacon.Beacon p0 = global::Java.Lang.Object.GetObject<global::AltBeaconOrg.BoundBeacon.Beacon> (native_p0, JniHandleOwnership.DoNotTransfer);
			global::AltBeaconOrg.BoundBeacon.IBeaconData p1 = global::Java.Lang.Object.GetObject<global::AltBeaconOrg.BoundBeacon.IBeaconData> (native_p1, JniHandleOwnership.DoNotTransfer);
			global::AltBeaconOrg.BoundBeacon.Client.DataProviderException p2 = global::Java.Lang.Object.GetObject<global::AltBeaconOrg.BoundBeacon.Client.DataProviderException> (native_p2, JniHandleOwnership.DoNotTransfer);
			__this.BeaconDataUpdate (p0, p1, p2);
		}
#pragma warning restore 0169

		IntPtr id_beaconDataUpdate_Lorg_altbeacon_beacon_Beacon_Lorg_altbeacon_beacon_BeaconData_Lorg_altbeacon_beacon_client_DataProviderException_;
		public void BeaconDataUpdate (global::AltBeaconOrg.BoundBeacon.Beacon p0, global::AltBeaconOrg.BoundBeacon.IBeaconData p1, global::AltBeaconOrg.BoundBeacon.Client.DataProviderException p2)
		{
			// The ID is resolved by name and JNI signature on the first call and kept per
			// instance; the three L...; parts are the argument classes and the trailing V marks a
			// void return.
			if (id_beaconDataUpdate_Lorg_altbeacon_beacon_Beacon_Lorg_altbeacon_beacon_BeaconData_Lorg_altbeacon_beacon_client_DataProviderException_ == IntPtr.Zero)
				id_beaconDataUpdate_Lorg_altbeacon_beacon_Beacon_Lorg_altbeacon_beacon_BeaconData_Lorg_altbeacon_beacon_client_DataProviderException_ = JNIEnv.GetMethodID (class_ref, "beaconDataUpdate", "(Lorg/altbeacon/beacon/Beacon;Lorg/altbeacon/beacon/BeaconData;Lorg/altbeacon/beacon/client/DataProviderException;)V");
			JNIEnv.CallVoidMethod  (Handle, id_beaconDataUpdate_Lorg_altbeacon_beacon_Beacon_Lorg_altbeacon_beacon_BeaconData_Lorg_altbeacon_beacon_client_DataProviderException_, new JValue (p0), new JValue (p1), new JValue (p2));
		}

	}
}
