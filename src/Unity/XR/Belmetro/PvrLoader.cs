/*
 * An XR Management loader that brings up the display and input subsystems. Initialize registers
 * input layouts, hooks a one-time recenter on scene load, sends the project settings to the native
 * plugin, and creates both subsystems. It reports success only if both exist. Start and Stop start
 * and stop the subsystems, and Deinitialize unhooks the scene callback and destroys them. XR
 * Management drives these in the order Initialize, Start, Stop, Deinitialize.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.XR;
using UnityEngine.XR.Management;
using UnityEngine.SceneManagement;

namespace Unity.XR.Belmetro
{
    public class PvrLoader : XRLoaderHelper
    {
      
        /// <summary>
        /// These static lists are shared across loader instances and reused; CreateSubsystem fills
        /// them while searching for the id given in Initialize.
        /// </summary>
        private static List<XRDisplaySubsystemDescriptor> s_DisplaySubsystemDescriptors = new List<XRDisplaySubsystemDescriptor>();
        private static List<XRInputSubsystemDescriptor> s_InputSubsystemDescriptors = new List<XRInputSubsystemDescriptor>();

        public XRDisplaySubsystem displaySubsystem
        {
            // Null until Initialize creates the subsystem and again after Deinitialize destroys
            // it.
            get { return GetLoadedSubsystem<XRDisplaySubsystem>(); }
        }

        public XRInputSubsystem inputSubsystem
        {
            get { return GetLoadedSubsystem<XRInputSubsystem>(); }
        }


        public override bool Initialize()
        {
            PvrLog.LogInfo("Belmetro Mobile XR SDK v1.0.0: start init","PvrUnitySDK");
            InputLayoutLoader.RegisterInputLayouts();
            // The handler stays attached until the scene at build index 1 loads or Deinitialize
            // removes it.
            SceneManager.sceneLoaded += Recenter;

            PvrSettings settings = PvrSettings.s_Settings;
            // With no settings asset, neither the XR settings nor the eye-tracking flag is sent,
            // and subsystem creation still goes ahead.
            if (settings != null)
            {
                PvrPlugin.pvr_SetXRSettings(new BelmetroXRSettings
                {
                    StereoRenderingMode = settings.stereoRenderingMode,
                    colorSpace = QualitySettings.activeColorSpace,
                    protectedContext = settings.protectedContext
                });
                PvrEyeTracking.SetEyeTrackingEnable(settings.eyeTracking);
            }

            // The string is matched against the ids of the registered descriptors; a mismatch
            // leaves the property null and makes Initialize return false.
            CreateSubsystem<XRDisplaySubsystemDescriptor, XRDisplaySubsystem>(s_DisplaySubsystemDescriptors, "Belmetro Display");         
            CreateSubsystem<XRInputSubsystemDescriptor, XRInputSubsystem>(s_InputSubsystemDescriptors, "Belmetro Input" );

            // Missing subsystems are logged at info level, and the method returns false, so XR
            // Management does not keep this loader.
            if(displaySubsystem == null || inputSubsystem == null)
            {
                PvrLog.LogInfo("Unable to start Belmetro XR Plugin.", "PvrUnitySDK");
            }

            if (displaySubsystem == null)
            {
                PvrLog.LogInfo("Failed to load display subsystem.", "PvrUnitySDK");
            }
            
            if (inputSubsystem == null)
            {
                PvrLog.LogInfo("Failed to load input subsystem.", "PvrUnitySDK");
            }
            return displaySubsystem != null && inputSubsystem != null;
        }

        public override bool Start()
        {
            PvrLog.LogInfo("start StartSubsystem", "PvrUnitySDK");

            StartSubsystem<XRDisplaySubsystem>();
            StartSubsystem<XRInputSubsystem>();
            return true;
        }

        public override bool Stop()
        {
            PvrLog.LogInfo("start Stop Subsystem", "PvrUnitySDK");

            // Stops the subsystems in the reverse of their start order, input before display.
            StopSubsystem<XRInputSubsystem>();
            StopSubsystem<XRDisplaySubsystem>();
            return true;
        }

        public override bool Deinitialize()
        {
            PvrLog.LogInfo("start DeinitializeSubsystem", "PvrUnitySDK");
            // Removing a handler that is no longer attached is a no-op, so this still works after
            // Recenter has removed itself.
            SceneManager.sceneLoaded -= Recenter;

            DestroySubsystem<XRDisplaySubsystem>();
            DestroySubsystem<XRInputSubsystem>();
            return true;
        }

        private void Recenter(Scene scene, LoadSceneMode loadSceneMode)
        {
            // Loads of any other scene are ignored and the handler stays attached.
            if(scene == SceneManager.GetSceneByBuildIndex(1))
            {
                // The TryRecenter result is logged as True or False, and the handler then removes
                // itself, so recentering happens at most once per Initialize.
                PvrLog.LogInfo("TryRecenter" + inputSubsystem.TryRecenter().ToString(),"PvrUnitySDK");
                SceneManager.sceneLoaded -= Recenter;
            }
        }

    }
}
