// Stand-in for the Belmetro headset, host side: the standin_ functions of the native stand-in
// (BelmetroXRPlugin.c), through which a host sets what the headset senses and reads what it was told.
using System.Runtime.InteropServices;
using Unity.XR.Belmetro;

namespace BelmetroXRPlugin
{
    public static class Headset
    {
        const string Library = "BelmetroXRPlugin";

        /// <summary>What the headset was told, laid out as in BelmetroXRPlugin.c.</summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct Told
        {
            public pxrTrackingSpace trackingSpace;
            public pxrExtraLatencyMode extraLatencyMode;
            public bool eyeTrackingEnabled, boundaryEnabled, boundaryVisible, seeThrough, settingsReceived;
            public BelmetroXRSettings settings;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 1)]
            public float[] floatProperties;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
            public int[] vibrationStrength;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
            public int[] vibrationTime;
        }

        [DllImport(Library, EntryPoint = "standin_Reset")]
        public static extern void Reset();

        [DllImport(Library, EntryPoint = "standin_SetSystemPropertyInts")]
        public static extern void SetSystemPropertyInts(pxrSystemPropertyType propType, int[] values, int count);

        [DllImport(Library, EntryPoint = "standin_SetSystemPropertyFloats")]
        public static extern void SetSystemPropertyFloats(pxrSystemPropertyType propType, float[] values, int count);

        [DllImport(Library, EntryPoint = "standin_SetSystemPropertyString")]
        public static extern void SetSystemPropertyString(pxrSystemPropertyType propType, string value);

        [DllImport(Library, EntryPoint = "standin_SetControllerTypes")]
        public static extern void SetControllerTypes(PvrControllerType left, PvrControllerType right);

        [DllImport(Library, EntryPoint = "standin_SetControllerConnection")]
        public static extern void SetControllerConnection(PvrController controller, sxrControllerConnectionState state);

        [DllImport(Library, EntryPoint = "standin_SetBoundaryParameters")]
        public static extern void SetBoundaryParameters(float[] minValues, float[] maxValues, float visibilityRadius);

        [DllImport(Library, EntryPoint = "standin_SetEyePose")]
        public static extern void SetEyePose(ref sxrEyePoseState pose);

        [DllImport(Library, EntryPoint = "standin_GetTold")]
        static extern void GetTold(out Told told);

        public static Told GetTold()
        {
            GetTold(out Told told);
            return told;
        }
    }
}
