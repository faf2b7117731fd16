/*
 * Wraps a Java BeaconParser object so .NET code can read its protected fields, call its methods
 * and subclass it. Every accessor follows one path: resolve the Java class through class_ref, look
 * up a field or method ID on first use and keep it in a static, then read, write or call through
 * the instance's Handle. The returned local reference is wrapped in a managed object that takes
 * ownership of it. Each overridable method also has a cached delegate, a handler getter named in
 * its Register attribute and a static n_ callback, which together let Java calls on a managed
 * subclass reach the managed override. The static IDs and class handle are shared by all
 * instances, while ThresholdType decides on each call whether dispatch is virtual or nonvirtual.
 */
using System;
using Android.Runtime;

namespace AltBeaconOrg.BoundBeacon {
	// Metadata.xml XPath class reference: path="/api/package[@name='org.altbeacon.beacon']/class[@name='BeaconParser']"
	[global::Android.Runtime.Register ("org/altbeacon/beacon/BeaconParser", DoNotGenerateAcw=true)]
	public class BeaconParser : global::Java.Lang.Object {

		/// <summary>
		/// JNI field IDs for the wrapped Java fields, filled lazily by the property accessors
		/// below; zero means not yet looked up. They are static because a field ID belongs to the
		/// class, so one lookup serves every instance.
		/// </summary>
		static IntPtr mDataEndOffsets_jfieldId;
		static IntPtr mDataLittleEndianFlags_jfieldId;
		static IntPtr mDataStartOffsets_jfieldId;
		static IntPtr mIdentifierEndOffsets_jfieldId;
		static IntPtr mIdentifierLittleEndianFlags_jfieldId;
		static IntPtr mIdentifierStartOffsets_jfieldId;
		static IntPtr mMatchingBeaconTypeCodeEndOffset_jfieldId;
		static IntPtr mMatchingBeaconTypeCodeStartOffset_jfieldId;
		static IntPtr mPowerEndOffset_jfieldId;
		static IntPtr mPowerStartOffset_jfieldId;

		/// <summary>
		/// Holds the Java class reference that class_ref fills on first use and reuses afterwards;
		/// new hides the member of the same name on Java.Lang.Object.
		/// </summary>
		internal static new IntPtr java_class_handle;

