/*
 * Declares the enums and sequential-layout structs used to pass result codes, vectors,
 * quaternions, per-eye view frustums, a device description, eye-tracking state, sensor poses and
 * controller data between managed and unmanaged code. Each struct marked LayoutKind.Sequential
 * keeps its fields in declaration order, so reordering, adding or removing a field shifts every
 * later offset and breaks the match with the native layout. Fixed-length arrays are marshaled
 * inline through ByValArray with a SizeConst. Most enums state int as their underlying type, so
 * each value crosses the boundary as four bytes.
 */
using System;
using System.Runtime.InteropServices;
using UnityEngine;

namespace Unity.XR.Belmetro
{

	public enum SxrResult : int
	{
		SXR_ERROR_NONE = 0,
		/// <summary>
		/// Success has the same value 0 as SXR_ERROR_NONE, so the two names compare equal, and
		/// ToString on a zero result may print either name.
		/// </summary>
		Success = 0,
		SXR_ERROR_UNKNOWN = 1,
		SXR_ERROR_UNSUPPORTED = 2,
		SXR_ERROR_VRMODE_NOT_INITIALIZED = 3,
		SXR_ERROR_VRMODE_NOT_STARTED = 4,
		SXR_ERROR_VRMODE_NOT_STOPPED = 5,
		SXR_ERROR_QVR_SERVICE_UNAVAILABLE = 6,
		SXR_ERROR_JAVA_ERROR = 7
	};

	/// <summary>
	/// Three floats with no padding, so the struct is 12 bytes.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct sxrVector3
	{
		public float x;
		public float y;
		public float z;
	}

