/*
 * Stand-in for the Belmetro headset's native library BelmetroXRPlugin (a device, not rebuilt).
 * It exports every function that PvrPlugin.cs imports, with the structs laid out as in
 * Belmetro.cs, and keeps the headset's state: what it was told (properties, tracking space,
 * boundary switches, eye tracking, settings, vibrations) and what it senses (controller types and
 * connection, boundary parameters, eye pose, system properties), which a host sets through the
 * standin_ functions at the end. Every answer comes from that state.
 */
#include <stdint.h>
#include <stdlib.h>
#include <string.h>

#define EXPORT __attribute__((visibility("default")))
#define STANDIN_VERSION "1.0.0"
#define SYS_PROPS 17  /* pxrSystemPropertyType, 0 to 16 */
#define MAX_VALUES 16

enum { SXR_ERROR_NONE = 0, SXR_ERROR_UNKNOWN = 1, SXR_ERROR_UNSUPPORTED = 2, SXR_ERROR_VRMODE_NOT_STARTED = 4 };
enum { kNotInitialized, kDisconnected, kConnected, kConnecting, kError };
enum { PROP_DEVICE_TYPE = 0, PROP_PIXELS_WIDE = 1, PROP_PIXELS_HIGH = 2, PROP_REFRESH_RATE = 3,
       PROP_EYE_TEXTURE_WIDTH = 4, PROP_EYE_TEXTURE_HEIGHT = 5, PROP_FOV_X = 6, PROP_FOV_Y = 7,
       PROP_ORIENTATION = 8, PROP_OS_VERSION = 9 };
enum { PXRAPI_FOVEATION_LEVEL = 0, PROPS = 1 };
enum { EXTRA_LATENCY_ON = 1 };

typedef struct { float x, y, z; } sxrVector3;
typedef struct { float x, y, z, w; } sxrQuaternion;
typedef struct { float x, y; } sxrVector2;
typedef struct { float left, right, top, bottom, near, far; sxrVector3 position; sxrQuaternion rotation; } sxrViewFrustum;
typedef struct { sxrVector2 gain; float area, minimum; } sxrFoveation;

typedef struct {
    int displayWidthPixels, displayHeightPixels;
    float displayRefreshRateHz;
    int displayOrientation, targetEyeWidthPixels, targetEyeHeightPixels;
    float targetFovXRad, targetFovYRad;
    sxrViewFrustum leftEyeFrustum, rightEyeFrustum;
    float targetEyeConvergence, targetEyePitch;
    int deviceOSVersion, warpMeshType;
    sxrFoveation lowFoveation, medFoveation, highFoveation;
    float trackingCalibration[12], trackingPrincipalPoint[2], trackingFocalLength[2], trackingDistortion[8];
    uint64_t trackingCapabilities;
    int deviceType;
} sxrDeviceInfo;

typedef struct {
    int64_t timestamp;
    int leftEyePoseStatus, rightEyePoseStatus, combinedEyePoseStatus;
    float leftEyeGazePoint[3], rightEyeGazePoint[3], combinedEyeGazePoint[3];
    float leftEyeGazeVector[3], rightEyeGazeVector[3], combinedEyeGazeVector[3];
    int leftEyeBlink, rightEyeBlink; /* marshalled bools are 4 bytes */
    float leftEyeOpenness, rightEyeOpenness, leftEyePupilDilation, rightEyePupilDilation;
    float leftEyePositionGuide[3], rightEyePositionGuide[3];
    int foveatedEyeGazeState;
    float foveatedEyeGazeVector[3];
} sxrEyePoseState;

typedef struct { int connectionState; } sxrControllerState;
typedef struct { int stereoRenderingMode, colorSpace, protectedContext; } BelmetroXRSettings;

/* What the headset was told; standin_GetTold hands it to the host. */
typedef struct {
    int trackingSpace, extraLatencyMode, eyeTrackingEnabled, boundaryEnabled, boundaryVisible, seeThrough, settingsReceived;
    BelmetroXRSettings settings;
    float floatProperties[PROPS];
    int vibrationStrength[2], vibrationTime[2];
} Told;

static Told told;
static int intProperties[PROPS], intPropertySet[PROPS];
static int sysInts[SYS_PROPS][MAX_VALUES], sysIntCount[SYS_PROPS];
static float sysFloats[SYS_PROPS][MAX_VALUES];
static int sysFloatCount[SYS_PROPS];
static char *sysStrings[SYS_PROPS];
static int controllerTypes[2], controllerTypesReported;
static int controllerConnection[2];
static float boundaryMin[3], boundaryMax[3], boundaryRadius;
static int boundaryConfigured;
static sxrEyePoseState eyePose;