		/// <summary>
		/// Used when an existing Java object needs a managed wrapper; transfer tells the base class
		/// whether the wrapper now owns javaReference and must release it.
		/// </summary>
		protected BeaconParser (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Cached method ID of the no-argument Java constructor, used only when the object is
		/// exactly a BeaconParser.
		/// </summary>
		static IntPtr id_ctor;
		// Metadata.xml XPath constructor reference: path="/api/package[@name='org.altbeacon.beacon']/class[@name='BeaconParser']/constructor[@name='BeaconParser' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public BeaconParser () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A non-zero handle means a Java instance is already attached to this wrapper, so
			// creating another would leave a second, unreferenced Java object; return without
			// doing anything.
			if (Handle != IntPtr.Zero)
				return;

			// For a managed subclass the Java object must be an instance of the Java class
			// registered for that subclass, not of BeaconParser itself, or Java calls would never
			// reach the subclass's overrides; so the instance is created from GetType() and the
			// signature alone.
			if (GetType () != typeof (BeaconParser)) {
				SetHandle (
						JNIEnv.StartCreateInstance (GetType (), "()V"),
						JniHandleOwnership.TransferLocalRef);
				// Allocation and the constructor call are separate steps so SetHandle can bind the
				// handle to this wrapper before the Java constructor runs; a callback made from
				// inside that constructor can then find this object.
				JNIEnv.FinishCreateInstance (Handle, "()V");
				return;
			}

			// Exact BeaconParser: look up the constructor ID once and reuse it for every later
			// instance.
			if (id_ctor == IntPtr.Zero)
				id_ctor = JNIEnv.GetMethodID (class_ref, "<init>", "()V");
			SetHandle (
					JNIEnv.StartCreateInstance (class_ref, id_ctor),
					JniHandleOwnership.TransferLocalRef);
			JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor);
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='org.altbeacon.beacon']/class[@name='BeaconParser']/field[@name='mDataEndOffsets']"
		[Register ("mDataEndOffsets")]
		protected global::System.Collections.IList MDataEndOffsets {
			// Each field property follows this pattern: look up the field ID on first access, then
			// read through Handle. The descriptor string must match the Java field's type exactly,
			// or the lookup fails.
			get {
				if (mDataEndOffsets_jfieldId == IntPtr.Zero)
					mDataEndOffsets_jfieldId = JNIEnv.GetFieldID (class_ref, "mDataEndOffsets", "Ljava/util/List;");

				// GetObjectField returns a new local reference; TransferLocalRef hands it to the
				// JavaList wrapper, which becomes responsible for releasing it, so no
				// DeleteLocalRef follows here.
				IntPtr __ret = JNIEnv.GetObjectField (Handle, mDataEndOffsets_jfieldId);
				return global::Android.Runtime.JavaList.FromJniHandle (__ret, JniHandleOwnership.TransferLocalRef);
			} set {
				if (mDataEndOffsets_jfieldId == IntPtr.Zero)
					mDataEndOffsets_jfieldId = JNIEnv.GetFieldID (class_ref, "mDataEndOffsets", "Ljava/util/List;");
				// The managed list is turned into a local Java reference for SetField; once the
				// field is stored, the local reference is deleted, because the Java field keeps
				// its own reference and open local references pile up until the native frame
				// returns.
				IntPtr native_value = global::Android.Runtime.JavaList.ToLocalJniHandle (value);
				JNIEnv.SetField (Handle, mDataEndOffsets_jfieldId, native_value);
				JNIEnv.DeleteLocalRef (native_value);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='org.altbeacon.beacon']/class[@name='BeaconParser']/field[@name='mDataLittleEndianFlags']"
		[Register ("mDataLittleEndianFlags")]
		protected global::System.Collections.IList MDataLittleEndianFlags {
			// Same lazy lookup as MDataEndOffsets, with its own static ID, so the first access of
			// each property costs one GetFieldID call.
			get {
				if (mDataLittleEndianFlags_jfieldId == IntPtr.Zero)
					mDataLittleEndianFlags_jfieldId = JNIEnv.GetFieldID (class_ref, "mDataLittleEndianFlags", "Ljava/util/List;");

				IntPtr __ret = JNIEnv.GetObjectField (Handle, mDataLittleEndianFlags_jfieldId);
				return global::Android.Runtime.JavaList.FromJniHandle (__ret, JniHandleOwnership.TransferLocalRef);
			} set {
				if (mDataLittleEndianFlags_jfieldId == IntPtr.Zero)
					mDataLittleEndianFlags_jfieldId = JNIEnv.GetFieldID (class_ref, "mDataLittleEndianFlags", "Ljava/util/List;");
				// As in the MDataEndOffsets setter: convert, store, then delete the temporary
				// reference.
				IntPtr native_value = global::Android.Runtime.JavaList.ToLocalJniHandle (value);
				JNIEnv.SetField (Handle, mDataLittleEndianFlags_jfieldId, native_value);
				JNIEnv.DeleteLocalRef (native_value);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='org.altbeacon.beacon']/class[@name='BeaconParser']/field[@name='mDataStartOffsets']"
		[Register ("mDataStartOffsets")]
		protected global::System.Collections.IList MDataStartOffsets {
			get {
				if (mDataStartOffsets_jfieldId == IntPtr.Zero)
					mDataStartOffsets_jfieldId = JNIEnv.GetFieldID (class_ref, "mDataStartOffsets", "Ljava/util/List;");

				IntPtr __ret = JNIEnv.GetObjectField (Handle, mDataStartOffsets_jfieldId);
				return global::Android.Runtime.JavaList.FromJniHandle (__ret, JniHandleOwnership.TransferLocalRef);
			} set {
				if (mDataStartOffsets_jfieldId == IntPtr.Zero)
					mDataStartOffsets_jfieldId = JNIEnv.GetFieldID (class_ref, "mDataStartOffsets", "Ljava/util/List;");
				IntPtr native_value = global::Android.Runtime.JavaList.ToLocalJniHandle (value);
				JNIEnv.SetField (Handle, mDataStartOffsets_jfieldId, native_value);
				JNIEnv.DeleteLocalRef (native_value);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='org.altbeacon.beacon']/class[@name='BeaconParser']/field[@name='mIdentifierEndOffsets']"
		[Register ("mIdentifierEndOffsets")]
		protected global::System.Collections.IList MIdentifierEndOffsets {
			// The identifier list properties mirror the data list ones; all six list fields use
			// the Ljava/util/List; descriptor and differ only in field name and cached ID.
			get {
				if (mIdentifierEndOffsets_jfieldId == IntPtr.Zero)
					mIdentifierEndOffsets_jfieldId = JNIEnv.GetFieldID (class_ref, "mIdentifierEndOffsets", "Ljava/util/List;");

				IntPtr __ret = JNIEnv.GetObjectField (Handle, mIdentifierEndOffsets_jfieldId);
				return global::Android.Runtime.JavaList.FromJniHandle (__ret, JniHandleOwnership.TransferLocalRef);
			} set {
				if (mIdentifierEndOffsets_jfieldId == IntPtr.Zero)
					mIdentifierEndOffsets_jfieldId = JNIEnv.GetFieldID (class_ref, "mIdentifierEndOffsets", "Ljava/util/List;");
				IntPtr native_value = global::Android.Runtime.JavaList.ToLocalJniHandle (value);
				JNIEnv.SetField (Handle, mIdentifierEndOffsets_jfieldId, native_value);
				JNIEnv.DeleteLocalRef (native_value);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='org.altbeacon.beacon']/class[@name='BeaconParser']/field[@name='mIdentifierLittleEndianFlags']"
		[Register ("mIdentifierLittleEndianFlags")]
		protected global::System.Collections.IList MIdentifierLittleEndianFlags {
			get {
				if (mIdentifierLittleEndianFlags_jfieldId == IntPtr.Zero)
					mIdentifierLittleEndianFlags_jfieldId = JNIEnv.GetFieldID (class_ref, "mIdentifierLittleEndianFlags", "Ljava/util/List;");

				IntPtr __ret = JNIEnv.GetObjectField (Handle, mIdentifierLittleEndianFlags_jfieldId);
				return global::Android.Runtime.JavaList.FromJniHandle (__ret, JniHandleOwnership.TransferLocalRef);
			} set {
				if (mIdentifierLittleEndianFlags_jfieldId == IntPtr.Zero)
					mIdentifierLittleEndianFlags_jfieldId = JNIEnv.GetFieldID (class_ref, "mIdentifierLittleEndianFlags", "Ljava/util/List;");
				IntPtr native_value = global::Android.Runtime.JavaList.ToLocalJniHandle (value);
				JNIEnv.SetField (Handle, mIdentifierLittleEndianFlags_jfieldId, native_value);
				JNIEnv.DeleteLocalRef (native_value);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='org.altbeacon.beacon']/class[@name='BeaconParser']/field[@name='mIdentifierStartOffsets']"
		[Register ("mIdentifierStartOffsets")]
		protected global::System.Collections.IList MIdentifierStartOffsets {
			get {
				if (mIdentifierStartOffsets_jfieldId == IntPtr.Zero)
					mIdentifierStartOffsets_jfieldId = JNIEnv.GetFieldID (class_ref, "mIdentifierStartOffsets", "Ljava/util/List;");

				IntPtr __ret = JNIEnv.GetObjectField (Handle, mIdentifierStartOffsets_jfieldId);
				return global::Android.Runtime.JavaList.FromJniHandle (__ret, JniHandleOwnership.TransferLocalRef);
			} set {
				if (mIdentifierStartOffsets_jfieldId == IntPtr.Zero)
					mIdentifierStartOffsets_jfieldId = JNIEnv.GetFieldID (class_ref, "mIdentifierStartOffsets", "Ljava/util/List;");
				IntPtr native_value = global::Android.Runtime.JavaList.ToLocalJniHandle (value);
				JNIEnv.SetField (Handle, mIdentifierStartOffsets_jfieldId, native_value);
				JNIEnv.DeleteLocalRef (native_value);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='org.altbeacon.beacon']/class[@name='BeaconParser']/field[@name='mMatchingBeaconTypeCodeEndOffset']"
		[Register ("mMatchingBeaconTypeCodeEndOffset")]
		protected global::Java.Lang.Integer MMatchingBeaconTypeCodeEndOffset {
			// These four fields are java.lang.Integer objects rather than int primitives, so they
			// use the Ljava/lang/Integer; descriptor, GetObjectField and a Java.Lang.Integer
			// wrapper instead of an int accessor; callers must unbox the value themselves.
			get {
				if (mMatchingBeaconTypeCodeEndOffset_jfieldId == IntPtr.Zero)
					mMatchingBeaconTypeCodeEndOffset_jfieldId = JNIEnv.GetFieldID (class_ref, "mMatchingBeaconTypeCodeEndOffset", "Ljava/lang/Integer;");

				IntPtr __ret = JNIEnv.GetObjectField (Handle, mMatchingBeaconTypeCodeEndOffset_jfieldId);
				// GetObject maps the returned local reference to a managed Integer wrapper and,
				// with TransferLocalRef, takes over releasing that reference.
				return global::Java.Lang.Object.GetObject<global::Java.Lang.Integer> (__ret, JniHandleOwnership.TransferLocalRef);
			} set {
				if (mMatchingBeaconTypeCodeEndOffset_jfieldId == IntPtr.Zero)
					mMatchingBeaconTypeCodeEndOffset_jfieldId = JNIEnv.GetFieldID (class_ref, "mMatchingBeaconTypeCodeEndOffset", "Ljava/lang/Integer;");
				// ToLocalJniHandle produces a local reference for the Integer object; it is
				// deleted after SetField for the same reason as in the list setters.
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				JNIEnv.SetField (Handle, mMatchingBeaconTypeCodeEndOffset_jfieldId, native_value);
				JNIEnv.DeleteLocalRef (native_value);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='org.altbeacon.beacon']/class[@name='BeaconParser']/field[@name='mMatchingBeaconTypeCodeStartOffset']"
		[Register ("mMatchingBeaconTypeCodeStartOffset")]
		protected global::Java.Lang.Integer MMatchingBeaconTypeCodeStartOffset {
			get {
				if (mMatchingBeaconTypeCodeStartOffset_jfieldId == IntPtr.Zero)
					mMatchingBeaconTypeCodeStartOffset_jfieldId = JNIEnv.GetFieldID (class_ref, "mMatchingBeaconTypeCodeStartOffset", "Ljava/lang/Integer;");

				IntPtr __ret = JNIEnv.GetObjectField (Handle, mMatchingBeaconTypeCodeStartOffset_jfieldId);
				return global::Java.Lang.Object.GetObject<global::Java.Lang.Integer> (__ret, JniHandleOwnership.TransferLocalRef);
			} set {
				if (mMatchingBeaconTypeCodeStartOffset_jfieldId == IntPtr.Zero)
					mMatchingBeaconTypeCodeStartOffset_jfieldId = JNIEnv.GetFieldID (class_ref, "mMatchingBeaconTypeCodeStartOffset", "Ljava/lang/Integer;");
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				JNIEnv.SetField (Handle, mMatchingBeaconTypeCodeStartOffset_jfieldId, native_value);
				JNIEnv.DeleteLocalRef (native_value);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='org.altbeacon.beacon']/class[@name='BeaconParser']/field[@name='mPowerEndOffset']"
		[Register ("mPowerEndOffset")]
		protected global::Java.Lang.Integer MPowerEndOffset {
			// Same Integer-field pattern as the two type-code offset properties, with its own
			// cached ID.
			get {
				if (mPowerEndOffset_jfieldId == IntPtr.Zero)
					mPowerEndOffset_jfieldId = JNIEnv.GetFieldID (class_ref, "mPowerEndOffset", "Ljava/lang/Integer;");

				IntPtr __ret = JNIEnv.GetObjectField (Handle, mPowerEndOffset_jfieldId);
				return global::Java.Lang.Object.GetObject<global::Java.Lang.Integer> (__ret, JniHandleOwnership.TransferLocalRef);
			} set {
				if (mPowerEndOffset_jfieldId == IntPtr.Zero)
					mPowerEndOffset_jfieldId = JNIEnv.GetFieldID (class_ref, "mPowerEndOffset", "Ljava/lang/Integer;");
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				JNIEnv.SetField (Handle, mPowerEndOffset_jfieldId, native_value);
				JNIEnv.DeleteLocalRef (native_value);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='org.altbeacon.beacon']/class[@name='BeaconParser']/field[@name='mPowerStartOffset']"
		[Register ("mPowerStartOffset")]
		protected global::Java.Lang.Integer MPowerStartOffset {
			get {
				if (mPowerStartOffset_jfieldId == IntPtr.Zero)
					mPowerStartOffset_jfieldId = JNIEnv.GetFieldID (class_ref, "mPowerStartOffset", "Ljava/lang/Integer;");

				IntPtr __ret = JNIEnv.GetObjectField (Handle, mPowerStartOffset_jfieldId);
				return global::Java.Lang.Object.GetObject<global::Java.Lang.Integer> (__ret, JniHandleOwnership.TransferLocalRef);
			} set {
				if (mPowerStartOffset_jfieldId == IntPtr.Zero)
					mPowerStartOffset_jfieldId = JNIEnv.GetFieldID (class_ref, "mPowerStartOffset", "Ljava/lang/Integer;");
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				JNIEnv.SetField (Handle, mPowerStartOffset_jfieldId, native_value);
				JNIEnv.DeleteLocalRef (native_value);
			}
		}

		/// <summary>
		/// FindClass resolves the class by its JNI name on first use and stores it in
		/// java_class_handle through the ref argument; later reads return the stored handle, so
		/// every ID lookup in this class goes through this one reference.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("org/altbeacon/beacon/BeaconParser", ref java_class_handle);
			}
		}
		
		/// <summary>
		/// ThresholdClass and ThresholdType are what the methods below compare against: the Java
		/// class whose implementation a nonvirtual call reaches, and the managed type for which a
		/// normal virtual call is used.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (BeaconParser); }
		}

		/// <summary>
		/// Delegate for the getMatchingBeaconTypeCode callback, created once by the handler below
		/// and then reused.
		/// </summary>
		static Delegate cb_getMatchingBeaconTypeCode;
#pragma warning disable 0169
		/// <summary>
		/// The runtime finds this method through the connector name in the Register attribute on
		/// the property getter when a managed subclass overrides MatchingBeaconTypeCode, and uses
		/// the returned delegate as the native body of the Java method. CreateDelegate wraps
		/// n_GetMatchingBeaconTypeCode so a managed exception is passed back to Java rather than
		/// escaping into native code.
		/// </summary>
		static Delegate GetGetMatchingBeaconTypeCodeHandler ()
		{
			if (cb_getMatchingBeaconTypeCode == null)
				cb_getMatchingBeaconTypeCode = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetMatchingBeaconTypeCode);
			return cb_getMatchingBeaconTypeCode;
		}

		/// <summary>
		/// Called from Java with the Java this: GetObject finds or creates its wrapper without
		/// taking ownership, since the reference belongs to the JNI call. Reading the virtual
		/// property runs the subclass override, and the result goes back as a new local reference
		/// that Java receives as the return value.
		/// </summary>
		static IntPtr n_GetMatchingBeaconTypeCode (IntPtr jnienv, IntPtr native__this)
		{
			global::AltBeaconOrg.BoundBeacon.BeaconParser __this = global::Java.Lang.Object.GetObject<global::AltBeaconOrg.BoundBeacon.BeaconParser> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.MatchingBeaconTypeCode);
		}
#pragma warning restore 0169

		static IntPtr id_getMatchingBeaconTypeCode;
		// Metadata.xml XPath method reference: path="/api/package[@name='org.altbeacon.beacon']/class[@name='BeaconParser']/method[@name='getMatchingBeaconTypeCode' and count(parameter)=0]"
		public virtual unsafe global::Java.Lang.Long MatchingBeaconTypeCode {
			// Register ties this getter to the Java method name and descriptor and names the
			// handler above as its connector.
			[Register ("getMatchingBeaconTypeCode", "()Ljava/lang/Long;", "GetGetMatchingBeaconTypeCodeHandler")]
			get {
				if (id_getMatchingBeaconTypeCode == IntPtr.Zero)
					id_getMatchingBeaconTypeCode = JNIEnv.GetMethodID (class_ref, "getMatchingBeaconTypeCode", "()Ljava/lang/Long;");

				// When the object is exactly BeaconParser, a normal virtual call is used. For a
				// managed subclass the call is made nonvirtual on ThresholdClass: a virtual call
				// would land in the subclass's Java override, which forwards to the managed
				// override, so a base call from that override would loop back into itself.
				// Example: a subclass overriding this getter and calling the base getter has
				// GetType() unequal to ThresholdType, so the Java BeaconParser implementation
				// runs. The nonvirtual branch looks up its method ID on every call.
				if (GetType () == ThresholdType)
					return global::Java.Lang.Object.GetObject<global::Java.Lang.Long> (JNIEnv.CallObjectMethod  (Handle, id_getMatchingBeaconTypeCode), JniHandleOwnership.TransferLocalRef);
				else
					return global::Java.Lang.Object.GetObject<global::Java.Lang.Long> (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getMatchingBeaconTypeCode", "()Ljava/lang/Long;")), JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Static Java method: there is no instance to dispatch on, so there is no threshold check
		/// and no callback members for it.
		/// </summary>
		static IntPtr id_bytesToHex_arrayB;
		// Metadata.xml XPath method reference: path="/api/package[@name='org.altbeacon.beacon']/class[@name='BeaconParser']/method[@name='bytesToHex' and count(parameter)=1 and parameter[1][@type='byte[]']]"
		[Register ("bytesToHex", "([B)Ljava/lang/String;", "")]
		protected static unsafe string BytesToHex (byte[] p0)
		{
			if (id_bytesToHex_arrayB == IntPtr.Zero)
				id_bytesToHex_arrayB = JNIEnv.GetStaticMethodID (class_ref, "bytesToHex", "([B)Ljava/lang/String;");
			// The managed byte array is copied into a new Java array for the call.
			IntPtr native_p0 = JNIEnv.NewArray (p0);
			// The Java string result is converted to a managed string before the array is
			// released; TransferLocalRef lets GetString release the returned reference.
			string __ret = JNIEnv.GetString (JNIEnv.CallStaticObjectMethod  (class_ref, id_bytesToHex_arrayB, new JValue (native_p0)), JniHandleOwnership.TransferLocalRef);
			// After the call, whatever Java wrote into its array is copied back into the caller's
			// array, then the temporary Java array is deleted; a null argument skips both steps.
			if (p0 != null) {
				JNIEnv.CopyArray (native_p0, p0);
				JNIEnv.DeleteLocalRef (native_p0);
			}
			return __ret;
		}

		/// <summary>
		/// Cached delegate for the three-argument fromScanData callback.
		/// </summary>
		static Delegate cb_fromScanData_arrayBILandroid_bluetooth_BluetoothDevice_;
#pragma warning disable 0169
		static Delegate GetFromScanData_arrayBILandroid_bluetooth_BluetoothDevice_Handler ()
		{
			if (cb_fromScanData_arrayBILandroid_bluetooth_BluetoothDevice_ == null)
				cb_fromScanData_arrayBILandroid_bluetooth_BluetoothDevice_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, int, IntPtr, IntPtr>) n_FromScanData_arrayBILandroid_bluetooth_BluetoothDevice_);
			return cb_fromScanData_arrayBILandroid_bluetooth_BluetoothDevice_;
		}

		/// <summary>
		/// Runs when Java calls fromScanData on a managed subclass. The Java array is copied into a
		/// managed array for the override, and the Java this and the device argument are wrapped
		/// without taking ownership, because the caller keeps those references.
		/// </summary>
		static IntPtr n_FromScanData_arrayBILandroid_bluetooth_BluetoothDevice_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, int p1, IntPtr native_p2)
		{
			global::AltBeaconOrg.BoundBeacon.BeaconParser __this = global::Java.Lang.Object.GetObject<global::AltBeaconOrg.BoundBeacon.BeaconParser> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			byte[] p0 = (byte[]) JNIEnv.GetArray (native_p0, JniHandleOwnership.DoNotTransfer, typeof (byte));
			global::Android.Bluetooth.BluetoothDevice p2 = global::Java.Lang.Object.GetObject<global::Android.Bluetooth.BluetoothDevice> (native_p2, JniHandleOwnership.DoNotTransfer);
			// The Beacon returned by the override goes back to Java as a new local reference.
			IntPtr __ret = JNIEnv.ToLocalJniHandle (__this.FromScanData (p0, p1, p2));
			// The copy direction is reversed from the outgoing call: changes the override made to
			// the managed array are written into the Java caller's array, so both sides see the
			// same bytes.
			if (p0 != null)
				JNIEnv.CopyArray (p0, native_p0);
			return __ret;
		}
#pragma warning restore 0169

		static IntPtr id_fromScanData_arrayBILandroid_bluetooth_BluetoothDevice_;
		// Metadata.xml XPath method reference: path="/api/package[@name='org.altbeacon.beacon']/class[@name='BeaconParser']/method[@name='fromScanData' and count(parameter)=3 and parameter[1][@type='byte[]'] and parameter[2][@type='int'] and parameter[3][@type='android.bluetooth.BluetoothDevice']]"
		[Register ("fromScanData", "([BILandroid/bluetooth/BluetoothDevice;)Lorg/altbeacon/beacon/Beacon;", "GetFromScanData_arrayBILandroid_bluetooth_BluetoothDevice_Handler")]
		public virtual unsafe global::AltBeaconOrg.BoundBeacon.Beacon FromScanData (byte[] p0, int p1, global::Android.Bluetooth.BluetoothDevice p2)
		{
			// Public three-argument overload; its ID is cached separately from the four-argument
			// overload because the two descriptors differ.
			if (id_fromScanData_arrayBILandroid_bluetooth_BluetoothDevice_ == IntPtr.Zero)
				id_fromScanData_arrayBILandroid_bluetooth_BluetoothDevice_ = JNIEnv.GetMethodID (class_ref, "fromScanData", "([BILandroid/bluetooth/BluetoothDevice;)Lorg/altbeacon/beacon/Beacon;");
			// Only the byte array needs converting: the int travels as a primitive JValue and the
			// device as an object reference, so only the array needs cleanup afterwards.
			IntPtr native_p0 = JNIEnv.NewArray (p0);
			global::AltBeaconOrg.BoundBeacon.Beacon __ret;
			// Same threshold choice as MatchingBeaconTypeCode: a virtual call for an exact
			// BeaconParser, a nonvirtual call on ThresholdClass for a subclass.
			if (GetType () == ThresholdType)
				__ret = global::Java.Lang.Object.GetObject<global::AltBeaconOrg.BoundBeacon.Beacon> (JNIEnv.CallObjectMethod  (Handle, id_fromScanData_arrayBILandroid_bluetooth_BluetoothDevice_, new JValue (native_p0), new JValue (p1), new JValue (p2)), JniHandleOwnership.TransferLocalRef);
			else
				__ret = global::Java.Lang.Object.GetObject<global::AltBeaconOrg.BoundBeacon.Beacon> (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "fromScanData", "([BILandroid/bluetooth/BluetoothDevice;)Lorg/altbeacon/beacon/Beacon;"), new JValue (native_p0), new JValue (p1), new JValue (p2)), JniHandleOwnership.TransferLocalRef);
			// Java's changes are copied back and the array released only after the result has been
			// wrapped.
			if (p0 != null) {
				JNIEnv.CopyArray (native_p0, p0);
				JNIEnv.DeleteLocalRef (native_p0);
			}
			return __ret;
		}

		/// <summary>
		/// Delegate for the four-argument overload, cached like the others.
		/// </summary>
		static Delegate cb_fromScanData_arrayBILandroid_bluetooth_BluetoothDevice_Lorg_altbeacon_beacon_Beacon_;
#pragma warning disable 0169
		static Delegate GetFromScanData_arrayBILandroid_bluetooth_BluetoothDevice_Lorg_altbeacon_beacon_Beacon_Handler ()
		{
			if (cb_fromScanData_arrayBILandroid_bluetooth_BluetoothDevice_Lorg_altbeacon_beacon_Beacon_ == null)
				cb_fromScanData_arrayBILandroid_bluetooth_BluetoothDevice_Lorg_altbeacon_beacon_Beacon_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, int, IntPtr, IntPtr, IntPtr>) n_FromScanData_arrayBILandroid_bluetooth_BluetoothDevice_Lorg_altbeacon_beacon_Beacon_);
			return cb_fromScanData_arrayBILandroid_bluetooth_BluetoothDevice_Lorg_altbeacon_beacon_Beacon_;
		}

