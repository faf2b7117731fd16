/*
 * Holds the MonitorNotifier constants and wraps Java objects that implement the MonitorNotifier
 * interface so they can be used as IMonitorNotifier. MonitorNotifier and the obsolete
 * MonitorNotifierConsts carry only the two int constants, and neither can be constructed from
 * outside. IMonitorNotifierInvoker repeats one pattern for three callbacks: each public method
 * looks up its Java method ID lazily on the stored class reference and calls it through JNI, and
 * each static n_ method turns a Java-side call into a call on the managed interface. The
 * constructor validates the handle and keeps that class reference, and Dispose frees it.
 */
using System;
using Android.Runtime;

namespace AltBeaconOrg.BoundBeacon {

	[global::Android.Runtime.Register ("org/altbeacon/beacon/MonitorNotifier")]
	public abstract class MonitorNotifier {

		// Metadata.xml XPath field reference: path="/api/package[@name='org.altbeacon.beacon']/interface[@name='MonitorNotifier']/field[@name='INSIDE']"
		[global::Android.Runtime.Register ("INSIDE")]
		public const int Inside = 1;

		// Metadata.xml XPath field reference: path="/api/package[@name='org.altbeacon.beacon']/interface[@name='MonitorNotifier']/field[@name='OUTSIDE']"
		[global::Android.Runtime.Register ("OUTSIDE")]
		public const int Outside = 0;

		/// <summary>
		/// The class is abstract and this constructor is internal, so no code outside this assembly
		/// can derive from it; it serves only to hold the constants.
		/// </summary>
		internal MonitorNotifier ()
		{
		}
	}

	/// <summary>
	/// Derives from MonitorNotifier, so Inside and Outside stay reachable under this older name as
	/// well.
	/// </summary>
	[global::System.ObsoleteAttribute ("Use the 'MonitorNotifier' type. This type will be removed in Mono for Android 5.0.")]
	public abstract class MonitorNotifierConsts : AltBeaconOrg.BoundBeacon.MonitorNotifier {

		/// <summary>
		/// With the class abstract and this its only constructor, nothing outside the class itself
		/// can derive from it or create it.
		/// </summary>
		private MonitorNotifierConsts ()
		{
		}
	}

	[global::Android.Runtime.Register ("org/altbeacon/beacon/MonitorNotifier", DoNotGenerateAcw=true)]
	internal class IMonitorNotifierInvoker : global::Java.Lang.Object, IMonitorNotifier {
		/// <summary>
		/// Resolved once per type; Validate checks incoming handles against this interface class.
		/// </summary>
		static IntPtr java_class_ref = JNIEnv.FindClass ("org/altbeacon/beacon/MonitorNotifier");

		/// <summary>
		/// Global reference to the wrapped object's own class; all three method-ID lookups use it,
		/// and Dispose frees it.
		/// </summary>
		IntPtr class_ref;

		public IMonitorNotifierInvoker (IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// The local class reference from GetObjectClass is valid only in this JNI frame, so a
			// global copy is kept and the local one deleted.
			var lref = JNIEnv.GetObjectClass (Handle);
			class_ref = JNIEnv.NewGlobalRef (lref);
			JNIEnv.DeleteLocalRef (lref);
		}

		public static new global::AltBeaconOrg.BoundBeacon.IMonitorNotifier GetObject (IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<global::AltBeaconOrg.BoundBeacon.IMonitorNotifier> (handle, transfer);
		}

		static IntPtr Validate (IntPtr handle)
		{
			// Throws InvalidCastException before the base constructor takes the handle if the
			// object does not implement MonitorNotifier.
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (handle), "org.altbeacon.beacon.MonitorNotifier"));
			return handle;
		}

		protected override void Dispose (bool disposing)
		{
			// Setting the field to zero keeps a repeated Dispose from deleting the same global
			// reference again.
			if (class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (class_ref);
			class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (IMonitorNotifierInvoker); }
		}

		static Delegate cb_didDetermineStateForRegion_ILorg_altbeacon_beacon_Region_;
#pragma warning disable 0169
		static Delegate GetDidDetermineStateForRegion_ILorg_altbeacon_beacon_Region_Handler ()
		{
			// Created on first request and cached, so every caller of this getter receives the
			// same delegate.
			if (cb_didDetermineStateForRegion_ILorg_altbeacon_beacon_Region_ == null)
				cb_didDetermineStateForRegion_ILorg_altbeacon_beacon_Region_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int, IntPtr>) n_DidDetermineStateForRegion_ILorg_altbeacon_beacon_Region_);
			return cb_didDetermineStateForRegion_ILorg_altbeacon_beacon_Region_;
		}

		/// <summary>
		/// p0 arrives as a plain JNI int and is passed on unchanged; only the object arguments need
		/// wrapping.
		/// </summary>
		static void n_DidDetermineStateForRegion_ILorg_altbeacon_beacon_Region_ (IntPtr jnienv, IntPtr native__this, int p0, IntPtr native_p1)
		{
			global::AltBeaconOrg.BoundBeacon.IMonitorNotifier __this = global::Java.Lang.Object.GetObject<global::AltBeaconOrg.BoundBeacon.IMonitorNotifier> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// DoNotTransfer leaves ownership of the incoming reference with the JNI caller, so the
			// wrapper does not free it.
			global::AltBeaconOrg.BoundBeacon.Region p1 = global::Java.Lang.Object.GetObject<global::AltBeaconOrg.BoundBeacon.Region> (native_p1, JniHandleOwnership.DoNotTransfer);
			__this.DidDetermineStateForRegion (p0, p1);
		}