static int sysProp(int type) { return type >= 0 && type < SYS_PROPS; }
static int sysInt(int type) { return sysProp(type) && sysIntCount[type] > 0 ? sysInts[type][0] : 0; }
static float sysFloat(int type) { return sysProp(type) && sysFloatCount[type] > 0 ? sysFloats[type][0] : 0.0f; }

/* Controller */
EXPORT sxrControllerState sxrControllerGetState(int controllerHandle, int controllerSpace)
{
    sxrControllerState state = { controllerHandle == 0 || controllerHandle == 1 ? controllerConnection[controllerHandle] : kError };
    return state;
}

/* Message 1 vibrates the controller: arg1 is the strength, arg2 the time. */
EXPORT void sxrControllerSendMessage(int controllerHandle, int what, int arg1, int arg2)
{
    if (what == 1 && (controllerHandle == 0 || controllerHandle == 1)) {
        told.vibrationStrength[controllerHandle] = arg1;
        told.vibrationTime[controllerHandle] = arg2;
    }
}

/* The left and right controllers' types, or NULL until the headset has reported them. */
EXPORT int *GetControllerDeviceType(void) { return controllerTypesReported ? controllerTypes : NULL; }

/* Boundary */
EXPORT int sxrIsBoundarySystemEnabled(void) { return told.boundaryEnabled; }
EXPORT void sxrEnableBoundarySystem(int value) { told.boundaryEnabled = value != 0; }
EXPORT void sxrForceDisplayBoundarySystem(int value) { told.boundaryVisible = value != 0; }
EXPORT int pxrSetSeeThroughBackground(int value) { told.seeThrough = value != 0; return SXR_ERROR_NONE; }

EXPORT int sxrGetBoundaryParameters(float *pMinValues, float *pMaxValues, float *pVisibilityRadius)
{
    if (!boundaryConfigured)
        return SXR_ERROR_UNSUPPORTED;
    memcpy(pMinValues, boundaryMin, sizeof boundaryMin);
    memcpy(pMaxValues, boundaryMax, sizeof boundaryMax);
    *pVisibilityRadius = boundaryRadius;
    return SXR_ERROR_NONE;
}

/* Properties: the system's are what the headset senses, the others what it was told. */
EXPORT int pxrGetSystemPropertyInt(int propType) { return sysInt(propType); }
EXPORT float pxrGetSystemPropertyFloat(int propType) { return sysFloat(propType); }

/* The arrays come by reference (a pointer to the caller's buffer): they copy at most
   numArrayValues values into it and return how many they copied. */
EXPORT int pxrGetSystemPropertyFloatArray(int propType, float **values, int numArrayValues)
{
    int n = sysProp(propType) ? sysFloatCount[propType] : 0;
    n = n < numArrayValues ? n : numArrayValues;
    memcpy(*values, sysFloats[propType], n * sizeof(float));
    return n;
}

EXPORT int pxrGetSystemPropertyInt64Array(int propType, int **values, int numArrayValues)
{
    int n = sysProp(propType) ? sysIntCount[propType] : 0;
    n = n < numArrayValues ? n : numArrayValues;
    memcpy(*values, sysInts[propType], n * sizeof(int));
    return n;
}

EXPORT const char *pxrGetSystemPropertyString(int propType) { return sysProp(propType) ? sysStrings[propType] : NULL; }

EXPORT void pxrSetPropertyInt(int propType, int intVal)
{
    if (propType >= 0 && propType < PROPS) {
        intProperties[propType] = intVal;
        intPropertySet[propType] = 1;
    }
}

/* Writes nothing for a property never set. */
EXPORT void pxrGetPropertyInt(int propType, int *intVal)
{
    if (propType >= 0 && propType < PROPS && intPropertySet[propType])
        *intVal = intProperties[propType];
}

EXPORT void pxrSetPropertyFloat(int propType, float floatVal)
{
    if (propType >= 0 && propType < PROPS)
        told.floatProperties[propType] = floatVal;
}

/* System: the caller frees the version with free (Marshal.FreeHGlobal). */
EXPORT char *sxrGetVersion(void) { return strdup(STANDIN_VERSION); }