		/// <summary>
		/// Callback twin of the four-argument overload; it also wraps the Beacon argument without
		/// taking ownership before calling the managed override.
		/// </summary>
		static IntPtr n_FromScanData_arrayBILandroid_bluetooth_BluetoothDevice_Lorg_altbeacon_beacon_Beacon_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, int p1, IntPtr native_p2, IntPtr native_p3)
		{
			global::AltBeaconOrg.BoundBeacon.BeaconParser __this = global::Java.Lang.Object.GetObject<global::AltBeaconOrg.BoundBeacon.BeaconParser> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			byte[] p0 = (byte[]) JNIEnv.GetArray (native_p0, JniHandleOwnership.DoNotTransfer, typeof (byte));
			global::Android.Bluetooth.BluetoothDevice p2 = global::Java.Lang.Object.GetObject<global::Android.Bluetooth.BluetoothDevice> (native_p2, JniHandleOwnership.DoNotTransfer);
			global::AltBeaconOrg.BoundBeacon.Beacon p3 = global::Java.Lang.Object.GetObject<global::AltBeaconOrg.BoundBeacon.Beacon>(native_p3, JniHandleOwnership.DoNotTransfer);
			IntPtr __ret = JNIEnv.ToLocalJniHandle (__this.FromScanData (p0, p1, p2, p3));
			if (p0 != null)
				JNIEnv.CopyArray (p0, native_p0);
			return __ret;
		}