#pragma warning restore 0169

		IntPtr id_didDetermineStateForRegion_ILorg_altbeacon_beacon_Region_;
		public void DidDetermineStateForRegion (int p0, global::AltBeaconOrg.BoundBeacon.Region p1)
		{
			// The signature reads as an int followed by a Region, with a void return; the ID is
			// looked up once per instance and then reused.
			if (id_didDetermineStateForRegion_ILorg_altbeacon_beacon_Region_ == IntPtr.Zero)
				id_didDetermineStateForRegion_ILorg_altbeacon_beacon_Region_ = JNIEnv.GetMethodID (class_ref, "didDetermineStateForRegion", "(ILorg/altbeacon/beacon/Region;)V");
			// JValue of the Region wrapper passes its Java handle; the int goes across as a JNI
			// int.
			JNIEnv.CallVoidMethod  (Handle, id_didDetermineStateForRegion_ILorg_altbeacon_beacon_Region_, new JValue (p0), new JValue (p1));
		}

		static Delegate cb_didEnterRegion_Lorg_altbeacon_beacon_Region_;
#pragma warning disable 0169
		static Delegate GetDidEnterRegion_Lorg_altbeacon_beacon_Region_Handler ()
		{
			if (cb_didEnterRegion_Lorg_altbeacon_beacon_Region_ == null)
				cb_didEnterRegion_Lorg_altbeacon_beacon_Region_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_DidEnterRegion_Lorg_altbeacon_beacon_Region_);
			return cb_didEnterRegion_Lorg_altbeacon_beacon_Region_;
		}

		static void n_DidEnterRegion_Lorg_altbeacon_beacon_Region_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			// Wraps the Java receiver and the Region without taking ownership, then dispatches to
			// the managed DidEnterRegion.
			global::AltBeaconOrg.BoundBeacon.IMonitorNotifier __this = global::Java.Lang.Object.GetObject<global::AltBeaconOrg.BoundBeacon.IMonitorNotifier> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::AltBeaconOrg.BoundBeacon.Region p0 = global::Java.Lang.Object.GetObject<global::AltBeaconOrg.BoundBeacon.Region> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.DidEnterRegion (p0);
		}
#pragma warning restore 0169

		IntPtr id_didEnterRegion_Lorg_altbeacon_beacon_Region_;
		public void DidEnterRegion (global::AltBeaconOrg.BoundBeacon.Region p0)
		{
			// Lazy lookup on the stored class reference: the first call pays for GetMethodID,
			// later calls reuse the cached ID.
			if (id_didEnterRegion_Lorg_altbeacon_beacon_Region_ == IntPtr.Zero)
				id_didEnterRegion_Lorg_altbeacon_beacon_Region_ = JNIEnv.GetMethodID (class_ref, "didEnterRegion", "(Lorg/altbeacon/beacon/Region;)V");
			JNIEnv.CallVoidMethod  (Handle, id_didEnterRegion_Lorg_altbeacon_beacon_Region_, new JValue (p0));
		}

		static Delegate cb_didExitRegion_Lorg_altbeacon_beacon_Region_;
#pragma warning disable 0169
		static Delegate GetDidExitRegion_Lorg_altbeacon_beacon_Region_Handler ()
		{
			if (cb_didExitRegion_Lorg_altbeacon_beacon_Region_ == null)
				cb_didExitRegion_Lorg_altbeacon_beacon_Region_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_DidExitRegion_Lorg_altbeacon_beacon_Region_);
			return cb_didExitRegion_Lorg_altbeacon_beacon_Region_;
		}

		static void n_DidExitRegion_Lorg_altbeacon_beacon_Region_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			// Same conversion as the enter callback: both references stay owned by the JNI caller.
			global::AltBeaconOrg.BoundBeacon.IMonitorNotifier __this = global::Java.Lang.Object.GetObject<global::AltBeaconOrg.BoundBeacon.IMonitorNotifier> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::AltBeaconOrg.BoundBeacon.Region p0 = global::Java.Lang.Object.GetObject<global::AltBeaconOrg.BoundBeacon.Region> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.DidExitRegion (p0);
		}
#pragma warning restore 0169

		IntPtr id_didExitRegion_Lorg_altbeacon_beacon_Region_;
		public void DidExitRegion (global::AltBeaconOrg.BoundBeacon.Region p0)
		{
			// The exit method has the same one-Region, void signature as didEnterRegion but its
			// own cached ID.
			if (id_didExitRegion_Lorg_altbeacon_beacon_Region_ == IntPtr.Zero)
				id_didExitRegion_Lorg_altbeacon_beacon_Region_ = JNIEnv.GetMethodID (class_ref, "didExitRegion", "(Lorg/altbeacon/beacon/Region;)V");
			JNIEnv.CallVoidMethod  (Handle, id_didExitRegion_Lorg_altbeacon_beacon_Region_, new JValue (p0));
		}

	}
}