EXPORT sxrDeviceInfo sxrGetDeviceInfo(void)
{
    sxrDeviceInfo info;
    memset(&info, 0, sizeof info);
    info.displayWidthPixels = sysInt(PROP_PIXELS_WIDE);
    info.displayHeightPixels = sysInt(PROP_PIXELS_HIGH);
    info.displayRefreshRateHz = sysFloat(PROP_REFRESH_RATE);
    info.displayOrientation = sysInt(PROP_ORIENTATION);
    info.targetEyeWidthPixels = sysInt(PROP_EYE_TEXTURE_WIDTH);
    info.targetEyeHeightPixels = sysInt(PROP_EYE_TEXTURE_HEIGHT);
    info.targetFovXRad = sysFloat(PROP_FOV_X) * 3.14159265f / 180.0f;
    info.targetFovYRad = sysFloat(PROP_FOV_Y) * 3.14159265f / 180.0f;
    info.deviceOSVersion = sysInt(PROP_OS_VERSION);
    info.deviceType = sysInt(PROP_DEVICE_TYPE);
    return info;
}

/* Milliseconds until a frame submitted now is shown: two frames, three with extra latency on;
   -1 while the display has no refresh rate. */
EXPORT float sxrGetPredictedDisplayTime(void)
{
    float hz = sysFloat(PROP_REFRESH_RATE);
    if (hz <= 0.0f)
        return -1.0f;
    return (told.extraLatencyMode == EXTRA_LATENCY_ON ? 3 : 2) * 1000.0f / hz;
}

EXPORT int pxrSetExtraLatencyMode(int mode)
{
    if (mode < 0 || mode > 2)
        return SXR_ERROR_UNSUPPORTED;
    told.extraLatencyMode = mode;
    return SXR_ERROR_NONE;
}

EXPORT int pxrSetTrackingSpace(int whichSpace)
{
    if (whichSpace < 0 || whichSpace > 1)
        return SXR_ERROR_UNSUPPORTED;
    told.trackingSpace = whichSpace;
    return SXR_ERROR_NONE;
}

EXPORT void pxrSetXRSettings(BelmetroXRSettings belmetroXRSettings)
{
    told.settings = belmetroXRSettings;
    told.settingsReceived = 1;
}

/* Eye tracking */
EXPORT int sxrGetEyePose(sxrEyePoseState *pReturnPose, int flag)
{
    if (!told.eyeTrackingEnabled)
        return SXR_ERROR_VRMODE_NOT_STARTED;
    *pReturnPose = eyePose;
    return SXR_ERROR_NONE;
}

EXPORT void pxrSetEyeTrackingEnable(int enable) { told.eyeTrackingEnabled = enable != 0; }

/* The host's side: what the headset senses, and what it was told. */
EXPORT void standin_Reset(void)
{
    for (int i = 0; i < SYS_PROPS; i++) {
        free(sysStrings[i]);
        sysStrings[i] = NULL;
    }
    memset(&told, 0, sizeof told);
    memset(intPropertySet, 0, sizeof intPropertySet);
    memset(sysIntCount, 0, sizeof sysIntCount);
    memset(sysFloatCount, 0, sizeof sysFloatCount);
    memset(controllerConnection, 0, sizeof controllerConnection);
    memset(&eyePose, 0, sizeof eyePose);
    controllerTypesReported = boundaryConfigured = 0;
}

EXPORT void standin_SetSystemPropertyInts(int propType, const int *values, int count)
{
    if (sysProp(propType) && count >= 0 && count <= MAX_VALUES) {
        memcpy(sysInts[propType], values, count * sizeof(int));
        sysIntCount[propType] = count;
    }
}

EXPORT void standin_SetSystemPropertyFloats(int propType, const float *values, int count)
{
    if (sysProp(propType) && count >= 0 && count <= MAX_VALUES) {
        memcpy(sysFloats[propType], values, count * sizeof(float));
        sysFloatCount[propType] = count;
    }
}

EXPORT void standin_SetSystemPropertyString(int propType, const char *value)
{
    if (sysProp(propType)) {
        free(sysStrings[propType]);
        sysStrings[propType] = value ? strdup(value) : NULL;
    }
}

EXPORT void standin_SetControllerTypes(int left, int right)
{
    controllerTypes[0] = left;
    controllerTypes[1] = right;
    controllerTypesReported = 1;
}

EXPORT void standin_SetControllerConnection(int controllerHandle, int state)
{
    if (controllerHandle == 0 || controllerHandle == 1)
        controllerConnection[controllerHandle] = state;
}

EXPORT void standin_SetBoundaryParameters(const float *minValues, const float *maxValues, float visibilityRadius)
{
    memcpy(boundaryMin, minValues, sizeof boundaryMin);
    memcpy(boundaryMax, maxValues, sizeof boundaryMax);
    boundaryRadius = visibilityRadius;
    boundaryConfigured = 1;
}

EXPORT void standin_SetEyePose(const sxrEyePoseState *pose) { eyePose = *pose; }

EXPORT void standin_GetTold(Told *result) { *result = told; }