#pragma warning restore 0169

		/// <summary>
		/// The four-argument overload is protected, so only subclasses call it directly, but Java
		/// can still route a call to a managed override through the callback above.
		/// </summary>
		static IntPtr id_fromScanData_arrayBILandroid_bluetooth_BluetoothDevice_Lorg_altbeacon_beacon_Beacon_;
		// Metadata.xml XPath method reference: path="/api/package[@name='org.altbeacon.beacon']/class[@name='BeaconParser']/method[@name='fromScanData' and count(parameter)=4 and parameter[1][@type='byte[]'] and parameter[2][@type='int'] and parameter[3][@type='android.bluetooth.BluetoothDevice'] and parameter[4][@type='org.altbeacon.beacon.Beacon']]"
		[Register ("fromScanData", "([BILandroid/bluetooth/BluetoothDevice;Lorg/altbeacon/beacon/Beacon;)Lorg/altbeacon/beacon/Beacon;", "GetFromScanData_arrayBILandroid_bluetooth_BluetoothDevice_Lorg_altbeacon_beacon_Beacon_Handler")]
		protected virtual unsafe global::AltBeaconOrg.BoundBeacon.Beacon FromScanData (byte[] p0, int p1, global::Android.Bluetooth.BluetoothDevice p2, global::AltBeaconOrg.BoundBeacon.Beacon p3)
		{
			if (id_fromScanData_arrayBILandroid_bluetooth_BluetoothDevice_Lorg_altbeacon_beacon_Beacon_ == IntPtr.Zero)
				id_fromScanData_arrayBILandroid_bluetooth_BluetoothDevice_Lorg_altbeacon_beacon_Beacon_ = JNIEnv.GetMethodID (class_ref, "fromScanData", "([BILandroid/bluetooth/BluetoothDevice;Lorg/altbeacon/beacon/Beacon;)Lorg/altbeacon/beacon/Beacon;");
			// Array handling and the threshold choice match the three-argument overload; the extra
			// Beacon argument is passed as another object JValue.
			IntPtr native_p0 = JNIEnv.NewArray (p0);
			global::AltBeaconOrg.BoundBeacon.Beacon __ret;
			if (GetType () == ThresholdType)
				__ret = global::Java.Lang.Object.GetObject<global::AltBeaconOrg.BoundBeacon.Beacon> (JNIEnv.CallObjectMethod  (Handle, id_fromScanData_arrayBILandroid_bluetooth_BluetoothDevice_Lorg_altbeacon_beacon_Beacon_, new JValue (native_p0), new JValue (p1), new JValue (p2), new JValue (p3)), JniHandleOwnership.TransferLocalRef);
			else
				__ret = global::Java.Lang.Object.GetObject<global::AltBeaconOrg.BoundBeacon.Beacon> (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "fromScanData", "([BILandroid/bluetooth/BluetoothDevice;Lorg/altbeacon/beacon/Beacon;)Lorg/altbeacon/beacon/Beacon;"), new JValue (native_p0), new JValue (p1), new JValue (p2), new JValue (p3)), JniHandleOwnership.TransferLocalRef);
			if (p0 != null) {
				JNIEnv.CopyArray (native_p0, p0);
				JNIEnv.DeleteLocalRef (native_p0);
			}
			return __ret;
		}

		/// <summary>
		/// Delegate for the getBeaconAdvertisementData callback.
		/// </summary>
		static Delegate cb_getBeaconAdvertisementData_Lorg_altbeacon_beacon_Beacon_;