	/// <summary>
	/// The scalar w comes after x, y and z, so native code must use the same order, 16 bytes in
	/// all.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct sxrQuaternion
	{
		public float x;
		public float y;
		public float z;
		public float w;
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct sxrVector2
	{
		public float x;
		public float y;
	};

	/// <summary>
	/// Six float extents followed by a pose: 24 + 12 + 16 gives 52 bytes.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct sxrViewFrustum
	{
		public float left;
		public float right;
		public float top;
		public float bottom;
		public float near;
		public float far;
		public sxrVector3 position;
		public sxrQuaternion rotation;
	}

	public enum sxrWarpMeshType : int
	{
		kMeshTypeColumsLtoR = 0,
		kMeshTypeColumsRtoL = 1,
		kMeshTypeRowsTtoB = 2,
		kMeshTypeRowsBtoT = 3
	}

	public enum pxrTrackingSpace : int
	{
		PXRAPI_TRACKING_SPACE_LOCAL = 0,
		PXRAPI_TRACKING_SPACE_LOCAL_FLOOR = 1,
	}

	public enum pxrSystemPropertyType : int
	{
		PXRAPI_SYS_PROP_DEVICE_TYPE = 0,
		PXRAPI_SYS_PROP_DISPLAY_PIXELS_WIDE = 1,
		PXRAPI_SYS_PROP_DISPLAY_PIXELS_HIGH = 2,
		PXRAPI_SYS_PROP_DISPLAY_REFRESH_RATE = 3,
		PXRAPI_SYS_PROP_SUGGESTED_EYE_TEXTURE_WIDTH = 4,
		PXRAPI_SYS_PROP_SUGGESTED_EYE_TEXTURE_HEIGHT = 5,
		PXRAPI_SYS_PROP_SUGGESTED_EYE_FOV_DEGREES_X = 6,
		PXRAPI_SYS_PROP_SUGGESTED_EYE_FOV_DEGREES_Y = 7,
		PXRAPI_SYS_PROP_DISPLAY_ORIENTATION = 8,
		PXRAPI_SYS_PROP_DEVICE_OS_VERSION = 9,
		PXRAPI_SYS_PROP_HAS_ORIENTATION_TRACKING = 10,
		PXRAPI_SYS_PROP_HAS_POSITION_TRACKING = 11,
		PXRAPI_SYS_PROP_HAS_EYE_TRACKING = 12,
		PXRAPI_SYS_PROP_SUPPORTED_DISPLAY_REFRESH_RATES = 13,
		PXRAPI_SYS_PROP_NUM_SUPPORTED_SWAPCHAIN_FORMATS = 14,
		PXRAPI_SYS_PROP_SUPPORTED_SWAPCHAIN_FORMATS = 15,
		PXRAPI_SYS_PROP_FOVEATION_AVAILABLE = 16,
	}

	public enum pxrPropertyType : int
	{
		/// <summary>
		/// No explicit value is given, so this first member is 0.
		/// </summary>
		PXRAPI_FOVEATION_LEVEL,
	}

	public enum FoveationLevel : int
	{
		/// <summary>
		/// Error takes -1, so it stays apart from the valid levels None through TopHigh, which run
		/// from 0 to 4.
		/// </summary>
		Error = -1,
		None = 0,
		Low = 1,
		Med = 2,
		High = 3,
		TopHigh = 4,
	}


	/// <summary>
	/// A two-float gain followed by area and minimum gives 16 bytes per block; sxrDeviceInfo holds
	/// three of them in a row.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct sxrFoveation
	{
		public sxrVector2 gain;
		public float area;
		public float minimum;
	}

	/// <summary>
	/// Because the array fields are references, new sxrDeviceInfo() leaves them null, while a copy
	/// the marshaler reads from native memory gets arrays of exactly SizeConst elements.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct sxrDeviceInfo
	{
		public int displayWidthPixels;
		public int displayHeightPixels;
		public float displayRefreshRateHz;
		public int displayOrientation;
		public int targetEyeWidthPixels;
		public int targetEyeHeightPixels;
		public float targetFovXRad;
		public float targetFovYRad;
		public sxrViewFrustum leftEyeFrustum;
		public sxrViewFrustum rightEyeFrustum;
		public float targetEyeConvergence;
		public float targetEyePitch;
		public int deviceOSVersion;
		public sxrWarpMeshType warpMeshType;
		public sxrFoveation lowFoveation;
		public sxrFoveation medFoveation;
		public sxrFoveation highFoveation;
		/// <summary>
		/// These 12 floats are stored inline in the struct and not behind a pointer.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 12)]
		public float[] trackingCalibration;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
		public float[] trackingPrincipalPoint;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
		public float[] trackingFocalLength;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
		public float[] trackingDistortion;
		/// <summary>
		/// Under default packing this eight-byte field is aligned to 8, so padding may come before
		/// it.
		/// </summary>
		public UInt64 trackingCapabilities;
		public int deviceType; 
	};

	[StructLayout(LayoutKind.Sequential)]
	public struct sxrEyePoseState
	{
		/// <summary>
		/// A signed 64-bit value, unlike the unsigned poseTimeStampNs in PvrSensorState.
		/// </summary>
		public Int64 timestamp;
		public int leftEyePoseStatus;
		public int rightEyePoseStatus;
		public int combinedEyePoseStatus;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
		public float[] leftEyeGazePoint;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
		public float[] rightEyeGazePoint;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
		public float[] combinedEyeGazePoint;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
		public float[] leftEyeGazeVector;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
		public float[] rightEyeGazeVector;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
		public float[] combinedEyeGazeVector;
		/// <summary>
		/// Without a MarshalAs attribute a bool in a marshaled struct takes four bytes, so the
		/// native field must also be four bytes for the later offsets to line up.
		/// </summary>
		public bool leftEyeBlink;
		public bool rightEyeBlink;
		public float leftEyeOpenness;
		public float rightEyeOpenness;
		public float leftEyePupilDilation;
		public float rightEyePupilDilation;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
		public float[] leftEyePositionGuide;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
		public float[] rightEyePositionGuide;
		public int foveatedEyeGazeState;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
		public float[] foveatedEyeGazeVector;
	};

	public enum sxrControllerConnectionState : int
	{
		/// <summary>
		/// No explicit values are given, so these run from 0 for kNotInitialized to 4 for kError.
		/// </summary>
		kNotInitialized,
		kDisconnected,
		kConnected,
		kConnecting,
		kError
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct sxrControllerState
	{
		/// <summary>
		/// The only field, so the whole struct is four bytes.
		/// </summary>
		public sxrControllerConnectionState connectionState;
	}

	public enum pxrExtraLatencyMode : int
	{
		PXRAPI_EXTRA_LATENCY_MODE_OFF = 0,
		PXRAPI_EXTRA_LATENCY_MODE_ON = 1,
		PXRAPI_EXTRA_LATENCY_MODE_DYNAMIC = 2,
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct PvrPosef
	{
		/// <summary>
		/// Orientation comes before position: 16 + 12 gives 28 bytes.
		/// </summary>
		public sxrQuaternion orientation;
		public sxrVector3 position;
	}

	/**
	* The data to be returned to the application in response to a call to
	* GetSensorState.
	*/
	[StructLayout(LayoutKind.Sequential)]
	public struct PvrSensorState
	{
		/**
		* The current state in terms of tracking status and any tracking error codes.
		*/
		public int status;
		/**
		* The orientation/position pose of the headset in tracking space.
		*/
		public PvrPosef pose;
		/**
		* The angular velocity of the orientation in the local X, Y, Z axes.
		*/
		public sxrVector3 angularVelocity;
		/**
		* The linear velocity of the position in the local X, Y, Z axes.
		*/
		public sxrVector3 linearVelocity;
		/**
		* The angular acceleration of the orientation in the local X, Y, Z axes.
		*/
		public sxrVector3 angularAcceleration;
		/**
		* The linear acceleration of the position in the local X, Y, Z axes.
		*/
		public sxrVector3 linearAcceleration;
		/**
		* The timestamp of the data in this state when the pose was retrieved.
		*/
		public UInt64 poseTimeStampNs;
	}

	public enum BoundaryTrackingNode
	{
		/// <summary>
		/// Values count up from 0, so Head is 2.
		/// </summary>
		HandLeft,
		HandRight,
		Head,
	}

	// Controller enums and structs

	public enum PvrControllerType : int
	{
		H1 = 0,
		H0 = 1,
		F1C = 2
	}

	public enum PvrControllerDof : int
	{
		Controller3Dof = 0,
		Controller6Dof = 1
	}

	public enum PvrControllerBond : int
	{
		/// <summary>
		/// Bonded is 0, so a zeroed capability reads as ControllerIsBond.
		/// </summary>
		ControllerIsBond = 0,
		ControllerUnBond = 1
	}

	/// <summary>
	/// Three four-byte enums fill 12 bytes, so under default packing the eight-byte Abilities is
	/// aligned to offset 16, which makes 24 bytes in all.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct PvrControllerCapability
	{
		public PvrControllerType type;
		public PvrControllerDof inputDof;
		public PvrControllerBond inputBond;
		public UInt64 Abilities;
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct PvrControllerTracking
	{
		/// <summary>
		/// Two full sensor states in a row, the local one first.
		/// </summary>
		public PvrSensorState localControllerPose;
		public PvrSensorState globalControllerPose;
	}

	public enum PvrController : int
	{
		LeftController = 0,
		RightController = 1,
	}

	public enum BoundaryType
	{
		OuterBoundary,
		PlayArea
	}




	/// <summary>
	/// No StructLayout attribute here, and no marshaling shows in this code; a default instance has
	/// protectedContext false.
	/// </summary>
	public struct BelmetroXRSettings
	{
		public PvrSettings.StereoRenderingMode StereoRenderingMode;
		public ColorSpace colorSpace;
		public bool protectedContext;
	}

}
