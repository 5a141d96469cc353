using System;
using UnityEngine;
using UnityEngine.XR.Management;

namespace Unity.XR.Belmetro
{

    /// <summary>
    /// Class for storing runtime settings data
    /// </summary>
#pragma warning disable 0649
    [Serializable]
    [XRConfigurationData("BelmetroXR", "Unity.XR.Belmetro.Settings")]
    public class PvrSettings : ScriptableObject
    {

        /// <summary>
        /// Desired stereo rendering method.
        /// </summary>
        [SerializeField, Tooltip("Set the Stereo Rendering Method")]
        public StereoRenderingMode stereoRenderingMode = StereoRenderingMode.MultiPass;

        /// <summary>
        /// Requests protected content rendering; off by default.
        /// </summary>
        [SerializeField, Tooltip("Set the Stereo Rendering Method")]
        public bool protectedContext = false;

        /// <summary>
        /// Requests eye tracking; off by default.
        /// </summary>
        [SerializeField, Tooltip("Set the Stereo Rendering Method")]
        public bool eyeTracking = false;

        /// <summary>
        /// The loaded settings, which PvrLoader hands on to the headset.
        /// </summary>
        public static PvrSettings s_Settings;

        public void Awake()
        {
            s_Settings = this;
        }

        /// <summary>
        /// Field default is MultiPass. Values are serialized by position, so reordering members
        /// changes saved assets.
        /// </summary>
        public enum StereoRenderingMode
        {
            MultiPass,
            Multiview,
        };
    }
}