#pragma warning disable 0169
		static Delegate GetGetBeaconAdvertisementData_Lorg_altbeacon_beacon_Beacon_Handler ()
		{
			if (cb_getBeaconAdvertisementData_Lorg_altbeacon_beacon_Beacon_ == null)
				cb_getBeaconAdvertisementData_Lorg_altbeacon_beacon_Beacon_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_GetBeaconAdvertisementData_Lorg_altbeacon_beacon_Beacon_);
			return cb_getBeaconAdvertisementData_Lorg_altbeacon_beacon_Beacon_;
		}

		static IntPtr n_GetBeaconAdvertisementData_Lorg_altbeacon_beacon_Beacon_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::AltBeaconOrg.BoundBeacon.BeaconParser __this = global::Java.Lang.Object.GetObject<global::AltBeaconOrg.BoundBeacon.BeaconParser> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::AltBeaconOrg.BoundBeacon.Beacon p0 = global::Java.Lang.Object.GetObject<global::AltBeaconOrg.BoundBeacon.Beacon>(native_p0, JniHandleOwnership.DoNotTransfer);
			// The managed byte array returned by the override is copied into a new Java array, and
			// that local reference becomes the Java return value.
			return JNIEnv.NewArray (__this.GetBeaconAdvertisementData (p0));
		}
#pragma warning restore 0169

		static IntPtr id_getBeaconAdvertisementData_Lorg_altbeacon_beacon_Beacon_;
		// Metadata.xml XPath method reference: path="/api/package[@name='org.altbeacon.beacon']/class[@name='BeaconParser']/method[@name='getBeaconAdvertisementData' and count(parameter)=1 and parameter[1][@type='org.altbeacon.beacon.Beacon']]"
		[Register ("getBeaconAdvertisementData", "(Lorg/altbeacon/beacon/Beacon;)[B", "GetGetBeaconAdvertisementData_Lorg_altbeacon_beacon_Beacon_Handler")]
		public virtual unsafe byte[] GetBeaconAdvertisementData (global::AltBeaconOrg.BoundBeacon.Beacon p0)
		{
			if (id_getBeaconAdvertisementData_Lorg_altbeacon_beacon_Beacon_ == IntPtr.Zero)
				id_getBeaconAdvertisementData_Lorg_altbeacon_beacon_Beacon_ = JNIEnv.GetMethodID (class_ref, "getBeaconAdvertisementData", "(Lorg/altbeacon/beacon/Beacon;)[B");
			// GetArray with TransferLocalRef reads the returned Java byte array into a managed
			// byte[] and releases the Java reference.
			if (GetType () == ThresholdType)
				return (byte[]) JNIEnv.GetArray (JNIEnv.CallObjectMethod  (Handle, id_getBeaconAdvertisementData_Lorg_altbeacon_beacon_Beacon_, new JValue (p0)), JniHandleOwnership.TransferLocalRef, typeof (byte));
			else
				return (byte[]) JNIEnv.GetArray (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getBeaconAdvertisementData", "(Lorg/altbeacon/beacon/Beacon;)[B"), new JValue (p0)), JniHandleOwnership.TransferLocalRef, typeof (byte));
		}

		/// <summary>
		/// Delegate for the longToByteArray callback.
		/// </summary>
		static Delegate cb_longToByteArray_JI;
#pragma warning disable 0169
		static Delegate GetLongToByteArray_JIHandler ()
		{
			if (cb_longToByteArray_JI == null)
				cb_longToByteArray_JI = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, long, int, IntPtr>) n_LongToByteArray_JI);
			return cb_longToByteArray_JI;
		}

		/// <summary>
		/// Both arguments arrive as JNI primitives and go straight to the override; only the
		/// returned array needs converting back to Java.
		/// </summary>
		static IntPtr n_LongToByteArray_JI (IntPtr jnienv, IntPtr native__this, long p0, int p1)
		{
			global::AltBeaconOrg.BoundBeacon.BeaconParser __this = global::Java.Lang.Object.GetObject<global::AltBeaconOrg.BoundBeacon.BeaconParser> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewArray (__this.LongToByteArray (p0, p1));
		}
#pragma warning restore 0169

		static IntPtr id_longToByteArray_JI;
		// Metadata.xml XPath method reference: path="/api/package[@name='org.altbeacon.beacon']/class[@name='BeaconParser']/method[@name='longToByteArray' and count(parameter)=2 and parameter[1][@type='long'] and parameter[2][@type='int']]"
		[Register ("longToByteArray", "(JI)[B", "GetLongToByteArray_JIHandler")]
		protected virtual unsafe byte[] LongToByteArray (long p0, int p1)
		{
			// Unlike the array and string methods, the long and int go into JValue directly, so
			// nothing is allocated before the call or released after it.
			if (id_longToByteArray_JI == IntPtr.Zero)
				id_longToByteArray_JI = JNIEnv.GetMethodID (class_ref, "longToByteArray", "(JI)[B");

			if (GetType () == ThresholdType)
				return (byte[]) JNIEnv.GetArray (JNIEnv.CallObjectMethod  (Handle, id_longToByteArray_JI, new JValue (p0), new JValue (p1)), JniHandleOwnership.TransferLocalRef, typeof (byte));
			else
				return (byte[]) JNIEnv.GetArray (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "longToByteArray", "(JI)[B"), new JValue (p0), new JValue (p1)), JniHandleOwnership.TransferLocalRef, typeof (byte));
		}

		/// <summary>
		/// Delegate for the setBeaconLayout callback.
		/// </summary>
		static Delegate cb_setBeaconLayout_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetSetBeaconLayout_Ljava_lang_String_Handler ()
		{
			if (cb_setBeaconLayout_Ljava_lang_String_ == null)
				cb_setBeaconLayout_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_SetBeaconLayout_Ljava_lang_String_);
			return cb_setBeaconLayout_Ljava_lang_String_;
		}

		static IntPtr n_SetBeaconLayout_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::AltBeaconOrg.BoundBeacon.BeaconParser __this = global::Java.Lang.Object.GetObject<global::AltBeaconOrg.BoundBeacon.BeaconParser> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The Java string argument is copied into a managed string; DoNotTransfer leaves the
			// reference with the Java caller.
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			// The parser returned by the override is converted back into a local reference for
			// Java.
			return JNIEnv.ToLocalJniHandle (__this.SetBeaconLayout (p0));
		}
#pragma warning restore 0169

		static IntPtr id_setBeaconLayout_Ljava_lang_String_;
		// Metadata.xml XPath method reference: path="/api/package[@name='org.altbeacon.beacon']/class[@name='BeaconParser']/method[@name='setBeaconLayout' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("setBeaconLayout", "(Ljava/lang/String;)Lorg/altbeacon/beacon/BeaconParser;", "GetSetBeaconLayout_Ljava_lang_String_Handler")]
		public virtual unsafe global::AltBeaconOrg.BoundBeacon.BeaconParser SetBeaconLayout (string p0)
		{
			if (id_setBeaconLayout_Ljava_lang_String_ == IntPtr.Zero)
				id_setBeaconLayout_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "setBeaconLayout", "(Ljava/lang/String;)Lorg/altbeacon/beacon/BeaconParser;");
			// The layout string becomes a new Java string reference that must stay alive through
			// the call.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			global::AltBeaconOrg.BoundBeacon.BeaconParser __ret;
			if (GetType () == ThresholdType)
				__ret = global::Java.Lang.Object.GetObject<global::AltBeaconOrg.BoundBeacon.BeaconParser> (JNIEnv.CallObjectMethod  (Handle, id_setBeaconLayout_Ljava_lang_String_, new JValue (native_p0)), JniHandleOwnership.TransferLocalRef);
			else
				__ret = global::Java.Lang.Object.GetObject<global::AltBeaconOrg.BoundBeacon.BeaconParser> (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setBeaconLayout", "(Ljava/lang/String;)Lorg/altbeacon/beacon/BeaconParser;"), new JValue (native_p0)), JniHandleOwnership.TransferLocalRef);
			// Deleted on the single path out, after the returned parser has been wrapped, so
			// string references do not build up across repeated calls.
			JNIEnv.DeleteLocalRef (native_p0);
			return __ret;
		}

		/// <summary>
		/// Delegate for the setMatchingBeaconTypeCode callback.
		/// </summary>
		static Delegate cb_setMatchingBeaconTypeCode_Ljava_lang_Long_;
#pragma warning disable 0169
		static Delegate GetSetMatchingBeaconTypeCode_Ljava_lang_Long_Handler ()
		{
			if (cb_setMatchingBeaconTypeCode_Ljava_lang_Long_ == null)
				cb_setMatchingBeaconTypeCode_Ljava_lang_Long_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_SetMatchingBeaconTypeCode_Ljava_lang_Long_);
			return cb_setMatchingBeaconTypeCode_Ljava_lang_Long_;
		}

		static IntPtr n_SetMatchingBeaconTypeCode_Ljava_lang_Long_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::AltBeaconOrg.BoundBeacon.BeaconParser __this = global::Java.Lang.Object.GetObject<global::AltBeaconOrg.BoundBeacon.BeaconParser> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The Long argument is already a Java object, so it is only wrapped, not converted.
			global::Java.Lang.Long p0 = global::Java.Lang.Object.GetObject<global::Java.Lang.Long> (native_p0, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.SetMatchingBeaconTypeCode (p0));
		}
#pragma warning restore 0169

		static IntPtr id_setMatchingBeaconTypeCode_Ljava_lang_Long_;
		// Metadata.xml XPath method reference: path="/api/package[@name='org.altbeacon.beacon']/class[@name='BeaconParser']/method[@name='setMatchingBeaconTypeCode' and count(parameter)=1 and parameter[1][@type='java.lang.Long']]"
		[Register ("setMatchingBeaconTypeCode", "(Ljava/lang/Long;)Lorg/altbeacon/beacon/BeaconParser;", "GetSetMatchingBeaconTypeCode_Ljava_lang_Long_Handler")]
		public virtual unsafe global::AltBeaconOrg.BoundBeacon.BeaconParser SetMatchingBeaconTypeCode (global::Java.Lang.Long p0)
		{
			if (id_setMatchingBeaconTypeCode_Ljava_lang_Long_ == IntPtr.Zero)
				id_setMatchingBeaconTypeCode_Ljava_lang_Long_ = JNIEnv.GetMethodID (class_ref, "setMatchingBeaconTypeCode", "(Ljava/lang/Long;)Lorg/altbeacon/beacon/BeaconParser;");
			// The Long wrapper goes directly into JValue, so unlike SetBeaconLayout there is no
			// temporary reference to delete; the returned object is mapped to a BeaconParser
			// wrapper.
			if (GetType () == ThresholdType)
				return global::Java.Lang.Object.GetObject<global::AltBeaconOrg.BoundBeacon.BeaconParser> (JNIEnv.CallObjectMethod  (Handle, id_setMatchingBeaconTypeCode_Ljava_lang_Long_, new JValue (p0)), JniHandleOwnership.TransferLocalRef);
			else
				return global::Java.Lang.Object.GetObject<global::AltBeaconOrg.BoundBeacon.BeaconParser> (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setMatchingBeaconTypeCode", "(Ljava/lang/Long;)Lorg/altbeacon/beacon/BeaconParser;"), new JValue (p0)), JniHandleOwnership.TransferLocalRef);
		}
					
		// Metadata.xml XPath class reference: path="/api/package[@name='org.altbeacon.beacon']/class[@name='BeaconParser.BeaconLayoutException']"
		[global::Android.Runtime.Register ("org/altbeacon/beacon/BeaconParser$BeaconLayoutException", DoNotGenerateAcw=true)]
		public class BeaconLayoutException : global::Java.Lang.RuntimeException {

			/// <summary>
			/// The nested class keeps its own cached class handle, separate from BeaconParser's,
			/// because it wraps a different Java class.
			/// </summary>
			internal static new IntPtr java_class_handle;
			/// <summary>
			/// Hides the inherited class_ref and resolves the nested class by its $-separated JNI
			/// name.
			/// </summary>
			internal static new IntPtr class_ref {
				get {
					return JNIEnv.FindClass ("org/altbeacon/beacon/BeaconParser$BeaconLayoutException", ref java_class_handle);
				}
			}
			
			/// <summary>
			/// Threshold members point at the nested exception class and type rather than at
			/// RuntimeException.
			/// </summary>
			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (BeaconParser.BeaconLayoutException); }
			}

			/// <summary>
			/// Wraps an existing Java exception reference; transfer decides whether the wrapper
			/// owns it.
			/// </summary>
			protected BeaconLayoutException (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

			static IntPtr id_ctor_Ljava_lang_String_;
			// Metadata.xml XPath constructor reference: path="/api/package[@name='org.altbeacon.beacon']/class[@name='BeaconParser.BeaconLayoutException']/constructor[@name='BeaconParser.BeaconLayoutException' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
			[Register (".ctor", "(Ljava/lang/String;)V", "")]
			public unsafe BeaconLayoutException (string p0) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				// As in BeaconParser's constructor, an attached handle means no new Java object is
				// created; the message has not been converted yet, so nothing needs releasing.
				if (Handle != IntPtr.Zero)
					return;

				// The message is converted once, and the same reference is passed to both
				// construction steps.
				IntPtr native_p0 = JNIEnv.NewString (p0);
				// A managed subclass gets an instance of its own registered Java class, built with
				// the same string signature.
				if (GetType () != typeof (BeaconParser.BeaconLayoutException)) {
					SetHandle (
							JNIEnv.StartCreateInstance (GetType (), "(Ljava/lang/String;)V", new JValue (native_p0)),
							JniHandleOwnership.TransferLocalRef);
					JNIEnv.FinishCreateInstance (Handle, "(Ljava/lang/String;)V", new JValue (native_p0));
					// Each return path deletes the message reference after FinishCreateInstance,
					// once the Java constructor has finished using it.
					JNIEnv.DeleteLocalRef (native_p0);
					return;
				}

				// Exact type: cache the string constructor's ID once for later instances.
				if (id_ctor_Ljava_lang_String_ == IntPtr.Zero)
					id_ctor_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "<init>", "(Ljava/lang/String;)V");
				SetHandle (
						JNIEnv.StartCreateInstance (class_ref, id_ctor_Ljava_lang_String_, new JValue (native_p0)),
						JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Ljava_lang_String_, new JValue (native_p0));
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}
	}
}
